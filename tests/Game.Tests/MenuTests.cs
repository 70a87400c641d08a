/*
 * Each test builds one menu screen from bare objects through the Scene helpers, then drives it
 * with simulated time (Host.Run, Host.Frame) and with clicks on GUITexture buttons (Click). It
 * then checks what the screen left in PlayerPrefs, GlobalVars, Application.loadedLevelName and the
 * console log. GlobalVars fields are static, so each test sets the ones it depends on before
 * adding components. The Shop and PlanetMenu helpers at the end assemble the two menus that need
 * the most wiring.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void IntroPlaysTheMovieReadsTheSwitchesAndLoadsCharacterSelect()
    {
        // The stored preferences are music 1 and sound 0, while GlobalVars.isSound is first forced
        // to 1. So the later assertion of 0 can only pass if Intro copied the stored value into
        // GlobalVars.
        PlayerPrefs.SetInt("isMusic", 1);
        PlayerPrefs.SetInt("isSound", 0);
        GlobalVars.isSound = 1;
        MainCamera();
        Add<Intro>("Intro");

        // At 0.5 s the movie has started and the switches are read, but no level is loaded yet; by
        // 1.1 s in total SiliBili is loaded and the Intro object has gone.
        Host.Run(0.5f);
        Assert.Contains("Intro.mp4", Log);
        Assert.Equal(1, GlobalVars.isMusic);
        Assert.Equal(0, GlobalVars.isSound);
        Assert.Equal(string.Empty, Application.loadedLevelName);

        Host.Run(0.6f);
        Assert.Equal("SiliBili", Application.loadedLevelName);
        Assert.Null(GameObject.Find("Intro"));
    }

    [Fact]
    public void CharacterSelectTakesBiliToThePlanetsButNextWaitsForAHero()
    {
        // sili and bili are GameObjects; Click works on their guiTexture, so each needs the
        // GUITexture that Button creates.
        SiliBili menu = MainCamera().AddComponent<SiliBili>();
        menu.sili = Button("sili", 0.3f, 0.5f).gameObject;
        menu.bili = Button("bili", 0.7f, 0.5f).gameObject;
        menu.next = Button("next", 0.8f, 0.1f);
        menu.story = Button("story", 0.2f, 0.1f);
        menu.bnext = new Texture();

        // Pressing Next before any hero is picked must neither save a hero nor change the level.
        Click(menu.next);
        Assert.Equal(string.Empty, Application.loadedLevelName);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("silibili"));

        // Picking Bili swaps Next to the bnext texture; the test uses that Texture reference to
        // see that the selection took effect.
        Click(menu.bili.guiTexture);
        Assert.Same(menu.bnext, menu.next.texture);
        Click(menu.next);
        Assert.Equal("Bili", PlayerPrefs.GetString("silibili"));
        Assert.Equal("Bili", GlobalVars.playerName);
        Assert.Equal("Planets", Application.loadedLevelName);
    }

    [Fact]
    public void StoryRaisesALineEachSecondAndCloseShowsTheMenuAgain()
    {
        GlobalVars.playerName = "Sili";
        Calls menu = MainCamera().AddComponent<Calls>();
        GameObject mesh = new GameObject("StoryMesh");
        mesh.AddComponent<TextMesh>();
        // StoryText finds its line prefab as the StoryMesh resource, so the prefab is registered
        // before StoryText is added.
        Resources.Add("StoryMesh", mesh);
        StoryText story = Add<StoryText>("StoryManager");
        story.close = Button("close", 0.9f, 0.9f);
        story.sclose = new Texture();

        // 1.5 s yields exactly two cloned TextMesh children, the earlier line placed higher than
        // the later one.
        Host.Run(1.5f);
        TextMesh[] lines = story.gameObject.GetComponentsInChildren<TextMesh>();
        Assert.Equal(2, lines.Length);
        Assert.Equal("Long ago two young heroes, Sili and Bili,", lines[0].text);
        Assert.Equal("kept watch over the magic stones of their world.", lines[1].text);
        Assert.True(lines[0].transform.position.y > lines[1].transform.position.y);
        Assert.Same(story.sclose, story.close.texture);

        // Close must send ShowHide(true) to the Calls on the main camera and destroy both the
        // manager and every cloned line.
        Click(story.close);
        Assert.Equal("ShowHide True;", menu.got);
        Assert.Null(GameObject.Find("StoryManager"));
        Assert.Null(GameObject.Find("StoryMesh(Clone)"));
    }

    [Fact]
    public void RateDialogOkOpensTheStoreAndCloses()
    {
        // RateIt starts at 3; pressing OK stores -1 and logs the store link through the log.
        PlayerPrefs.SetInt("RateIt", 3);
        MainCamera();
        RateIt dialog = Add<RateIt>("RateIt");
        dialog.ok = Button("ok", 0.3f, 0.3f);
        dialog.cancel = Button("cancel", 0.7f, 0.3f);
        dialog.rate = dialog.gameObject.AddComponent<GUIText>();
        // SetText is sent before the click so that the dialog has filled its text first.
        dialog.SendMessage("SetText", true);

        Click(dialog.ok);
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game", Log);
        Assert.Equal(-1, PlayerPrefs.GetInt("RateIt"));
        Assert.Null(GameObject.Find("RateIt"));
    }

    [Fact]
    public void PlanetSelectKeepsMagmullLockedAndLoadsJungull()
    {
        // planetName starts as Magmull so the test can show that Next ignores a locked pick rather
        // than a missing one.
        GlobalVars.planetName = "Magmull";
        Planets menu = PlanetMenu();

        // Clicking the locked Magmull leaves its icon at alpha 0.2, and Next then loads nothing.
        Click(menu.magmull.guiTexture);
        Click(menu.next);
        Assert.Equal(0.2f, menu.magmull.guiTexture.color.a);
        Assert.Equal(string.Empty, Application.loadedLevelName);

        Click(menu.jungull.guiTexture);
        Click(menu.next);
        Assert.Equal("Jungull", PlayerPrefs.GetString("planet"));
        Assert.Equal("Jungull", GlobalVars.planetName);
        Assert.Equal("Jungull", Application.loadedLevelName);
    }

    [Fact]
    public void ShopSellsAnAffordableHammerButNotALockedOne()
    {
        // Money is 1000 and the hammers cost 0, 400 and 1600. Hammer 2 at 1600 is more than 1000,
        // so Buy does nothing; hammer 1 at 400 leaves 1000 − 400 = 600 and becomes owned and
        // equipped.
        ShopManager shop = Shop(1000, 0, 400, 1600);

        Click(Hammer(2));
        Click(shop.buy);
        Assert.Equal(0, PlayerPrefs.GetInt("BiliHammerEquip"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Money"));

        Click(Hammer(1));
        Click(shop.buy);
        Assert.Equal(600, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("BiliHammerOwned"));
        Assert.Equal(1, PlayerPrefs.GetInt("BiliHammerEquip"));
        Assert.Equal(1, GlobalVars.hammerName);
    }

    [Fact]
    public void ShopShowsHammersEquippedOwnedAffordableOrLockedByPrice()
    {
        // Hammer 1 is marked owned in the preferences before the shop starts, so it must show the
        // owned texture even with only 300 in money.
        PlayerPrefs.SetInt("BiliHammerOwned", 1);
        ShopManager shop = Shop(300, 0, 200, 500, 1500);
        HammerIcon[] icons = shop.hammersIcon;
        // One frame lets the shop paint the icons. Each icon has four distinct Texture objects, so
        // Assert.Same shows which of the four states was chosen.
        Host.Frame();
        Assert.Same(icons[0].equipped, Hammer(0).texture);
        Assert.Same(icons[1].owned, Hammer(1).texture);
        // Hammer 2 costs 500, more than the 300 in hand, yet the expected texture is unlocked;
        // hammer 3 at 1500 is expected locked, and selecting hammer 2 dims Buy to alpha 0.2.
        Assert.Same(icons[2].unlocked, Hammer(2).texture);
        Assert.Same(icons[3].locked, Hammer(3).texture);
        Click(Hammer(2));
        Assert.Equal(0.2f, shop.buy.color.a);

        // After the twitter button and two seconds, selecting hammer 2 is expected to raise Buy to
        // alpha 0.5, while hammer 3 keeps its locked texture.
        Click(shop.twitter);
        Host.Run(2);
        Click(Hammer(2));
        Assert.Equal(0.5f, shop.buy.color.a);
        Assert.Same(icons[3].locked, Hammer(3).texture);
    }

    [Fact]
    public void LoadingRunsTheHerosModelThenLoadsTheLevel()
    {
        GlobalVars.playerName = "Bili";
        GlobalVars.loadingLevel = "Level12";
        GameObject model = new GameObject("LBili");
        model.AddComponent<Animation>();
        // Loading is expected to instantiate "Player/L" plus playerName, so the model for "Bili"
        // is registered under Player/LBili.
        Resources.Add("Player/LBili", model);
        Add<Loading>("Loading");

        Host.Run(0.5f);
        GameObject runner = GameObject.Find("LBili(Clone)");
        // The cloned model must loop its run animation at speed 2 and face 180 degrees about y;
        // the level named in loadingLevel is loaded only after 0.5 s.
        Assert.Equal(2, runner.animation["run"].speed);
        Assert.Equal(WrapMode.Loop, runner.animation["run"].wrapMode);
        Assert.Equal(180, runner.transform.eulerAngles.y, 3);
        Assert.Equal(string.Empty, Application.loadedLevelName);

        Host.Run(0.6f);
        Assert.Equal("Level12", Application.loadedLevelName);
    }

    [Fact]
    public void PauseTurnsTheMusicOffAndResumeCloses()
    {
        // Starting from isMusic 0, one click on the music button sets isMusic to 1 and saves it.
        // The camera's audio volume is then 0, the same pairing that MusicSwitchFollowsIsMusic
        // checks.
        GlobalVars.isMusic = 0;
        GameObject camera = MainCamera();
        Pausa pause = Add<Pausa>("Pausa");
        pause.resume = Button("resume", 0.1f, 0.5f);
        pause.restart = Button("restart", 0.3f, 0.5f);
        pause.home = Button("home", 0.5f, 0.5f);
        pause.music = Button("music", 0.7f, 0.5f);
        pause.sound = Button("sound", 0.9f, 0.5f);

        Click(pause.music);
        Assert.Equal(1, GlobalVars.isMusic);
        Assert.Equal(1, PlayerPrefs.GetInt("isMusic"));
        Assert.Equal(0, camera.audio.volume);

        Click(pause.resume);
        Assert.Null(GameObject.Find("Pausa"));
    }

    [Fact]
    public void PromoBannerDownloadOpensItsUrlAndClosesWhileTheMenuWaits()
    {
        // initBanner is cleared so that BannerLoader shows the banner in its first frame.
        BannerSysVars.initBanner = false;
        Planets menu = PlanetMenu();
        GameObject banner = new GameObject("Banner");
        banner.AddComponent<GUITexture>();
        BannerManager manager = banner.AddComponent<BannerManager>();
        manager.close = Button("close", 0.9f, 0.9f);
        manager.download = Button("download", 0.3f, 0.7f);
        manager.free = Button("free", 0.5f, 0.7f);
        manager.info = Button("info", 0.7f, 0.7f);
        // The four buttons are parented under the banner so that instantiating the banner resource
        // clones them along with it.
        foreach (GUITexture button in new[] { manager.close, manager.download, manager.free, manager.info })
            button.transform.parent = banner.transform;
        Resources.Add("Banner", banner);
        Add<BannerLoader>("BannerLoader").banner = banner;
        Host.Frame();

        GameObject shown = GameObject.Find("Banner(Clone)");
        // The clone receives its image and link by message, as a downloader would deliver them.
        shown.SendMessage("SetTexture", new Texture2D());
        shown.SendMessage("SetURL", "http://example.com/promo");
        Host.Run(1.2f);
        // Escape is pressed while the banner is up; the planet menu must not load a level.
        Input.SetKey("escape", true);
        Host.Frame();
        Assert.Equal(string.Empty, Application.loadedLevelName);

        // Download must open the URL given through SetURL, destroy the banner clone and clear
        // loadedBanner.
        Click(GameObject.Find("download").guiTexture);
        Assert.Contains("Application.OpenURL: http://example.com/promo", Log);
        Assert.Null(GameObject.Find("Banner(Clone)"));
        Assert.False(BannerSysVars.loadedBanner);
    }

    [Fact]
    public void MusicSwitchFollowsIsMusic()
    {
        AudioSource music = Add<AudioSource>("FondMusic");
        music.gameObject.AddComponent<FondMusic>();

        // isMusic 1 gives volume 0 and isMusic 0 gives volume 1, each applied within one frame.
        GlobalVars.isMusic = 1;
        Host.Frame();
        Assert.Equal(0, music.volume);
        GlobalVars.isMusic = 0;
        Host.Frame();
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void FpsCounterShowsTheRateAndTurnsItselfOffWithoutAText()
    {
        GUIText text = Add<GUIText>("FPS");
        text.gameObject.AddComponent<FramesPerSecond>();
        FramesPerSecond bare = Add<FramesPerSecond>("Bare");

        // After 0.6 s the counter shows the rate with two decimals. The FramesPerSecond that has
        // no GUIText of its own disables itself.
        Host.Run(0.6f);
        Assert.Equal("50.00", text.text);
        Assert.False(bare.enabled);
    }

    /// <summary>The shop on the main camera, for Bili with hammer 0 equipped, its hammers priced as given.</summary>
    static ShopManager Shop(int money, params int[] prices)
    {
        GlobalVars.playerName = "Bili";
        GlobalVars.hammerName = 0;
        PlayerPrefs.SetInt("Money", money);
        // The shop gets goldText only by its object name, not through a field, so the object must
        // exist before the component's first frame.
        new GameObject("goldText").AddComponent<GUIText>();
        ShopManager shop = MainCamera().AddComponent<ShopManager>();
        shop.buy = Button("buy", 0.5f, 0.1f);
        shop.escudoIcon = Button("escudoIcon", 0.1f, 0.9f);
        shop.hammerIcon = Button("hammerIcon", 0.3f, 0.9f);
        shop.twitter = Button("twitter", 0.5f, 0.9f);
        shop.facebook = Button("facebook", 0.7f, 0.9f);
        shop.back = Button("back", 0.9f, 0.9f);
        shop.likeText = shop.gameObject.AddComponent<GUIText>();
        shop.buyIconBili = new Texture();
        shop.weapon = new GameObject("weapon");
        shop.hammer = new GameObject("hammers");
        shop.shield = new GameObject("shields");
        // The hammers and shields groups both hang under weapon.
        shop.hammer.transform.parent = shop.shield.transform.parent = shop.weapon.transform;
        shop.hammersIcon = new HammerIcon[prices.Length];
        shop.shieldsIcon = new HammerIcon[0];
        // For hammer i, the button is named "hammer" + i and centred at x = 0.2 + 0.2·i, so hammer
        // 2 sits at 0.6. It is parented under hammers, and its icon costs prices[i].
        for (int i = 0; i < prices.Length; i++)
        {
            Button("hammer" + i, 0.2f + 0.2f * i, 0.5f).transform.parent = shop.hammer.transform;
            shop.hammersIcon[i] = new HammerIcon { price = prices[i], locked = new Texture(), unlocked = new Texture(), owned = new Texture(), equipped = new Texture() };
        }
        return shop;
    }

    /// <summary>
    /// This finds the button by name, so it works only after Shop has created hammer buttons up to
    /// i.
    /// </summary>
    static GUITexture Hammer(int i) { return GameObject.Find("hammer" + i).guiTexture; }

    /// <summary>Planet select on the main camera, for Bili, with no planet chosen yet.</summary>
    static Planets PlanetMenu()
    {
        // The hero is saved as Bili before Planets starts.
        PlayerPrefs.SetString("silibili", "Bili");
        Planets menu = MainCamera().AddComponent<Planets>();
        menu.jungull = Button("jungull", 0.3f, 0.5f).gameObject;
        menu.magmull = Button("magmull", 0.7f, 0.5f).gameObject;
        menu.next = Button("next", 0.8f, 0.1f);
        menu.back = Button("back", 0.2f, 0.1f);
        return menu;
    }
}
