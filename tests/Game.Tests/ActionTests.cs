/*
 * Drives the level's scripted actions from start to end. Actions() resets the shared GlobalVars
 * flags, puts a bar recorder on the main camera and starts a GameDown named ActionManager with the
 * given ActionConfig list. Each test then sends it an "ActionManager" message carrying an action
 * name and moves the clock on with Host.Run or Host.Frame. Assertions read the static GlobalVars
 * flags, objects that were moved or spawned, and the strings that Calls recorders gather in got.
 * Other tests put a Calls recorder named ActionManager in the manager's place to catch what locks,
 * levers and the stone sockets send. Near<T> builds the player, help manager and tagged object
 * that those tests need.
 */
using UnityEngine;
using Xunit;

public class ActionTests : Scene
{
    /// <summary>
    /// Static so that Actions() can set it and the test body can read it afterwards. Each cutscene
    /// adds "Wide &lt;name&gt;;" to its got string, and "Unwide;" is added when the bars close.
    /// </summary>
    static Calls bars;

    /// <summary>The level's ActionManager with its actions; the camera records the cutscene bars.</summary>
    static GameDown Actions(params ActionConfig[] list)
    {
        // GlobalVars are static and carry over from other tests. A stale inAction of true would
        // make the manager drop every action, as the test on ignored actions shows.
        GlobalVars.inAction = GlobalVars.action1 = GlobalVars.action4 = GlobalVars.teleport = GlobalVars.finish = false;
        bars = MainCamera().AddComponent<Calls>();
        GameDown down = Add<GameDown>("ActionManager");
        down.actions = list;
        // One frame lets the manager's start-up run, so its looping audio is already playing when
        // the first test checks it.
        Host.Frame();
        return down;
    }

    [Fact]
    public void Action1RaisesTheStonesAndAction2SinksTheWallAndShowsTheSword()
    {
        // Set before Actions() so the manager sees it at start-up. With this name the test expects
        // the looping clip to be named Water.
        GlobalVars.planetName = "Jungull";
        GameObject qarer = new GameObject("Qarer");
        Collider[] stones = { Add<BoxCollider>("Qar1"), Add<BoxCollider>("Qar2") };
        foreach (Collider stone in stones)
        {
            stone.transform.parent = qarer.transform;
            // The stones start with their colliders off, so the test can see that Action1 switches
            // them on.
            stone.enabled = false;
        }
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 4, 0);
        Transform swordAt = new GameObject("BanaliPos").transform;
        swordAt.position = new Vector3(2, 1, 0);
        // Registers the prefab that Action2 instantiates. Its copy is found below by the name
        // Banali2(Clone).
        Resources.Add("Banali2", new GameObject("Banali2"));
        GameDown down = Actions(new ActionConfig { name = "Action1", parentObject = qarer },
            new ActionConfig { name = "Action2", parentObject = wall, objPosition = swordAt });
        Assert.Equal("Water", down.audio.clip.name);
        Assert.True(down.audio.isPlaying && down.audio.loop);

        // The message name is always ActionManager, and the action to run goes in the argument.
        down.SendMessage("ActionManager", "Action1");
        Assert.True(GlobalVars.inAction && GlobalVars.action1);
        Host.Run(4);
        foreach (Collider stone in stones)
        {
            Assert.True(stone.enabled);
            // After four seconds each raised stone rests with y between 2.5 and 2.7.
            Assert.InRange(stone.transform.position.y, 2.5f, 2.7f);
        }
        Assert.Equal("Action1", GlobalVars.action);
        Assert.Equal("Wide Action1;Unwide;", bars.got);

        GlobalVars.inAction = false; // as the camera's UnWideScreen does
        down.SendMessage("ActionManager", "Action2");
        // 6.1 seconds covers the whole of Action2. The wall starts at y 4 and ends with y between
        // -0.05 and 0, and the sword copy is placed at the marker's position, pointing straight
        // down (forward.y is -1).
        Host.Run(6.1f);
        Transform sword = GameObject.Find("Banali2(Clone)").transform;
        Assert.Equal(new Vector3(2, 1, 0), sword.position);
        Assert.Equal(-1f, sword.forward.y, 3);
        Assert.InRange(wall.transform.position.y, -0.05f, 0f);
        // Compared with == null because a destroyed Unity object compares equal to null even while
        // the C# reference remains. The marker itself is destroyed once the sword is placed.
        Assert.True(swordAt == null);
        Assert.Equal("Wide Action1;Unwide;Wide Action2;Unwide;", bars.got);

