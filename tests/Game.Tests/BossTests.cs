/*
 * Drives the bosses and the dragon on a flat floor whose top is at y 0, against a "Player"-tagged
 * Calls recorder that gathers the damage each bite or landing sends ("30;"). Level() resets the
 * static movement and cutscene flags, sets both enemy counters to 1 and registers the coin and
 * pickup prefabs. Enemy<T> builds a monster with the components its prefab would hold. Each test
 * advances frames with Host and then checks positions, facing, spawned copies counted by Loot(),
 * and the counters that a death lowers. DiedWithCoinsAndPickups gathers the checks shared by both
 * boss deaths.
 */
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
        // Both counters start at 1, so one death must bring each of them to 0.
        GlobalVars.enemies = GlobalVars.enemiesInArea = 1;
        GlobalVars.dragonsKilled = 0;
        MainCamera().transform.position = new Vector3(0, 3, -10);
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        // The drop prefabs are tagged Loot and carry a rigidbody and collider, so their copies
        // fall onto the floor and Loot() can count them.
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
        // Matches by prefix, so "Kopek" counts copies of all five coin prefabs. For example,
        // "Kopek3(Clone)" and "Kopek1(Clone)" both count for "Kopek".
        return Array.FindAll(GameObject.FindGameObjectsWithTag("Loot"), g => g.name.StartsWith(name)).Length;
    }

    static T Enemy<T>(string name, Vector3 at, params Type[] parts) where T : Component
    {
        GameObject enemy = new GameObject(name);
        enemy.transform.position = at;
        // The parts and the Animation are added before the motor, so they are already on the
        // object when the motor is added.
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
        // With the player 1.5 units above it, the dragon stays where it is. It also stays while
        // inAction marks a cutscene.
        Assert.Equal(new Vector3(0, 1, 3), dragon.transform.position);
        player.transform.position = new Vector3(0, 1, 0);
        GlobalVars.inAction = true;
        Host.Run(1);
        Assert.Equal(new Vector3(0, 1, 3), dragon.transform.position);

        GlobalVars.inAction = false;
        Host.Run(3);
        // Once the player is level and no cutscene runs, the dragon closes to within one unit and
        // bites for 30.
        Assert.StartsWith("30;", player.got);
        Assert.InRange(Vector3.Distance(dragon.transform.position, player.transform.position), 0, 1);

        // A force of 100 kills the dragon. Within 1.1 seconds it is gone, coins have dropped, both
        // counters are 0 and dragonsKilled is 1.
        dragon.SendMessage("AddForze", 100);
        Host.Run(1.1f);
        Assert.False(dragon);
        Assert.True(Loot("Kopek") > 0);
        Assert.Equal(0, GlobalVars.enemies);
        Assert.Equal(0, GlobalVars.enemiesInArea);
        Assert.Equal(1, GlobalVars.dragonsKilled);
    }

    [Fact]
    public void DragonChargesAMovingPlayerFromAfarWhenItsDelayRunsOutAndBitesOnContact()
    {
        Calls player = Level(new Vector3(0, 2.5f, 0));
        player.gameObject.AddComponent<CharacterController>().radius = 0.55f;
        DragonMovementMotor dragon = Enemy<DragonMovementMotor>("Dragon", new Vector3(0, 1, 4.5f), typeof(CharacterController));
        dragon.transform.rotation = Quaternion.Euler(0, 180, 0);
        dragon.speed = 3;
        // Waits for the dragon's delay to drop below zero, up to 500 frames. The player is kept
        // above the dragon meanwhile, so it only idles.
        for (int i = 0; i < 500 && dragon.delay >= 0; i++) Host.Frame(); // it idles below the player meanwhile

        player.transform.position = new Vector3(0, 1, 0);
        // A player that is level and moving, 4.5 units away, is charged. The bite lands within
        // half a second and the attack animation is left on.
        PlayerMovementMotor.inMovement = true;
        Host.Run(0.5f);
        Assert.Equal("30;", player.got);
        Assert.True(dragon.animation["attack"].enabled);
    }

    [Fact]
    public void DragonBossJumpsAndItsLandingHitsThePlayerShowsItsHealthBarAfterAHitAndDiesWithCoinsAndPickups()
    {
        Calls player = Level(new Vector3(0, 1, 3));
        player.gameObject.AddComponent<CharacterController>().radius = 0.3f;
        DragonBossMovementMotor boss = Enemy<DragonBossMovementMotor>("DragonBoss", new Vector3(0, 1, 0), typeof(CharacterController), typeof(Calls));
        boss.GetComponent<CharacterController>().radius = 0.3f;
        boss.speed = 2;
        BoxCollider front = new GameObject("Front").AddComponent<BoxCollider>();
        front.isTrigger = true;
        front.gameObject.AddComponent<BossExtraCollider>();
        front.transform.parent = boss.transform;
        front.transform.localPosition = new Vector3(0, 0, 1.5f);

        float top = 0;
        // Records the highest point over 250 frames. The boss must go above 3 and land back at y
        // 1, and the landing hits the player once for 30.
        for (int i = 0; i < 250; i++, top = Mathf.Max(top, boss.transform.position.y)) Host.Frame();
        Assert.True(top > 3);
        Assert.Equal(1f, boss.transform.position.y, 3);
        Assert.Equal("30;", player.got);
        Assert.StartsWith("SetLookFactor;", boss.GetComponent<Calls>().got);

        boss.SendMessage("AddForze", 30);
        Host.Frame();
        // A hit of 30 sets size.x to 42. Setting health directly three seconds later, then a
        // frame, still leaves it at 42.
        Assert.Equal(42f, boss.size.x, 3);
        Host.Run(3);
        boss.health = 40;
        Host.Frame();
        Assert.Equal(42f, boss.size.x, 3);

        boss.SendMessage("AddForze", 40);
        // The further 40 kills the boss within 1.1 seconds.
        Host.Run(1.1f);
        Assert.False(boss);
        DiedWithCoinsAndPickups();
    }

    [Fact]
    public void ADragonBossKilledInTheAirLetsMonstersStandOnEachOtherAgain()
    {
        Level(new Vector3(0, 1, 2));
        DragonBossMovementMotor boss = Enemy<DragonBossMovementMotor>("DragonBoss", new Vector3(0, 1, 0), typeof(CharacterController));
        boss.speed = 2;
        // Runs up to 300 frames until the boss is at least 2 units up, so the boss dies in
        // mid-jump.
        for (int i = 0; i < 300 && boss.transform.position.y < 2; i++) Host.Frame();
        boss.SendMessage("AddForze", 100);
        Host.Run(1.1f);
        Assert.False(boss);

        BoxCollider rock = Add<BoxCollider>("Rock");
        rock.gameObject.layer = 10;
        rock.transform.position = new Vector3(10, 0.5f, 0);
        CharacterController monster = Add<CharacterController>("Monster");
        monster.gameObject.layer = 10;
        monster.transform.position = new Vector3(10, 3, 0);
        monster.Move(new Vector3(0, -3, 0));
        // Two objects on layer 10: the monster, dropped by 3 from y 3, stops on the rock at y 2
        // instead of passing through it. This shows that layer-10 colliders collide again after
        // the boss's death.
        Assert.Equal(2f, monster.transform.position.y, 3);
    }

    [Fact]
    public void FlyingBossLandsFliesToThePlayerBreathesFireFromItsMouthAndDiesWithCoinsAndPickups()
    {
        Calls player = Level(new Vector3(0, 0.5f, 10));
        Resources.Add("BossFire", new GameObject("BossFire"));
        BossMovementMotor boss = Enemy<BossMovementMotor>("Boss", new Vector3(0, 2, 0), typeof(Rigidbody), typeof(BoxCollider));
        boss.mouth = new GameObject("mouth").transform;
        boss.mouth.parent = boss.transform;
        boss.mouth.localPosition = new Vector3(0, 0, 0.6f);
        boss._bossFire = "BossFire";
        boss.hitDistance = 2;
        boss.hitTime = 2;

        Host.Run(2);
        // The boss falls from y 2 onto the floor within two seconds and rests at y 0.5.
        Assert.Equal(0.5f, boss.transform.position.y, 3);
        GameObject fire = null;
        // Runs until the fire copy exists, up to 500 frames. By then the boss has come within its
        // hitDistance of 2.
        for (int i = 0; i < 500 && !fire; i++, fire = GameObject.Find("BossFire(Clone)")) Host.Frame();
        Assert.True(Vector3.Distance(boss.transform.position, player.transform.position) < 2);
        Assert.Equal(boss.transform, fire.transform.parent);
        // The fire is parented to the boss and placed at the mouth's world position.
        Assert.Equal(boss.mouth.position, fire.transform.position);

        boss.SendMessage("AddForze", 100);
        Host.Frame();
        // The fire is destroyed on the frame after the killing hit, before the boss's own death
        // delay runs out.
        Assert.False(fire);
        Host.Run(1.1f);
        Assert.False(boss);
        DiedWithCoinsAndPickups();
    }

    [Fact]
    public void FlyingBossTurnsTowardsThePlayerOnItsRightAndOnItsLeft()
    {
        Calls player = Level(new Vector3(0, 0.5f, 10));
        BossMovementMotor boss = Enemy<BossMovementMotor>("Boss", new Vector3(0, 0.5f, 0), typeof(Rigidbody), typeof(BoxCollider));
        Host.Run(2);
        player.transform.position = new Vector3(100, 0.5f, 0);
        Host.Run(1);
        Assert.True(boss.transform.forward.x > 0.2f);
        player.transform.position = new Vector3(-100, 0.5f, 0);
        Host.Run(2);
        // Thresholds are loose: the boss only has to be turning toward each side, not facing the
        // player fully.
        Assert.True(boss.transform.forward.x < -0.3f);
    }

    static BossScript GroundBoss(Vector3 at, GameObject inner)
    {
        BossScript boss = Enemy<BossScript>("GroundBoss", at, typeof(CharacterController));
        boss.speed = 2;
        boss.hitDistance = 2;
        boss.pivot = new GameObject("pivot").transform;
        // The pivot lies six units along x from the start, the centre of the circle the boss
        // walks.
        boss.pivot.position = at + new Vector3(6, 0, 0);
        boss.fire = new GameObject("fire").AddComponent<ParticleEmitter>();
        // The emitter starts off, so the test can see the boss switch it on when the player is
        // close.
        boss.fire.emit = false;
        boss.innerObject = inner;
        return boss;
    }

    [Fact]
    public void GroundBossCirclesItsPivotSpinsWithFireWhenCloseAndDiesWithCoinsDroppingItsInnerObjectUnlessTheDoorIsOpen()
    {
        GlobalVars.action = null;
        Calls player = Level(new Vector3(0, 1, 4));
        GameObject inner = new GameObject("Inner");
        inner.tag = "Loot";
        Resources.Add("Inner", inner);
        BossScript boss = GroundBoss(new Vector3(0, 1, 0), inner);

        Host.Run(1);
        Assert.True(boss.transform.position.x > 1);
        // After a second on the circle the boss has moved past x 1 and is facing along +x.
        Assert.True(boss.transform.forward.x > 0.9f);

        // Placed 1.5 units from the boss, inside its hitDistance of 2.
        player.transform.position = boss.transform.position + new Vector3(0, 0, 1.5f);
        Host.Frame();
        Vector3 at = boss.transform.position, facing = boss.transform.forward;
        Host.Run(1);
        Assert.True(boss.fire.emit);
        Assert.Equal(facing, boss.transform.forward);
        Host.Run(2);
        Assert.Equal(at, boss.transform.position);
        // For the first second the fire is on and the facing is unchanged. Over the next two
        // seconds the boss spins in place, then after 1.2 more seconds the fire stops.
        Assert.NotEqual(facing, boss.transform.forward);
        Host.Run(1.2f);
        Assert.False(boss.fire.emit);

        // Three hits of 35, each sent on its own frame, kill the boss.
        for (int hit = 0; hit < 3; hit++, Host.Frame()) boss.SendMessage("AddForze", 35);
        Host.Run(1.1f);
        Assert.False(boss);
        Assert.InRange(Loot("Kopek1"), 4, 9);
        // Between 4 and 9 coins are expected, and the inner object is expected once.
        Assert.Equal(1, Loot("Inner"));

        GlobalVars.action = "DoorOpen";
        boss = GroundBoss(new Vector3(0, 1, 10), inner);
        for (int hit = 0; hit < 3; hit++, Host.Frame()) boss.SendMessage("AddForze", 35);
        Host.Run(1.1f);
        Assert.False(boss);
        // With DoorOpen set, the second boss dies without dropping another inner object, so the
        // count stays 1.
        Assert.Equal(1, Loot("Inner"));
    }

    /// <summary>A boss's death: coins and pickups dropped, the counters down and its kill counted.</summary>
    static void DiedWithCoinsAndPickups()
    {
        Assert.True(Loot("Kopek") > 0);
        Assert.True(Loot("Vida") + Loot("Shield") + Loot("Hammer") + Loot("SuperHit") > 0);
        Assert.Equal(0, GlobalVars.enemies);
        Assert.Equal(1, GlobalVars.dragonsKilled);
    }
}
