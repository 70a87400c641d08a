using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void PlayerWalksInMovesJumpsLandsAndFinishesTheLevelAtTheDoor()
    {
        Application.LoadLevel("Level11");
        Host.Frame();
        GlobalVars.planetName = "Jungull";
        Transform player = Player(new Vector3(0, 1, 0), new Vector3(0, 1, 3)).transform;
        BoxCollider door = Add<BoxCollider>("Door2Collider");
        door.isTrigger = true;
        door.transform.position = new Vector3(9, 1, 2);

        Host.Run(3.5f);
        Assert.InRange(player.position.z, 2f, 2.1f);
        Assert.Equal(1f, player.position.y, 3);

        Input.SetAxis("Horizontal", 1);
        Host.Run(1);
        Input.SetAxis("Horizontal", 0);
        Host.Run(0.5f);
        Assert.InRange(player.position.x, 3f, 7.5f);

        Input.SetButton("Jump", true);
        Host.Frame();
        Input.SetButton("Jump", false);
        Host.Run(0.3f);
        Assert.True(player.position.y > 2);
        Host.Run(1);
        Assert.Equal(1f, player.position.y, 3);
        Assert.False(PlayerMovementMotor.jumping);

        GlobalVars.coins = 75;
        Input.SetAxis("Horizontal", 1);
        Host.Run(6);
        Assert.Equal("Finish;", actions.got);
        Assert.Equal("Jungull", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevelPalma"));
        Assert.Equal(75, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void HammerHitsAMonsterEnteringItsTriggerDuringAHit()
    {
        Player(new Vector3(0, 1, 0), new Vector3(0, 1, 0));
        CharacterController monster = Add<CharacterController>("Monster");
        monster.tag = "Monster";
        monster.transform.position = new Vector3(0, 1, 5);
        Calls got = monster.gameObject.AddComponent<Calls>();
        Host.Run(3.5f);

        Input.SetKey("z", true);
        Host.Run(0.4f);
        monster.Move(new Vector3(0, 0, -3.3f));
        Assert.Equal(GameObject.Find("Hammer(Clone)").GetComponent<HitMonster>().damage + ";", got.got);
    }

    [Fact]
    public void PlayerStandingOnTheButtonPressesItDownAndSendsItsActionOnce()
    {
        MakeAction button = Add<MakeAction>("knopka");
        button.action = "Action5";
        button.transform.position = new Vector3(0, 0.125f, 0);
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.25f, 1);
        Player(new Vector3(0, 1.25f, 0), new Vector3(0, 1.25f, 0));

        Host.Run(3.5f);
        Assert.True(button.transform.position.y < 0.125f);
        Host.Run(2);
        Assert.Equal(0f, button.transform.position.y);
        Assert.Equal("Action5;", actions.got);
    }

    [Fact]
    public void CoinThrownUpLandsThenComesToThePlayerAndPays()
    {
        GlobalVars.coins = 10;
        GlobalVars.inAction = false;
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        PlayerMovementMotor._transform = new GameObject("Player").transform;
        PlayerMovementMotor._transform.position = new Vector3(0, 1.5f, 0);
        GameObject coin = new GameObject("Kopek1");
        coin.transform.position = new Vector3(0, 0.25f, 0);
        coin.AddComponent<Rigidbody>();
        coin.AddComponent<SphereCollider>().radius = 0.25f;
        coin.AddComponent<Kopek>().cost = 5;

        Host.Run(0.5f);
        Assert.True(coin.transform.position.y > 2);
        Host.Run(1.4f);
        Assert.Equal(0.25f, coin.transform.position.y, 3);
        Assert.Equal(10, GlobalVars.coins);
        Host.Run(1);
        Assert.Equal(15, GlobalVars.coins);
        Assert.True(coin == null);
    }

    [Fact]
    public void EnemyAreaCountsMonstersComingInAndGoingOut()
    {
        GlobalVars.enemiesInArea = 0;
        BoxCollider area = Add<BoxCollider>("PlayerArea");
        area.isTrigger = true;
        area.size = new Vector3(10, 4, 10);
        area.gameObject.AddComponent<PlayerAreaManager>();
        CharacterController monster = Add<CharacterController>("Monster");
        monster.tag = "Monster";
        monster.transform.position = new Vector3(20, 0, 0);
        Host.Frame();

        monster.Move(new Vector3(-18, 0, 0));
        Host.Run(0.5f);
        Assert.Equal(1, GlobalVars.enemiesInArea);
        monster.Move(new Vector3(18, 0, 0));
        Assert.Equal(0, GlobalVars.enemiesInArea);
    }
}
