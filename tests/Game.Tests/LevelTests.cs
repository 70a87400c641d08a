/*
 * Tests levels built around a Sidescroll camera: start-up, the opening cutscene, camera follow,
 * respawn, the bonus timer and the objective tour. It also covers the side plate, the touch stick
 * and the door that records progress. Level resets the statics the level reads, registers the hero
 * resource and born point, and fills Sidescroll while its camera is inactive. The cutscene lasts
 * until the test sends UnWideScreen to the camera. Strings such as "Reborn;" in Calls.got show
 * which messages reached the hero.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Scene
{
    /// <summary>A level's main camera with Sidescroll, Sili's prefab (a message recorder) at its born point, the control pad.</summary>
    static Sidescroll Level(bool isBonus)
    {
        // Static fields outlive a test, so each static the level reads is reset here.
        GlobalVars.playerName = "Sili";
        PlayerMovementMotor.setupPlayer = false;
        Sidescroll.extraX = 0;
        GameObject hero = new GameObject("Sili");
        hero.AddComponent<Calls>();
        Resources.Add("Player/Sili", hero);
        new GameObject("PlayerBornPos").transform.position = new Vector3(2, 1, 0);
        new GameObject("ControlPad").tag = "ControlPad";
        GameObject camera = MainCamera();
        // The camera stays inactive until every Sidescroll field below has been set.
        camera.active = false;
        Sidescroll level = camera.AddComponent<Sidescroll>();
        level.up = new GameObject("up").transform;
        level.down = new GameObject("down").transform;
        level.flash = new Material();
        level.checkPoints = new float[] { 10, -10, 0, -5 };
        level.cameraDistance = 10;
        level.damping = 0.1f;
        level.isBonus = isBonus;
        camera.active = true;
        return level;
    }

    [Fact]
    public void LevelStartSpawnsTheHeroTheCameraFollowsItAndItRespawnsAtTheCheckpoint()
    {
        // RateIt reads 2 one second in. qarCount 3 and banali1 are set first so the asserts show
        // that the level resets them.
        PlayerPrefs.SetInt("RateIt", 1);
        GlobalVars.qarCount = 3;
        GlobalVars.banali1 = GlobalVars.finish = GlobalVars.inAction = false;
        Transform camera = Level(false).transform;
        GameObject hero = GameObject.Find("Sili(Clone)");
        Assert.Equal(new Vector3(2, 1, 0), hero.transform.position);
        Assert.Equal(0, GlobalVars.qarCount);
        Assert.False(GlobalVars.banali1);

        // In the first second the cutscene runs: inAction is true, the control pad is removed and
        // the up bar sinks below −0.2.
        Host.Run(1);
        Assert.Equal(2, PlayerPrefs.GetInt("RateIt"));
        Assert.True(GlobalVars.inAction);
        Assert.Null(GameObject.FindWithTag("ControlPad"));
        Assert.True(GameObject.Find("up").transform.position.y < -0.2f);
        // A second after UnWideScreen, the bar is back at 0 and the camera is at the hero's x of
        // 2, with z = −10, the negated cameraDistance.
        camera.SendMessage("UnWideScreen");
        Host.Run(1);
        Assert.False(GlobalVars.inAction);
        Assert.NotNull(GameObject.FindWithTag("ControlPad"));
        Assert.Equal(0f, GameObject.Find("up").transform.position.y, 3);
        Assert.Equal(new Vector3(2, 0, -10), camera.position);

        // With the hero at x = 30, the camera x stops at 10.
        hero.transform.position = new Vector3(30, 1, 0);
        Host.Run(1);
        Assert.Equal(10f, camera.position.x);

        // Deactivating the hero leads to a respawn: 1.1 s later it is active at the checkpoint and
        // has received Reborn once.
        GlobalVars.checkPoint = new Vector3(5, 1, 0);
        hero.active = false;
        Host.Run(1.1f);
        Assert.True(hero.active);
        Assert.Equal(GlobalVars.checkPoint, hero.transform.position);
        Assert.Equal("Reborn;", hero.GetComponent<Calls>().got);
    }

    [Fact]
    public void BonusTimerCountsDownOutsideTheCutsceneAndSendsFinishBonus()
    {
        Application.LoadLevel("Level18");
        Host.Frame();
        PlayerPrefs.SetInt("Level18", 1);
        Resources.Add("Timer", Add<GUIText>("Timer").gameObject);
        Transform camera = Level(true).transform;
        // No timer is created during the first 5 s of the cutscene.
        Host.Run(5);
        Assert.Null(GameObject.Find("Timer(Clone)"));

        camera.SendMessage("UnWideScreen");
        Host.Run(1);
        GUIText timer = GameObject.Find("Timer(Clone)").guiText;
        Assert.StartsWith("01:29:", timer.text);
        // At 90.5 s after UnWideScreen (1 + 89.5), the hero has received nothing yet. By 91.1 s it
        // has received FinishBonus once and the timer is gone.
        Host.Run(89.5f, 0.1f);
        Assert.Equal(string.Empty, GameObject.Find("Sili(Clone)").GetComponent<Calls>().got);
        Host.Run(0.6f);
        Assert.Equal("FinishBonus;", GameObject.Find("Sili(Clone)").GetComponent<Calls>().got);
        Assert.Null(GameObject.Find("Timer(Clone)"));
    }

    [Fact]
    public void ShowObjectiveToursTheStonesAndTheHolyFireWithTheHelpText()
    {
        // Five stones sit at x = 10, 20 … 50 under Qarer, and the fire is at x = 60.
        Transform camera = Level(false).transform;
        Transform stones = new GameObject("Qarer").transform;
        for (int i = 1; i <= 5; i++)
        {
            Transform stone = new GameObject("Qar" + i).transform;
            stone.position = new Vector3(10 * i, 0, 0);
            stone.parent = stones;
        }
        new GameObject("HolyFireCenter").transform.position = new Vector3(60, 0, 0);
        GameObject help = new GameObject("HelpText");
        help.AddComponent<GUIText>();
        help.AddComponent<AnimatedText>().tx = new[] { "Find the stones", "Bring them to the fire" };
        Resources.Add("HelpText", help);
        Host.Run(1);

        // The tour goes to the first stone (x = 10) with the first help line. After 10 s it is at
        // the fire (60) with the second line, and 4 s later it is back at the hero (x = 2) with
        // the help text removed.
        camera.SendMessage("SetAction", "ShowObjective");
        Host.Run(1.5f);
        Assert.Equal(10f, camera.position.x, 2);
        Assert.Equal("Find the stones", GameObject.Find("HelpText(Clone)").guiText.text);
        Host.Run(10);
        Assert.Equal(60f, camera.position.x, 2);
        Assert.Equal("Bring them to the fire", GameObject.Find("HelpText(Clone)").guiText.text);
        Host.Run(4);
        Assert.Equal(2f, camera.position.x, 2);
        Assert.Null(GameObject.Find("HelpText(Clone)"));
    }

    [Fact]
    public void SidePlateShowsTheHerosPlate()
    {
        GlobalVars.playerName = "Sili";
        PlecaDerecha plate = Add<GUITexture>("PlecaDerecha").gameObject.AddComponent<PlecaDerecha>();
        plate.plecaSili = new Texture();
        plate.plecaBili = new Texture();
        Host.Frame();
        Assert.Same(plate.plecaSili, plate.guiTexture.texture);
    }

    [Fact]
    public void ATouchHeldRightOfTheSticksCentreMovesThePlayerRight()
    {
        Transform player = Player(new Vector3(0, 1, 0), new Vector3(0, 1, 0)).transform;
        player.GetComponent<PlayerMovementMotor>().isMobile = true;
        Button("stick", 0.2f, 0.2f).gameObject.AddComponent<JoystickBase>();
        Host.Run(3.5f);
        Assert.Equal(0f, player.position.x);

        // The touch is computed for a 1024×768 screen. The stick centre (0.2, 0.2) maps to (204.8,
        // 153.6), and the touch is 40 px to its right.
        Input.SetTouches(new Touch { position = new Vector2(0.2f * 1024 + 40, 0.2f * 768), phase = TouchPhase.Moved });
        Host.Run(1);
        Assert.True(player.position.x > 1);
    }

    [Theory]
    [InlineData("Level13", 2, 0, 4, 0, 0, "Jungull")]
    [InlineData("Level12", 5, 0, 5, 0, 0, "Jungull")]
    [InlineData("Level17", 7, 0, 7, 1, 0, "Planets")]
    [InlineData("Level24", 7, 2, 7, 5, 0, "Magmull")]
    [InlineData("Level27", 7, 7, 7, 7, 1, "SiliBili")]
    public void WalkingAwayThroughTheDoorRecordsTheLevelsProgress(string level, int palma, int lava, int palmaAfter, int lavaAfter, int finish, string next)
    {
        // Level13 raises palma from 2 to 4 and Level12 leaves 5 unchanged. Level17 raises lava
        // from 0 to 1 and loads Planets. Level24 raises lava from 2 to 5, and Level27 sets
        // FinishBili to 1 and loads SiliBili.
        PlayerPrefs.SetInt("LastLevelPalma", palma);
        PlayerPrefs.SetInt("LastLevelLava", lava);
        Application.LoadLevel(level);
        Host.Frame();
        // level[5] is the tens digit: "Level13" gives '1' and so Jungull, while "Level24" and
        // "Level27" give '2' and so Magmull.
        GlobalVars.planetName = level[5] == '1' ? "Jungull" : "Magmull";
        Player(new Vector3(0, 1, 0), new Vector3(0, 1, 0));
        // The door trigger is placed on the player, so the player is inside it from the start.
        BoxCollider door = Add<BoxCollider>("Door2Collider");
        door.isTrigger = true;
        door.transform.position = new Vector3(0, 1, 0);

        Host.Run(4.2f);
        Assert.Equal(palmaAfter, PlayerPrefs.GetInt("LastLevelPalma"));
        Assert.Equal(lavaAfter, PlayerPrefs.GetInt("LastLevelLava"));
        Assert.Equal(finish, PlayerPrefs.GetInt("FinishBili"));
        Assert.Equal(next, Application.loadedLevelName);
    }
}