        GameObject more = new GameObject("Qarer2");
        more.transform.position = new Vector3(0, -1, 0);
        Add<BoxCollider>("Qar3").transform.parent = more.transform;
        // A third entry is added with destroy set. The asserts below expect that only this entry's
        // parent, Qarer2, is removed, while the Qarer used by Action1 is kept.
        down.actions = new[] { down.actions[0], down.actions[1], new ActionConfig { name = "Action1a", parentObject = more, destroy = true } };
        GlobalVars.inAction = false;
        down.SendMessage("ActionManager", "Action1a");
        Host.Run(4);
        // Assert.False uses UnityEngine.Object's bool conversion, which is false once the object
        // is destroyed.
        Assert.False(more);
        Assert.True(qarer);
    }

    [Fact]
    public void Action4LightsTheHolyFireAndOpensTheDoorTeleportAndFinishCloseAndFade()
    {
        Calls door = Add<Calls>("Puertas2");
        new GameObject("HolyFireCenter").transform.position = new Vector3(0, 0, 5);
        Resources.Add("HolyFire", new GameObject("HolyFire"));
        GameDown down = Actions(new ActionConfig { name = "Action4", objPosition = door.transform },
            new ActionConfig { name = "Teleport" }, new ActionConfig { name = "Finish", objPosition = door.transform });

        down.SendMessage("ActionManager", "Action4");
        // The holy fire appears at HolyFireCenter within 1.1 seconds. The door gets Open within
        // the next 4 seconds, and action4 is cleared within 4 seconds after that.
        Host.Run(1.1f);
        Assert.True(GlobalVars.action4);
        Assert.Equal(new Vector3(0, 0, 5), GameObject.Find("HolyFire(Clone)").transform.position);
        Host.Run(4);
        Assert.Equal("Open;", door.got);
        Host.Run(4);
        Assert.False(GlobalVars.action4);

        GlobalVars.inAction = false;
        down.SendMessage("ActionManager", "Teleport");
        // The teleport flag is set as soon as the message arrives and is cleared again within 2.1
        // seconds.
        Assert.True(GlobalVars.teleport);
        Host.Run(2.1f);
        Assert.False(GlobalVars.teleport);

        GlobalVars.inAction = false;
        down.SendMessage("ActionManager", "Finish");
        Host.Run(2.1f);
        Assert.True(GlobalVars.finish);
        Assert.Equal("Open;Close;", door.got);
        Host.Run(2);
        // The fade object carries the name that iTween.CameraFadeAdd gives it, so Finish ends with
        // the screen fully black (alpha 1). Its bars get no Unwide, unlike the earlier cutscenes.
        Assert.Equal(1f, GameObject.Find("iTween Camera Fade").guiTexture.color.a);
        Assert.Equal("Wide Action4;Unwide;Wide Teleport;Unwide;Wide Finish;", bars.got);
    }

    [Fact]
    public void AnActionIsIgnoredWhileOneRunsAndWhenTheLevelHasNone()
    {
        Calls door = Add<Calls>("Puertas2");
        GameDown down = Actions(new ActionConfig { name = "Teleport" }, new ActionConfig { name = "Finish", objPosition = door.transform });

        // Zamok is not among this level's actions, so nothing starts and inAction stays false.
        down.SendMessage("ActionManager", "Zamok");
        Assert.False(GlobalVars.inAction);
        down.SendMessage("ActionManager", "Teleport");
        // Sent while Teleport still runs, so it is dropped rather than queued. Even after Teleport
        // ends, Finish never runs and the door records nothing.
        down.SendMessage("ActionManager", "Finish");
        Host.Run(3);
        Assert.False(GlobalVars.finish);
        Assert.Equal(string.Empty, door.got);
        Assert.Equal("Wide Teleport;Unwide;", bars.got);
    }

    [Fact]
    public void TheLastStoneInItsSocketOpensTheDoorWithTheHelpText()
    {
        GlobalVars.loadingLevel = "Level11";
        Calls camera = MainCamera().AddComponent<Calls>();
        // A recorder named ActionManager stands in for the real manager, so the socket's messages
        // to it are recorded instead of run.
        actions = Add<Calls>("ActionManager");
        new GameObject("HolyFireCenter");
        GlobalVars.helpManager = new GameObject("HelpManager");
        GameObject help = new GameObject("HelpText");
        help.AddComponent<GUIText>();
        help.AddComponent<AnimatedText>().tx = new[] { "Stones", "Fire", "Door" };
        Resources.Add("HelpText", help);
        GameObject qarer = new GameObject("Qarer");
        // Kept inactive while the socket manager and its stone are assembled. The qarCount assert
        // right after reactivation shows that the count is taken when the object becomes active.
        qarer.active = false;
        QarerManager sockets = qarer.AddComponent<QarerManager>();
        sockets.qarer = 1;
        sockets._material = new Material();
        BoxCollider stone = Add<BoxCollider>("Qar1");
        stone.isTrigger = true;
        stone.gameObject.AddComponent<Renderer>();
        stone.transform.parent = qarer.transform;
        qarer.active = true;
        Assert.Equal(1, GlobalVars.qarCount);
        Host.Frame();

        // Placing the stone switches its trigger off and flashes the camera straight away. The
        // rest waits about two seconds: nothing has reached the action recorder at 1.9 seconds,
        // and all of it has by 2.1 seconds.
        qarer.SendMessage("Activate", stone.gameObject);
        Assert.False(stone.isTrigger);
        Assert.Equal("Flash;", camera.got);
        Host.Run(1.9f);
        Assert.Equal(string.Empty, actions.got);
        Host.Run(0.2f);
        Assert.Same(sockets._material, stone.renderer.sharedMaterials[0]);
        // With qarer set to 1 this single stone is the last one. It receives the socket's
        // material, sends Action4, sets the action to DoorOpen and destroys the old help manager.
        Assert.Equal("Action4;", actions.got);
        Assert.Equal("DoorOpen", GlobalVars.action);
        Assert.True(GlobalVars.helpManager == null);
        Host.Run(1.5f);
        // 1.5 seconds later a copy of the HelpText prefab shows the third entry of tx.
        Assert.Equal("Door", GameObject.Find("HelpText(Clone)").guiText.text);
    }

    [Fact]
    public void HolyFireStartsItsEmittersInOrderDropsTheBeamAndGoes()
    {
        GameObject fire = new GameObject("HolyFire");
        HolyEffectManager holy = fire.AddComponent<HolyEffectManager>();
        ParticleEmitter[] parts = new ParticleEmitter[4];
        for (int i = 0; i < 4; i++)
        {
            parts[i] = Add<ParticleEmitter>("part" + i);
            parts[i].transform.parent = fire.transform;
        }
        holy.groundLines = parts[0].gameObject;
        holy.lightingShaft = parts[1].gameObject;
        holy.mainLine = parts[2].gameObject;
        holy.sparks = parts[3].gameObject;

        Host.Frame();
        // Only lightingShaft (index 1) emits after the first frame, and mainLine starts 16 units
        // up.
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(parts, p => p.emit));
        Assert.Equal(16f, holy.mainLine.transform.position.y);
        Host.Run(1.1f);
        Assert.Equal(new[] { false, true, true, false }, System.Array.ConvertAll(parts, p => p.emit));
        Host.Run(0.5f);
        // By 1.6 seconds all four emitters run and mainLine has dropped to y 0. The whole fire
        // object is destroyed within the following two seconds.
        Assert.Equal(new[] { true, true, true, true }, System.Array.ConvertAll(parts, p => p.emit));
        Assert.Equal(0f, holy.mainLine.transform.position.y, 4);
        Host.Run(2);
        Assert.True(fire == null);
    }

    [Fact]
    public void TheSwordArrowShowsWhileTheSwordIsHeld()
    {
        GlobalVars.banali1 = false;
        FlechaManager arrow = Add<FlechaManager>("FlechaManager");
        arrow.flecha = new GameObject("Flecha");

        // The arrow follows banali1 with up to about a second of delay, checked once while the
        // flag is false and once while it is true.
        Host.Run(1.1f);
        Assert.False(arrow.flecha.active);
        GlobalVars.banali1 = true;
        Host.Run(1);
        Assert.True(arrow.flecha.active);
    }

    /// <summary>A lock or lever the player stands by, with its ActionManager and help manager.</summary>
    static Calls Near<T>(string name) where T : Component
    {
        // Assigns the actions recorder shared with the test body, so each lever or lock test reads
        // what was sent to ActionManager.
        actions = Add<Calls>("ActionManager");
        Calls help = Add<Calls>("HelpManager");
        GlobalVars.helpManager = help.gameObject;
        PlayerMovementMotor._transform = new GameObject("Player").transform;
        // The player stands two units from the object that Add<T> creates, close enough for the
        // object to offer its help and arrow.
        PlayerMovementMotor._transform.position = new Vector3(2, 0, 0);
        // The Action tag marks the object as usable. The tests below expect it to be reset to
        // Untagged once the object has been used.
        Add<T>(name).tag = "Action";
        return help;
    }

    [Fact]
    public void TheLockTakesTheSwordAndSendsItsActionButNothingWithoutIt()
    {
        GlobalVars.banali1 = false;
        Calls help = Near<Zamok>("Zamok");
        Zamok zamok = GameObject.Find("Zamok").GetComponent<Zamok>();
        zamok.action = "ActionManager";
        zamok.argument = "Zamok";
        zamok.banali = new GameObject("banali");
        zamok.banali.transform.parent = zamok.transform;
        zamok.banali.transform.localPosition = new Vector3(0, 1, 0);

        Host.Run(3.1f);
        Assert.True(GameObject.Find("Flecha(Clone)"));
        // Standing near for three seconds adds an arrow copy and asks the help manager for entry
        // 1.
        Assert.Equal("Help 1;", help.got);
        zamok.SendMessage("Action");
        Host.Run(2);
        // Without the sword the lock sends nothing, and its banali child stays hidden.
        Assert.Equal(string.Empty, actions.got);
        Assert.False(zamok.banali.active);

        GlobalVars.banali1 = true;
        zamok.SendMessage("Action");
        Host.Run(2);
        // The lock sends its argument, Zamok, to ActionManager and takes the sword by clearing
        // banali1.
        Assert.Equal("Zamok;", actions.got);
        Assert.False(GlobalVars.banali1);
        Assert.True(zamok.banali.active);
        // The shown sword ends at (-0.7, 1, 0) pointing down. The lock is untagged and its arrow
        // is removed, so it cannot be used again.
        Assert.Equal(new Vector3(-0.7f, 1, 0), zamok.banali.transform.position);
        Assert.Equal(-1f, zamok.banali.transform.forward.y, 3);
        Assert.Equal("Untagged", zamok.tag);
        Assert.False(GameObject.Find("Flecha(Clone)"));
    }

    [Fact]
    public void AOneTimeLeverSwingsTurnsTheGearsAndSendsItsActionOnce()
    {
        Calls help = Near<Rubilnik>("Rubilnik");
        Rubilnik lever = GameObject.Find("Rubilnik").GetComponent<Rubilnik>();
        lever.action = "ActionManager";
        lever.argument = "Action5";
        lever.oneTime = true;
        lever.rubilnik = new GameObject("handle");
        GameObject[] gears = { new GameObject("gear1"), new GameObject("gear2"), new GameObject("gear3") };
        lever.mexanizm1 = gears[0];
        lever.mexanizm2 = gears[1];
        lever.mexanizm3 = gears[2];
        PlayerMovementMotor._transform.position = new Vector3(20, 0, 0);
        // The lever sits 20 units away here, so holding r for a second must not swing it.
        Input.SetKey("r", true); // far from the lever: it doesn't swing
        Host.Run(1);
        Input.SetKey("r", false);
        Assert.Equal(string.Empty, actions.got);
        PlayerMovementMotor._transform.position = new Vector3(2, 0, 0);

        Host.Run(2.1f);
        Assert.True(GameObject.Find("Flecha(Clone)"));
        // The lever's help entry is 13, shown together with an arrow once the player has stood
        // near it.
        Assert.Equal("Help 13;", help.got);
        lever.SendMessage("Action");
        Host.Run(2.6f);
        Assert.Equal("Action5;", actions.got);
        // After 2.6 seconds the handle is at 40 degrees about z and each gear has turned to about
        // 100 degrees.
        Assert.Equal(40f, lever.rubilnik.transform.eulerAngles.z, 3);
        foreach (GameObject gear in gears) Assert.InRange(gear.transform.eulerAngles.z, 95f, 105f);
        Assert.Equal("Untagged", lever.tag);
        Assert.False(GameObject.Find("Flecha(Clone)"));

        lever.SendMessage("Action");
        Host.Run(2.6f);
        // oneTime stops a second swing: no second Action5 is sent and the first gear keeps its
        // angle.
        Assert.Equal("Action5;", actions.got);
        Assert.InRange(gears[0].transform.eulerAngles.z, 95f, 105f);
    }
}
