/*
 * Each test puts the player and level scripts through simulated play: walking, jumping, death,
 * using objects, finishing a level, hammer hits, floor buttons, coins, monster areas, footstep
 * audio, shield, health and hammer energy, and the HUD bars. Most tests build the level with
 * Scene.Player, which sets the globals and adds the camera, floor, HUD objects and hammer
 * resource. The player is activated last, so its components start with all of these already in
 * place. Inputs come from Input.SetKey, SetAxis and SetButton, time passes through Host.Run and
 * Host.Frame, and Calls components record the messages that scripts send. Static state such as
 * PlayerMovementMotor.jumping and GlobalVars is checked and reset directly.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void PlayerWalksInMovesJumpsLandsAndFinishesTheLevelAtTheDoor()
    {
        // The level is loaded and a frame passes before the player appears. Reaching the door
        // should later load the planet named in planetName and store 2 in LastLevelPalma.
        Application.LoadLevel("Level11");
        Host.Frame();
        GlobalVars.planetName = "Jungull";
        // The player starts at (0, 1, 0) with inAction set, about 3.6 units from the start point
        // (2, 1, 3). After 3.5 s it is expected to stand 0.85 to 1 unit short of that point.
        Transform player = Player(new Vector3(0, 1, 0), new Vector3(2, 1, 3)).transform;
        BoxCollider door = Add<BoxCollider>("Door2Collider");
        door.isTrigger = true;
        door.transform.position = new Vector3(9, 1, 2);
        GlobalVars.inAction = true;

        Host.Run(3.5f);
        Assert.InRange(Vector3.Distance(player.position, new Vector3(2, 1, 3)), 0.85f, 1f);
        Host.Run(0.5f);
        // Clearing inAction returns control to the inputs; the player must be resting on the floor
        // at y = 1.
        GlobalVars.inAction = false;
        Assert.Equal(1f, player.position.y, 3);
        Input.SetKey("x", true); // nothing to use near: nothing happens
        Host.Frame();
        Input.SetKey("x", false);

        // One second of holding right and half a second of coasting must leave x between 3 and
        // 7.5, with health untouched and no exception logged.
        Input.SetAxis("Horizontal", 1);
        Input.SetKey("d", true); // the keyboard's key for that axis
        Host.Run(1);
        Input.SetAxis("Horizontal", 0);
        Input.SetKey("d", false);
        Host.Run(0.5f);
        Assert.InRange(player.position.x, 3f, 7.5f);
        Assert.Equal(100, GlobalVars.health);
        Assert.DoesNotContain("Exception", Log);

        // Jump is held for one frame only. Within 0.3 s the player is above y = 2, and one second
        // later it is back at 1 with jumping cleared.
        Input.SetButton("Jump", true);
        Host.Frame();
        Input.SetButton("Jump", false);
        Host.Run(0.3f);
        Assert.True(player.position.y > 2);
        Host.Run(1);
        Assert.Equal(1f, player.position.y, 3);
        Assert.False(PlayerMovementMotor.jumping);

        // With health at 0 the player object must be inactive within 3 s.
        GlobalVars.health = 0;
        Host.Run(3);
        Assert.False(player.gameObject.active);
        GlobalVars.health = 100;
        player.gameObject.SetActiveRecursively(true); // as Sidescroll respawns it
        // An Action-tagged object at the player's position must enable the use button. Coins of 75
        // appear as 000075 in goldText.
        GameObject lever = new GameObject("Lever");
        lever.tag = "Action";
        lever.transform.position = player.position;
        GlobalVars.coins = 75;
        Host.Run(0.5f);
        Assert.True(GameObject.Find("use").guiTexture.enabled);
        Assert.Contains("000075", GameObject.Find("goldText").guiText.text);
        // Six seconds of holding right carries the player into the trigger at x = 9. That sends
        // Finish to ActionManager once, loads Jungull and saves the 75 coins as Money.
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
        // The start point equals the position, so the walk-in ends at once; the 3.5 s run only
        // lets the player settle.
        Player(new Vector3(0, 1, 0), new Vector3(0, 1, 0));
        CharacterController monster = Add<CharacterController>("Monster");
        monster.tag = "Monster";
        monster.transform.position = new Vector3(0, 1, 5);
        Calls got = monster.gameObject.AddComponent<Calls>();
        Host.Run(3.5f);

        // Z starts a hit. 0.4 s later the monster moves from z = 5 to 1.7, close to the hand at z
        // = 1.5, and is expected to receive AddForze with exactly the hammer clone's damage.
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
        // The button sits under a Buttons parent at y = −1. Its 0.25-high collider centred at
        // 0.125 puts its top at 0.25, where the player, centred at 1.25, stands.
        button.transform.parent = new GameObject("Buttons").transform;
        button.transform.parent.position = new Vector3(0, -1, 0);
        button.transform.position = new Vector3(0, 0.125f, 0);
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.25f, 1);
        Player(new Vector3(0, 1.25f, 0), new Vector3(0, 1.25f, 0));

        // Standing on the button first lowers it and then holds it at 0. Action5 reaches
        // ActionManager only once over 5.5 s.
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
        // Only the player's Transform is given to the motor's static field, with no other player
        // components, so Kopek has a target at (0, 1.5, 0).
        PlayerMovementMotor._transform = new GameObject("Player").transform;
        PlayerMovementMotor._transform.position = new Vector3(0, 1.5f, 0);
        GameObject coin = new GameObject("Kopek1");
        coin.transform.position = new Vector3(0, 0.25f, 0);
        coin.AddComponent<Rigidbody>();
        coin.AddComponent<SphereCollider>().radius = 0.25f;
        coin.AddComponent<Kopek>().cost = 5;

        // The coin is expected above y = 2 within 0.5 s and resting at 0.25, its radius above the
        // floor top, by 1.9 s, still unpaid. By 2.9 s it has paid 10 + 5 = 15 and been destroyed;
        // the == null check relies on Unity's equality for destroyed objects.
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

        // Moving from x = 20 to x = 2 enters the 10-wide area centred at 0, so the count becomes
        // 1. Moving back out lowers it at once, without a frame.
        monster.Move(new Vector3(-18, 0, 0));
        Host.Run(0.5f);
        Assert.Equal(1, GlobalVars.enemiesInArea);
        monster.Move(new Vector3(18, 0, 0));
        Assert.Equal(0, GlobalVars.enemiesInArea);
    }

    static void Walk(CharacterController body, float step, float seconds)
    {
        // Steps come every 0.02 s starting at t = 0.01, so seconds = 0.1 gives 5 moves and 0.6
        // gives 30. The −0.1 fall on each move keeps the body pressed onto the floor.
        for (float t = 0.01f; t < seconds; t += 0.02f)
        {
            body.Move(new Vector3(step, -0.1f, 0));
            Host.Frame();
        }
    }

    [Fact]
    public void PlayerSoundIsIdleOrRunBySpeedAndANamedClipHoldsItOff()
    {
        GlobalVars.inAction = false;
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        CharacterController body = Add<CharacterController>("Player");
        body.transform.position = new Vector3(0, 1, 0);
        AudioSource sound = body.gameObject.AddComponent<AudioSource>();
        PlayerAudioManager voice = body.gameObject.AddComponent<PlayerAudioManager>();
        // The jump clip lasts 1 s, twice as long as idle and run.
        voice.idle = new AudioClip("idle", 0.5f);
        voice.run = new AudioClip("run", 0.5f);
        voice.jump = new AudioClip("jump", 1);

        Walk(body, 0, 0.1f);
        Assert.Equal("idle", sound.clip.name);
        Walk(body, 0.1f, 0.6f);
        Assert.Equal("run", sound.clip.name);
        // After the named jump clip, 0.8 s of standing still must leave the clip as run. At 1.2 s,
        // past the clip's 1 s, it falls back to idle and keeps playing.
        body.SendMessage("AudioManager", "jump");
        Walk(body, 0, 0.8f);
        Assert.Equal("run", sound.clip.name);
        Walk(body, 0, 0.4f);
        Assert.Equal("idle", sound.clip.name);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void HitsTakeTheFullShieldFirstPickupsStopAtTheStartAndRebornRestores()
    {
        // Player equips shield 0 of Bili, so the prefab is registered under that resource path
        // with health 100 and shield 50.
        GameObject prefab = new GameObject("Shield");
        Resources.Add("Weapons/Bili/Shield0", prefab);
        prefab.AddComponent<Renderer>();
        ShieldManager start = prefab.AddComponent<ShieldManager>();
        start.health = 100;
        start.shield = 50;
        GameObject player = Player(new Vector3(0, 1, 0), new Vector3(0, 1, 0));
        GlobalVars.helpManager = Add<Calls>("HelpManager").gameObject;
        Assert.Equal(50f, GlobalVars.shield);

        // A 20-point hit against a full shield takes 50 − 20 = 30 from the shield and nothing from
        // health. SetShield(0.2) then adds 0.2 × 50 = 10, giving 40, and SetShield(1) stops at 50.
        player.SendMessage("GetHitted", 20);
        Assert.Equal(100f, GlobalVars.health);
        Assert.Equal(30f, GlobalVars.shield);
        Assert.Equal("Help 9;", GlobalVars.helpManager.GetComponent<Calls>().got);
        player.SendMessage("SetShield", 0.2f);
        Assert.Equal(40f, GlobalVars.shield);
        player.SendMessage("SetShield", 1f);
        player.SendMessage("SetHealth", 1f);
        Assert.Equal(50f, GlobalVars.shield);
        Assert.Equal(100f, GlobalVars.health);

        // Reborn must restore the full shield after a hit and return the shield clone to alpha 1.
        player.SendMessage("GetHitted", 30);
        player.SendMessage("Reborn");
        Assert.Equal(50f, GlobalVars.shield);
        Assert.Equal(1f, GameObject.Find("Shield(Clone)").renderer.material.color.a);
    }

    [Fact]
    public void HealthAndShieldBarsFollowTheGlobals()
    {
        GlobalVars.health = 100;
        GlobalVars.shield = 50;
        GlobalVars.hammerEnergy = 40;
        GameObject hud = new GameObject("HUDBili");
        // The HUD stays inactive while the bars are wired, so PlayerBarrasManager starts with all
        // three fields set.
        hud.active = false;
        PlayerBarrasManager bars = hud.AddComponent<PlayerBarrasManager>();
        GUITexture[] all = new GUITexture[3];
        for (int i = 0; i < 3; i++) (all[i] = Add<GUITexture>("bar" + i)).transform.parent = hud.transform;
        bars.healthBar = all[0];
        bars.shieldBar = all[1];
        bars.hammerBar = all[2];
        hud.active = true;
        // Full width is 1024 × 0.152 ≈ 155.65. The starting values 100, 50 and 40 are each
        // expected to show full width.
        float full = 1024 * 0.152f;
        Host.Frame();
        foreach (GUITexture bar in all) Assert.Equal(full, bar.pixelInset.width, 3);

        // The asserted widths are half for health 50, a fifth for shield 10 and half for hammer
        // energy 30.
        GlobalVars.health = 50;
        GlobalVars.shield = 10;
        GlobalVars.hammerEnergy = 30;
        Host.Frame();
        Assert.Equal(full / 2, all[0].pixelInset.width, 3);
        Assert.Equal(full / 5, all[1].pixelInset.width, 3);
        Assert.Equal(full / 2, all[2].pixelInset.width, 3);

        // When health returns to 100 the bar grows rather than jumping: it is 25 pixels past half
        // (≈ 102.82) at 0.5 s and full by 2.5 s.
        GlobalVars.health = 100;
        Host.Run(0.5f);
        Assert.Equal(full / 2 + 25, all[0].pixelInset.width, 1);
        Host.Run(2);
        Assert.Equal(full, all[0].pixelInset.width, 3);
    }

    [Fact]
    public void AHitSplitsByTheShieldsMissingShareAnEmptyShieldPassesItAllAndBothStopAtZero()
    {
        Calls help = Add<Calls>("HelpManager");
        GlobalVars.helpManager = help.gameObject;
        GameObject shield = new GameObject("Shield");
        // The shield stays inactive while health 100 and shield 40 are set, so ShieldManager
        // starts from them.
        shield.active = false;
        shield.AddComponent<Renderer>();
        ShieldManager split = shield.AddComponent<ShieldManager>();
        split.health = 100;
        split.shield = 40;
        shield.active = true;
        split.RestEnergy(20);

        // After hits of 20 and then 30, health is expected at 85 and the shield at 0, with its
        // material at alpha 0.4.
        split.RestEnergy(30);
        Assert.Equal(85f, GlobalVars.health, 3);
        Assert.Equal(0f, GlobalVars.shield);
        Assert.Equal(0.4f, shield.renderer.material.color.a);
        // With the shield empty, all 25 points reach health: 85 − 25 = 60. A 70-point hit then
        // stops at 0 rather than going negative.
        split.RestEnergy(25);
        Assert.Equal(60f, GlobalVars.health, 3);
        Assert.Equal("Help 9;Help 9;Help 8;Help 9;", help.got);
        split.RestEnergy(70);
        Assert.Equal(0f, GlobalVars.health);
        // AddHealth takes a fraction of the 100 start, so 0.25 gives 25.
        split.AddHealth(0.25f);
        Assert.Equal(25f, GlobalVars.health);
    }

    [Fact]
    public void HammerEnergyFallsToHalfTheDamageAtMostAndRisesBackToTheStart()
    {
        MainCamera();
        Calls help = Add<Calls>("HelpManager");
        GlobalVars.helpManager = help.gameObject;
        GameObject hammer = new GameObject("Hammer");
        // The hammer stays inactive until damage 40 and its material are set; SetVisible and half
        // a second then let it settle.
        hammer.active = false;
        HitMonster energy = hammer.AddComponent<HitMonster>();
        energy.damage = 40;
        energy._material = new Material();
        hammer.active = true;
        Host.Frame();
        hammer.SendMessage("SetVisible");
        Host.Run(0.5f);

        // The asserted values fit a drop of 0.4 per point: 40 − 4 = 36, then 36 − 12 = 24. The
        // next 12 would reach 12 but stop at 20, half the starting damage. Help 7 is shown only on
        // the second hit.
        energy.RestEnergy(10);
        Assert.Equal(36f, GlobalVars.hammerEnergy, 3);
        Assert.Equal(string.Empty, help.got);
        energy.RestEnergy(30);
        Assert.Equal(24f, energy.damage, 3);
        Assert.Equal("Help 7;", help.got);
        energy.RestEnergy(30);
        Assert.Equal(20f, GlobalVars.hammerEnergy, 3);
        // AddEnergy adds a fraction of the starting 40: 20 + 0.25 × 40 = 30, with material alpha
        // 30 / 40 = 0.75. AddEnergy(1) stops at 40.
        energy.AddEnergy(0.25f);
        Assert.Equal(30f, energy.damage, 3);
        Assert.Equal(0.75f, energy._material.color.a, 3);
        energy.AddEnergy(1);
        Assert.Equal(40f, GlobalVars.hammerEnergy);
    }
}
