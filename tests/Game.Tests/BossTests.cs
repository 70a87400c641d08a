using System;
using UnityEngine;
using Xunit;

public class BossTests : Scene
{
    /// <summary>A floor, a main camera, the coin and pickup prefabs, and the player the enemies hunt: a "Player"-tagged recorder.</summary>
    static Calls Level(Vector3 at)
    {
        GlobalVars.inAction = GlobalVars.isPause = PlayerMovementMotor.jumping = PlayerMovementMotor.inMovement = false;
        PlayerMovementMotor.lastHit = 0;
        GlobalVars.enemies = GlobalVars.enemiesInArea = 1;
        GlobalVars.dragonsKilled = 0;
        MainCamera().transform.position = new Vector3(0, 3, -10);
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        foreach (string name in new[] { "Kopek1", "Kopek2", "Kopek3", "Kopek4", "Kopek5", "Vida", "Shield", "Hammer", "SuperHit" })
        {
            GameObject loot = new GameObject(name);
            loot.tag = "Loot";
            loot.AddComponent<Rigidbody>();
            loot.AddComponent<BoxCollider>();
            Resources.Add(name, loot);
        }
        Calls player = Add<Calls>("Player");
        player.tag = "Player";
        player.transform.position = at;
        PlayerMovementMotor._transform = player.transform;
        return player;
    }

    /// <summary>How many dropped coins or pickups there are whose name starts so.</summary>
    static int Loot(string name)
    {
        return Array.FindAll(GameObject.FindGameObjectsWithTag("Loot"), g => g.name.StartsWith(name)).Length;
    }

    static T Enemy<T>(string name, Vector3 at, params Type[] parts) where T : Component
    {
        GameObject enemy = new GameObject(name);
        enemy.transform.position = at;
        foreach (Type part in parts) enemy.AddComponent(part);
        enemy.AddComponent<Animation>();
        return enemy.AddComponent<T>();
    }

    [Fact]
    public void DragonIdlesBelowThePlayerOrInACutsceneFollowsBitesAndDiesWithCoins()
    {
        Calls player = Level(new Vector3(0, 2.5f, 0));
        DragonMovementMotor dragon = Enemy<DragonMovementMotor>("Dragon", new Vector3(0, 1, 3), typeof(CharacterController));
        dragon.speed = 3;

        Host.Run(1);
        Assert.Equal(new Vector3(0, 1, 3), dragon.transform.position);
        player.transform.position = new Vector3(0, 1, 0);
        GlobalVars.inAction = true;
        Host.Run(1);
        Assert.Equal(new Vector3(0, 1, 3), dragon.transform.position);

        GlobalVars.inAction = false;
        Host.Run(3);
        Assert.StartsWith("GetHitted 30;", player.got);
        Assert.InRange(Vector3.Distance(dragon.transform.position, player.transform.position), 0, 1);

        dragon.SendMessage("AddForze", 100);
        Host.Run(1.1f);
        Assert.False(dragon);
        Assert.True(Loot("Kopek") > 0);
        Assert.Equal(0, GlobalVars.enemies);
        Assert.Equal(0, GlobalVars.enemiesInArea);
        Assert.Equal(1, GlobalVars.dragonsKilled);
    }
}
