/*
 * Covers the two spawners and the two kinds of plain enemy on a floor whose top is at y 0, against
 * a "Player"-tagged Calls recorder. Prefab() registers a tagged resource, so each spawned copy can
 * be counted by tag with Count(). Flat() measures distance with height ignored, which checks where
 * spawners placed things. Point() builds an EnemyConfig at x along the x axis. The monster's bites
 * carry no value, so they show up only as the host's log message, which Bites() counts. Each test
 * sets the static GlobalVars counters it reads before the scene runs.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
    /// <summary>A floor and the player: tagged "Player", PlayerMovementMotor._transform, recording the hits it takes.</summary>
    static Calls Ground(Vector3 player)
    {
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        Calls got = Add<Calls>("Player");
        got.tag = "Player";
        got.transform.position = player;
        PlayerMovementMotor._transform = got.transform;
        return got;
    }

    /// <summary>A prefab under that path, tagged so its copies can be counted.</summary>
    static void Prefab(string path, string tag)
    {
        // Keeps the text after the last slash as the name: "Enemies/Enemy1" becomes "Enemy1", so
        // copies are named "Enemy1(Clone)". A path with no slash gives index -1 and keeps the
        // whole path.
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        prefab.tag = tag;
        Resources.Add(path, prefab);
    }

    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    /// <summary>
    /// Both points are dropped to y 0 first. For example, (3, 5, 4) and the origin are 5 apart.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }

    static EnemyConfig Point(Enemy enemy, int amount, float x, string action)
    {
        Transform point = new GameObject("point").transform;
        point.position = new Vector3(x, 1, 0);
        // Each point sits at (x, 1, 0) with a radio of 2. The spawned enemies are expected exactly
        // that flat distance from the point.
        return new EnemyConfig { enemy = enemy, amount = amount, initPoint = point, radio = 2, action = action };
    }

    [Fact]
    public void SpawnerFillsTheNearPointsWhoseConditionHoldsWhileUnderTheMax()
    {
        GlobalVars.enemies = GlobalVars.enemiesInArea = 0;
        GlobalVars.action = null;
        Ground(new Vector3(0, 1, 0));
        Prefab("Enemies/Enemy1", "Monster");
        Prefab("Enemies/Enemy2", "Monster");
        InitGame spawner = Add<InitGame>("InitGame");
        // Three points: three Enemy1 at x 1 with no condition; two Enemy2 at x -1 that need
        // DoorOpen; two Enemy1 at x 10, too far from the player at the origin to be filled.
        spawner.enemies = new[] { Point(Enemy.Enemy1, 3, 1, string.Empty), Point(Enemy.Enemy2, 2, -1, "DoorOpen"), Point(Enemy.Enemy1, 2, 10, string.Empty) };

        Host.Run(3.5f);
        GameObject[] spawned = GameObject.FindGameObjectsWithTag("Monster");
        Assert.Equal(3, spawned.Length);
        foreach (GameObject enemy in spawned)
        {
            Assert.Equal("Enemy1(Clone)", enemy.name);
            Assert.Equal(2f, Flat(enemy.transform.position, new Vector3(1, 0, 0)), 3);
        }
        Assert.Equal(3, GlobalVars.enemies);

        GlobalVars.action = "DoorOpen";
        // With the counter at maxEnemies nothing spawns, even though DoorOpen now holds.
        GlobalVars.enemies = spawner.maxEnemies;
        Host.Run(2);
        Assert.Equal(3, Count("Monster"));

        GlobalVars.enemies = 3;
        Host.Run(3);
        // With the counter back at 3, the DoorOpen point adds its two Enemy2, giving 5.
        Assert.Equal(5, Count("Monster"));
        Assert.Equal(2, Array.FindAll(GameObject.FindGameObjectsWithTag("Monster"), g => g.name == "Enemy2(Clone)").Length);
        Assert.Equal(5, GlobalVars.enemies);
    }

    [Fact]
    public void CoinSpawnerDropsTheLevelsCoinTypeOutsideCutscenesUpToTheMax()
    {
        Application.LoadLevel("Level11");
        Host.Frame();
        // With this level and this stored value, the expected coin prefab is Kopek3.
        PlayerPrefs.SetInt("Level11", 2);
        GlobalVars.kopeks = 0;
        GlobalVars.inAction = true;
        Prefab("Kopek3", "Coin");
        InitRandomKopek spawner = Add<InitRandomKopek>("InitRandomKopek");
        spawner.maxKopeks = 2;
        spawner.kopeks = new KopekConfig[2];
        for (int i = 0; i < 2; i++)
        {
            Transform point = new GameObject("point").transform;
            point.position = new Vector3(i * 10, 1, 0);
            spawner.kopeks[i] = new KopekConfig { amount = 1, initPoint = point, radio = 1 };
        }

        Host.Run(6);
        // Nothing drops while inAction marks a cutscene.
        Assert.Equal(0, Count("Coin"));

        GlobalVars.inAction = false;
        Host.Run(14);
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
        Assert.Equal(2, coins.Length);
        foreach (GameObject coin in coins)
        {
            Assert.Equal("Kopek3(Clone)", coin.name);
            // Each coin lies exactly 1 flat unit, the point's radio, from one of the two points.
            Assert.Equal(1f, Math.Min(Flat(coin.transform.position, Vector3.zero), Flat(coin.transform.position, new Vector3(10, 0, 0))), 3);
        }
        Assert.Equal(2, GlobalVars.kopeks);
    }

    /// <summary>
    /// The log text produced when GetHitted is sent to the Calls recorder with no value. Each bite
    /// leaves one copy of it.
    /// </summary>
    const string BareBite = "Failed to call function GetHitted of class Calls: it needs a value and none was sent";

    /// <summary>
    /// Splitting on the message gives one more piece than there are copies. For example, two bites
    /// give three pieces, so 2.
    /// </summary>
    static int Bites(string log) { return log.Split(BareBite).Length - 1; }

    [Fact]
    public void MonsterWalksUpBitesWithNoAmountEveryFewSecondsAndTheThirdBlowKillsIt()
    {
        GlobalVars.enemies = 1;
        // A lastHit far in the past, so no earlier hit holds the first bite back.
        PlayerMovementMotor.lastHit = -10;
        PlayerMovementMotor.inMovement = false;
        Calls player = Ground(new Vector3(0, 1, 0));
        Prefab("Bomb", "Bomb");
        Prefab("Kopek", "Coin");
        CharacterController monster = Add<CharacterController>("Monster");
        monster.transform.position = new Vector3(6, 1, 0);
        monster.gameObject.AddComponent<Animation>();
        monster.gameObject.AddComponent<MonsterScript>();

        Host.Run(5.5f);
        // Starting 6 units away, the monster stops between 0.9 and 1 unit from the player. Its
        // first bite falls between 5.5 and 6 seconds.
        Assert.InRange(Vector3.Distance(monster.transform.position, player.transform.position), 0.9f, 1f);
        Assert.Equal(0, Bites(Log));
        Host.Run(0.5f);
        Assert.Equal(1, Bites(Log));
        Assert.Equal(string.Empty, player.got);
        Host.Run(3);
        Assert.Equal(1, Bites(Log));
        Host.Run(0.6f);
        // The second bite comes between 9 and 9.6 seconds, and the third by 13.2 seconds. The
        // player's got string stays empty because no amount is sent.
        Assert.Equal(2, Bites(Log));

        Host.Run(3.6f);
        Assert.Equal(3, Bites(Log));
        monster.SendMessage("AddForze", 35);
        monster.SendMessage("AddForze", 35);
        Host.Run(1);
        // Two hits of 35 leave the monster alive and on the ground.
        Assert.InRange(monster.transform.position.y, 0.9f, 1.1f);
        Assert.True(monster);
        Assert.Equal(0, Count("Coin"));
        monster.SendMessage("AddForze", 35);
        Assert.Equal(1, Count("Bomb"));
        // The third hit drops a bomb and 4 or 5 coins at once. Half a second later the monster and
        // the bomb are gone and the counter is 0.
        Assert.InRange(Count("Coin"), 4, 5);
        Host.Run(0.5f);
        Assert.False(monster);
        Assert.Equal(0, Count("Bomb"));
        Assert.Equal(0, GlobalVars.enemies);
    }

    /// <summary>A flying enemy as its prefab holds it: rigidbody, sphere collider, animation, motor.</summary>
    static EnemyMovementMotor Flyer(Vector3 position)
    {
        GlobalVars.inAction = GlobalVars.isPause = false;
        GameObject enemy = new GameObject("Enemy1");
        enemy.transform.position = position;
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<SphereCollider>();
        enemy.AddComponent<Animation>();
        return enemy.AddComponent<EnemyMovementMotor>();
    }

    [Fact]
    public void FlyingEnemyLandsFliesAtThePlayerStrikesRechargesAndDiesWithCoins()
    {
        GlobalVars.enemies = GlobalVars.enemiesInArea = 1;
        GlobalVars.dragonsKilled = 0;
        Calls player = Ground(new Vector3(0, 0.5f, 0));
        Prefab("Bomb", "Bomb");
        for (int i = 1; i <= 5; i++) Prefab("Kopek" + i, "Coin");
        EnemyMovementMotor enemy = Flyer(new Vector3(6, 3, 0));
        Transform body = enemy.transform;

        Host.Run(2);
        // The flyer falls from y 3 straight down, landing at (6, 0.5, 0) within two seconds.
        Assert.Equal(new Vector3(6, 0.5f, 0), body.position);
        Host.Run(2.5f);
        Assert.True(body.position.x < 4);
        Assert.Equal(string.Empty, player.got);
        Host.Run(1);
        // The first strike of 30 lands between 4.5 and 5.5 seconds, within one unit of the player.
        // No second strike comes in the next two seconds while it recharges.
        Assert.Equal("30;", player.got);
        Assert.True(Vector3.Distance(body.position, player.transform.position) <= 1);
        Host.Run(2);
        Assert.Equal("30;", player.got);

        enemy.SendMessage("AddForze", 100);
        Host.Run(0.6f);
        // Within 0.6 seconds of the killing hit the bomb and coins are out. By 1.1 seconds the
        // enemy is gone and the counters are updated.
        Assert.Equal(1, Count("Bomb"));
        Assert.True(Count("Coin") > 0);
        Host.Run(0.5f);
        Assert.False(enemy);
        Assert.Equal(0, GlobalVars.enemies);
        Assert.Equal(0, GlobalVars.enemiesInArea);
        Assert.Equal(1, GlobalVars.dragonsKilled);
    }

    [Fact]
    public void FlyingEnemyTurnsTowardThePlayerOnEitherSide()
    {
        Calls player = Ground(new Vector3(-6, 0.5f, 0));
        Transform enemy = Flyer(new Vector3(0, 3, 0)).transform;
        Host.Run(2.2f);
        // With the player on -x, the flyer faces straight at it (forward.x is -1) after 2.2
        // seconds.
        Assert.Equal(-1f, enemy.forward.x, 2);

        player.transform.position = new Vector3(0, 0.5f, 6); // on its right: it turns right, then left
        Host.Run(2);
        float right = enemy.forward.z;
        Assert.True(right > 0.5f);
        player.transform.position = new Vector3(0, 0.5f, -6);
        Host.Run(2);
        // Moving the player to -z must turn the facing back by more than 0.4 in z.
        Assert.True(enemy.forward.z < right - 0.4f);
    }
}
