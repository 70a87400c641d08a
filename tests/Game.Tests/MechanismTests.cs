using UnityEngine;
using Xunit;

public class MechanismTests : Scene
{
    [Fact]
    public void BridgesSpreadOnStartAndSlideTogetherOnAction()
    {
        MostManager most = Add<MostManager>("Most");
        most.leftMost = new GameObject("leftMost");
        most.rightMost = new GameObject("rightMost");

        Host.Frame();
        Assert.Equal(-7f, most.leftMost.transform.localPosition.x);
        Assert.Equal(7f, most.rightMost.transform.localPosition.x);

        most.SendMessage("Action");
        Host.Run(0.5f);
        Assert.InRange(most.leftMost.transform.position.x, -6.5f, -0.5f);
        Host.Run(0.55f);
        Assert.Equal(0f, most.leftMost.transform.position.x, 4);
        Assert.Equal(0f, most.rightMost.transform.position.x, 4);
    }

    static DoorOpen Gate(string name, bool unoDos)
    {
        DoorOpen gate = Add<DoorOpen>(name + "Gate");
        gate.unoDos = unoDos;
        gate.doorCollider = new GameObject(name + "Collider").AddComponent<BoxCollider>();
        Transform doors = new GameObject(name).transform;
        new GameObject("leftDoor").transform.parent = doors;
        new GameObject("rightDoor").transform.parent = doors;
        return gate;
    }

    [Fact]
    public void TheFirstGateOpensAndClosesAndTheSecondStaysOpen()
    {
        DoorOpen first = Gate("Puertas1", false);
        DoorOpen second = Gate("Puertas2", true);
        Transform left = GameObject.Find("Puertas1/leftDoor").transform;
        Transform right = GameObject.Find("Puertas1/rightDoor").transform;
        left.localPosition = new Vector3(-1, 0, 0);

        Host.Run(3.5f);
        Assert.Equal(new Vector3(-0.5f, 0, 1), left.localPosition);
        Assert.Equal(new Vector3(0.5f, 0, -1), right.localPosition);
        Assert.True(first.doorCollider.isTrigger);
        Assert.False(second.doorCollider.isTrigger);

        second.SendMessage("Open");
        Host.Run(3f);
        Assert.Equal(new Vector3(-1, 0, 0), left.localPosition);
        Assert.Equal(Vector3.zero, right.localPosition);
        Assert.False(first.doorCollider.isTrigger);
        Assert.Equal(new Vector3(0.5f, 0, 1), GameObject.Find("Puertas2/leftDoor").transform.localPosition);
        Assert.True(second.doorCollider.isTrigger);
    }

    static PickUpQar Stone(string name)
    {
        PickUpQar stone = Add<PickUpQar>(name);
        stone.gameObject.AddComponent<BoxCollider>();
        stone.tag = "Action";
        return stone;
    }

    [Fact]
    public void AStoneFliesToThePlayerAndASecondOneIsRefused()
    {
        GlobalVars.pickedQar = string.Empty;
        GlobalVars.qarCount = 1;
        GlobalVars.action = null;
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(4, 1, 0);
        PickUpQar stone = Stone("Qar1");
        PickUpQar other = Stone("Qar2");

        stone.SendMessage("Action");
        Assert.Equal("Qar1", GlobalVars.pickedQar);
        Assert.Equal(0, GlobalVars.qarCount);
        Assert.Equal("AllStonesPicked", GlobalVars.action);
        Assert.False(stone.collider.enabled);

        other.SendMessage("Action");
        Host.Run(1f);
        Assert.Equal(new Vector3(4, 1.5f, 0), stone.transform.position);
        Assert.Equal(Vector3.zero, stone.transform.localScale);
        Assert.Equal("Qar1", GlobalVars.pickedQar);
        Assert.Equal(0, GlobalVars.qarCount);
        Assert.Equal("Action", other.tag);
        Assert.Equal(Vector3.one, other.transform.localScale);
    }

    [Fact]
    public void WavePunchesEachFlowerOnceWithinTheDelay()
    {
        WaveFlowers bed = Add<WaveFlowers>("Flowers");
        Transform flower = new GameObject("flower").transform;
        flower.parent = bed.transform;

        Host.Run(1.1f);
        bed.SendMessage("Wave");
        Host.Run(0.1f);
        Assert.NotEqual(Vector3.forward, flower.forward);
        Assert.NotEqual(Vector3.forward, bed.transform.forward);

        bed.SendMessage("Wave");
        Host.Run(2f);
        Assert.Equal(Vector3.forward, flower.forward);
        Assert.Equal(Vector3.up, flower.TransformDirection(Vector3.up));
        Assert.Equal(Vector3.forward, bed.transform.forward);
    }
}
