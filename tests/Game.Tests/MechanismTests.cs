/*
 * Tests the level mechanisms one component at a time: bridges, gates, stone and sword pickups,
 * flowers, lava stairs, the chest, trap hammers, pushers, fireballs, fire and explosion triggers,
 * scrolling textures, the shadow and distance-based sounds. Each test builds only the objects the
 * component finds by name, tag or resource, and sends it messages with SendMessage. It then
 * advances the host and checks positions, flags and the strings that Calls records in got. The
 * volume asserts show that GlobalVars.isSound 1 mutes sound and 0 turns it on.
 */
using System.Collections.Generic;
using System.Reflection;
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

        // Both halves start at the origin, and one frame spreads them to local x −7 and +7.
        Host.Frame();
        Assert.Equal(-7f, most.leftMost.transform.localPosition.x);
        Assert.Equal(7f, most.rightMost.transform.localPosition.x);

        // After Action the halves slide together: at 0.5 s the left one is strictly between −6.5
        // and −0.5, and by 1.05 s both meet at x = 0.
        most.SendMessage("Action");
        Host.Run(0.5f);
        Assert.InRange(most.leftMost.transform.position.x, -6.5f, -0.5f);
        Host.Run(0.55f);
        Assert.Equal(0f, most.leftMost.transform.position.x, 4);
        Assert.Equal(0f, most.rightMost.transform.position.x, 4);
    }

    /// <summary>
    /// Builds a DoorOpen named name+"Gate" and a separate parent named name, whose leftDoor and
    /// rightDoor children are looked up by path, such as "Puertas1/leftDoor".
    /// </summary>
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
        // The left door starts at −1, so the later assert shows it returns to its own start and
        // not to the origin.
        left.localPosition = new Vector3(-1, 0, 0);

        // Within 3.5 s the first gate opens by itself: the left door moves to (−0.5, 0, 1), the
        // right to (0.5, 0, −1), and its collider becomes a trigger. The second gate has unoDos
        // set and stays shut with a solid collider.
        Host.Run(3.5f);
        Assert.Equal(new Vector3(-0.5f, 0, 1), left.localPosition);
        Assert.Equal(new Vector3(0.5f, 0, -1), right.localPosition);
        Assert.True(first.doorCollider.isTrigger);
        Assert.False(second.doorCollider.isTrigger);

        // Opening the second gate closes the first: its doors return to their start positions and
        // its collider turns solid. The second gate's left door opens to (0.5, 0, 1).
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
    public void AStoneFliesToThePlayerAndASecondOneIsRefusedAndADroppedSwordBecomesAPickupAgain()
    {
        // With qarCount at 1, picking Qar1 brings the count to 0, and the action then becomes
        // AllStonesPicked.
        GlobalVars.pickedQar = string.Empty;
        GlobalVars.qarCount = 1;
        GlobalVars.action = null;
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(4, 1, 0);
        PickUpQar stone = Stone("Qar1");
        PickUpQar other = Stone("Qar2");

        // Picking happens inside SendMessage, so the globals are checked before any frame runs.
        stone.SendMessage("Action");
        Assert.Equal("Qar1", GlobalVars.pickedQar);
        Assert.Equal(0, GlobalVars.qarCount);
        Assert.Equal("AllStonesPicked", GlobalVars.action);
        Assert.False(stone.collider.enabled);

        // A second stone is refused while one is held: it keeps its Action tag and full scale, and
        // the globals stay the same. Within 1 s the held stone flies to 0.5 above the player and
        // shrinks to zero scale.
        other.SendMessage("Action");
        Host.Run(1f);
        Assert.Equal(new Vector3(4, 1.5f, 0), stone.transform.position);
        Assert.Equal(Vector3.zero, stone.transform.localScale);
        Assert.Equal("Qar1", GlobalVars.pickedQar);
        Assert.Equal(0, GlobalVars.qarCount);
        Assert.Equal("Action", other.tag);
        Assert.Equal(Vector3.one, other.transform.localScale);

        PickUpBanali sword = Add<PickUpBanali>("Banali");
        sword.gameObject.AddComponent<Rigidbody>();
        sword.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // SetFalling makes the sword's collider solid: it is still solid at 1.9 s, and by 2.1 s it
        // is a trigger again with gravity off.
        sword.SendMessage("SetFalling");
        Host.Run(1.9f);
        Assert.False(sword.collider.isTrigger);
        Host.Run(0.2f);
        Assert.True(sword.collider.isTrigger);
        Assert.False(sword.rigidbody.useGravity);
    }

    [Fact]
    public void WavePunchesEachFlowerOnceWithinTheDelay()
    {
        WaveFlowers bed = Add<WaveFlowers>("Flowers");
        Transform flower = new GameObject("flower").transform;
        flower.parent = bed.transform;

        Host.Run(1.1f);
        // One Wave tilts both the bed and its flower within 0.1 s. A second Wave sent while that
        // motion runs adds no new punch, and 2 s later both face forward and upright again.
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

    [Fact]
    public void LavaStairsOpenByPlayingBackwardsAndCloseByPlayingForwards()
    {
        LavaEscalera stairs = Add<Animation>("Escalera").gameObject.AddComponent<LavaEscalera>();
        AnimationState clip = stairs.animation["escalera"];
        // On start the stairs play escalera forwards: the time is 0.5 at 0.5 s, and the state is
        // disabled by 1.1 s.
        Host.Run(0.5f);
        Assert.Equal(0.5f, clip.time, 3);
        Host.Run(0.6f);
        Assert.False(clip.enabled);

        // Action opens the stairs by playing backwards, so 0.3 s later the time is 0.7, counting
        // down from 1.0. The next Action closes them by playing forwards from 0, giving 0.3 after
        // 0.3 s.
        stairs.SendMessage("Action");
        Host.Run(0.3f);
        Assert.True(stairs.isOpen);
        Assert.Equal(0.7f, clip.time, 3);
        Host.Run(0.8f);
        Assert.False(clip.enabled);

        stairs.SendMessage("Action");
        Host.Run(0.3f);
        Assert.False(stairs.isOpen);
        Assert.Equal(0.3f, clip.time, 3);
    }

    [Fact]
    public void TheFourthHitOpensTheChestThrowingCoinsAndPickups()
    {
        // The help manager is a Calls object, so help messages sent to it can be read from got.
        Calls help = Add<Calls>("HelpManager");
        GlobalVars.helpManager = help.gameObject;
        PlayerMovementMotor.superHit = false;
        PlayerMovementMotor._transform = new GameObject("Player").transform;
        PlayerMovementMotor._transform.position = new Vector3(2, 0.5f, 0);
        // Each drop is registered as a resource with a Rigidbody and a SphereCollider, and all
        // eight must exist once the chest opens.
        string[] drops = { "Kopek1", "Kopek2", "Kopek3", "Kopek4", "Vida", "Shield", "Hammer", "SuperHit" };
        foreach (string name in drops)
        {
            GameObject drop = new GameObject(name);
            Resources.Add(name, drop);
            drop.AddComponent<Rigidbody>();
            drop.AddComponent<SphereCollider>();
        }
        Add<BoxCollider>("Floor").transform.position = new Vector3(0, -0.5f, 0);
        GameObject chest = new GameObject("Sunduk");
        // The chest is built inactive and activated only after lightBeams has been assigned.
        chest.active = false;
        chest.transform.position = new Vector3(0, 0.5f, 0);
        chest.AddComponent<BoxCollider>();
        chest.AddComponent<Rigidbody>();
        chest.AddComponent<AudioSource>();
        chest.AddComponent<Animation>();
        ParticleEmitter beams = Add<ParticleEmitter>("LightBeams");
        chest.AddComponent<SundukAnimation>().lightBeams = beams;
        chest.active = true;

        // By 3.1 s the chest has spawned its Flecha arrow and sent help 0 to the help manager.
        Host.Run(3.1f);
        Assert.NotNull(GameObject.Find("Flecha(Clone)"));
        Assert.Equal("Help 0;", help.got);
        // The first three hits only play the hit animation and leave the arrow in place.
        for (int i = 0; i < 3; i++) chest.SendMessage("Hit", Vector3.zero);
        Host.Frame();
        Assert.True(chest.animation["hit"].enabled);
        Assert.NotNull(GameObject.Find("Flecha(Clone)"));

        // The fourth hit lifts the chest above y = 0.6 and removes the arrow within 0.2 s. A
        // second later the open animation plays and the beams emit, and 3.5 s after that every
        // drop exists and the beams have stopped.
        chest.SendMessage("Hit", Vector3.zero);
        Host.Run(0.2f);
        Assert.True(chest.transform.position.y > 0.6f);
        Assert.Null(GameObject.Find("Flecha(Clone)"));
        Host.Run(1);
        Assert.True(chest.animation["open"].enabled);
        Assert.True(beams.emit);
        Host.Run(3.5f);
        foreach (string name in drops) Assert.NotNull(GameObject.Find(name + "(Clone)"));
        Assert.False(beams.emit);
    }

    [Fact]
    public void TrapHammersRiseAndSmashDownInTurns()
    {
        ChaguchManager trap = new GameObject("Chaguch").AddComponent<ChaguchManager>();
        // The hammers are the children marti1 and marti2, and a raised hammer reaches y = 2.
        trap.up = 2;
        Transform first = new GameObject("marti1").transform, second = new GameObject("marti2").transform;
        first.parent = trap.transform;
        second.parent = trap.transform;
        second.position = new Vector3(3, 0, 0);

        // At 1.5 s the first hammer is at y = 2 with a kinematic Rigidbody the test never added,
        // and a MartiCollider clone exists. The second hammer is still at 0.
        Host.Run(1.5f);
        Assert.Equal(2f, first.position.y);
        Assert.Equal(0f, second.position.y);
        Assert.True(first.rigidbody.isKinematic);
        Assert.NotNull(GameObject.Find("MartiCollider(Clone)"));
        // A second later the roles swap: the first has fallen below 1 and the second is up at 2.
        // After 0.4 s more the first lands at y = 0.
        Host.Run(1);
        Assert.True(first.position.y < 1);
        Assert.Equal(2f, second.position.y);
        Host.Run(0.4f);
        Assert.Equal(0f, first.position.y, 1);
    }

    [Fact]
    public void PushersKeepReplayingTheirClipsWithASoundEveryClipLengthAndAHalf()
    {
        AudioSource sound = Add<AudioSource>("Pushers");
        // The push sound is a 0.4 s clip on the manager's object. The pushers are found by the
        // Psher tag and play Take 001.
        sound.clip = new AudioClip("push", 0.4f);
        sound.gameObject.AddComponent<PushManager>();
        AnimationState[] clips = new AnimationState[2];
        for (int i = 0; i < 2; i++)
        {
            Animation pusher = Add<Animation>("Psher" + i);
            pusher.tag = "Psher";
            clips[i] = pusher["Take 001"];
        }

        // The sound starts on the first frame and has stopped by 1.28 s. Both clips then read time
        // 0.28, so they restarted together, and 0.3 s later the sound plays again.
        Host.Frame();
        Assert.True(sound.isPlaying);
        Host.Run(1.28f);
        Assert.False(sound.isPlaying);
        foreach (AnimationState clip in clips) Assert.Equal(0.28f, clip.time, 3);
        Host.Run(0.3f);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void FireballsComeInLanesWhileSetUpAndHitThePlayerThroughItsTrigger()
    {
        // The Fireball template has the FireBall tag, a SphereCollider and a Rigidbody without
        // gravity.
        GameObject ball = new GameObject("Fireball");
        Resources.Add("Fireball", ball);
        ball.tag = "FireBall";
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>().useGravity = false;
        FireBallManager fire = Add<FireBallManager>("FireBalls");
        // The palma manager spawns Palmaball clones without Setup, while the other spawns nothing
        // until it receives Setup true.
        Add<FireBallManager>("FireBallsPalma").palma = true;
        Calls player = Add<Calls>("Player");
        player.transform.position = new Vector3(0, 0, 2.5f);
        // Hits reach the player through a trigger child with ExternalPlayerCollision at its
        // origin, on the lane z = 2.5.
        BoxCollider body = Add<BoxCollider>("ExtraCollider");
        body.isTrigger = true;
        body.transform.parent = player.transform;
        body.transform.localPosition = Vector3.zero;
        body.gameObject.AddComponent<ExternalPlayerCollision>();

        Host.Run(2);
        Assert.NotNull(GameObject.Find("Palmaball(Clone)"));
        Assert.Null(GameObject.Find("Fireball(Clone)"));
        fire.SendMessage("Setup", true);
        string hits = string.Empty;
        // Each second one ball is checked, and its z must be one of the lanes 0, 2.5 or 5. A ball
        // on the player's lane adds "300;", so the built string must equal player.got in both
        // order and count.
        for (int i = 0; i < 6; i++)
        {
            float z = GameObject.Find("Fireball(Clone)").transform.position.z;
            Assert.Contains(z, new[] { 0f, 2.5f, 5f });
            if (z == 2.5f) hits += "300;";
            Host.Run(1);
        }
        // At least one of the six balls must have used the player's lane.
        Assert.Contains("300;", hits);
        Assert.Equal(hits, player.got);
        // Setup false stops spawning, and within 1.5 s no fireball is left.
        fire.SendMessage("Setup", false);
        Host.Run(1.5f);
        Assert.Null(GameObject.Find("Fireball(Clone)"));
    }

    [Fact]
    public void FireColliderGrowsIntoThePlayerAndAnExplosionPushesAMonster()
    {
        BoxCollider fire = Add<BoxCollider>("Fire");
        fire.isTrigger = true;
        // The fire trigger is offset 1 back along z. The player at z = 1.5 is not hit at 0.6 s,
        // but by 1.1 s the box is about 3 deep and the player has received 50 once.
        fire.center = new Vector3(0, 0, -1);
        fire.gameObject.AddComponent<FireCollider>();
        CharacterController player = Add<CharacterController>("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0, 1.5f);
        Calls hit = player.gameObject.AddComponent<Calls>();
        Host.Run(0.6f);
        Assert.Equal(string.Empty, hit.got);
        Host.Run(0.5f);
        Assert.Equal("50;", hit.got);
        Assert.Equal(3f, fire.size.z, 1);

        Calls monster = Add<CharacterController>("Monster").gameObject.AddComponent<Calls>();
        monster.transform.position = new Vector3(10, 0, 0);
        SphereCollider blast = Add<SphereCollider>("Explotion");
        blast.isTrigger = true;
        // The explosion trigger overlaps the monster. Within one frame the monster records the
        // explosion's position, (10, 0, 0.5), formatted as Vector3 text with one decimal.
        blast.transform.position = new Vector3(10, 0, 0.5f);
        blast.gameObject.AddComponent<Explotion>();
        Host.Frame();
        Assert.Equal("(10.0, 0.0, 0.5);", monster.got);
    }

    static Vector2 Offset(Material material)
    {
        // Reads the Material's private offsets dictionary through reflection and returns its
        // _MainTex entry. If no entry was set, the lookup throws.
        FieldInfo offsets = typeof(Material).GetField("offsets", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((Dictionary<string, Vector2>)offsets.GetValue(material))["_MainTex"];
    }

    [Fact]
    public void TextureScrollsDownAndItsSoundFollowsTheSwitch()
    {
        // With isSound 1 the volume is 0 while the texture still scrolls: iSpeed 0.5 over 1 s
        // gives offset y = −0.5. Setting isSound to 0 raises the volume to 1 on the next frame.
        GlobalVars.isSound = 1;
        Renderer lava = Add<Renderer>("Lava");
        AudioSource sound = lava.gameObject.AddComponent<AudioSource>();
        lava.gameObject.AddComponent<TextureAnim>().iSpeed = 0.5f;
        Host.Run(1);
        Assert.Equal(-0.5f, Offset(lava.material).y, 3);
        Assert.Equal(0f, sound.volume);
        GlobalVars.isSound = 0;
        Host.Frame();
        Assert.Equal(1f, sound.volume);
    }

    [Fact]
    public void ShadowStaysUnderThePlayerAtTheLastGroundAndFadesWithHeight()
    {
        // The shadow takes the player's x and z and the last ground height for y: (3, 1, 4) with
        // ground 0 gives (3, 0, 4) at alpha 0.25.
        Transform player = PlayerMovementMotor._transform = new GameObject("Player").transform;
        player.position = new Vector3(3, 1, 4);
        PlayerMovementMotor.lastGroundedYPos = 0;
        Renderer shadow = Add<Renderer>("Shadow");
        shadow.gameObject.AddComponent<ShadowManager>();
        Host.Frame();
        Assert.Equal(new Vector3(3, 0, 4), shadow.transform.position);
        Assert.Equal(0.25f, shadow.material.color.a);

        // The ground is now 2, above the player at 0.2, so the shadow moves up to y = 2 with alpha
        // 0.
        player.position = new Vector3(5, 0.2f, 4);
        PlayerMovementMotor.lastGroundedYPos = 2;
        Host.Frame();
        Assert.Equal(new Vector3(5, 2, 4), shadow.transform.position);
        Assert.Equal(0f, shadow.material.color.a);
    }

    [Fact]
    public void BallAndHammerSoundsFadeWithDistanceToThePlayerWhileSoundIsOnAndAMartiHitPlays()
    {
        // While sound is off, the ball's volume is 0 and its clip does not play.
        GlobalVars.isSound = 1;
        Transform player = PlayerMovementMotor._transform = new GameObject("Player").transform;
        AudioSource ball = Add<AudioSource>("Ball");
        ball.clip = new AudioClip("ball", 5);
        ball.transform.position = new Vector3(2, 0, 0);
        ball.gameObject.AddComponent<BallSoundManager>();
        MartiSoundManager marti = Add<MartiSoundManager>("Marti");
        marti.transform.position = new Vector3(-10, 0, 0);
        Host.Frame();
        Assert.Equal(0f, ball.volume);
        Assert.False(ball.isPlaying);

        // With sound on, a distance of 2 gives volume 1/1.5, for the ball now and for the Marti
        // later. At 0.4 the ball is at full volume, while the Marti at 11.6 and later the ball at
        // 10 are silent.
        GlobalVars.isSound = 0;
        Host.Frame();
        Assert.Equal(1 / 1.5f, ball.volume, 4);
        Assert.True(ball.isPlaying);
        player.position = new Vector3(1.6f, 0, 0);
        Host.Frame();
        Assert.Equal(1f, ball.volume);
        Assert.Equal(0f, marti.audio.volume);
        player.position = new Vector3(-8, 0, 0);
        Host.Frame();
        Assert.Equal(0f, ball.volume);
        Assert.Equal(1 / 1.5f, marti.audio.volume, 4);

        // A kinematic body tagged Marti entering the Marti trigger starts its sound on the next
        // frame.
        marti.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Rigidbody hammer = Add<Rigidbody>("hammer");
        hammer.tag = "Marti";
        hammer.isKinematic = true;
        hammer.gameObject.AddComponent<BoxCollider>();
        Assert.False(marti.audio.isPlaying);
        hammer.transform.position = marti.transform.position;
        Host.Frame();
        Assert.True(marti.audio.isPlaying);
    }
}
