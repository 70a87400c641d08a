// Test helpers: each test starts from an empty engine, builds the objects its scene would hold,
// and reads what the scripts wrote to the log.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Host.Reset();
        Console.SetOut(log);
    }

    public void Dispose() { Console.SetOut(console); }

    /// <summary>What Debug.Log and the engine stand-in wrote so far.</summary>
    protected string Log { get { return log.ToString(); } }

    protected static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>A main camera, as each scene of the game holds one.</summary>
    protected static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    /// <summary>A menu button: a GUITexture a tenth of the screen wide and high, centred at (x, y) of the screen.</summary>
    protected static GUITexture Button(string name, float x, float y)
    {
        GUITexture button = Add<GUITexture>(name);
        button.transform.position = new Vector3(x, y, 0);
        button.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        return button;
    }

    /// <summary>A click on the button's middle: the mouse button down for a frame, then up for one.</summary>
    protected static void Click(GUITexture button)
    {
        Vector3 at = button.transform.position;
        Input.mousePosition = new Vector3(at.x * Screen.width, at.y * Screen.height, 0);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    /// <summary>Records the messages a level object gets.</summary>
    public class Calls : MonoBehaviour
    {
        public string got = string.Empty;
        void ActionManager(string action) { got += action + ";"; }
        void AddForze(float damage) { got += damage + ";"; }
        void Reborn() { got += "Reborn;"; }
        void FinishBonus() { got += "FinishBonus;"; }
        void ShowHide(bool show) { got += "ShowHide " + show + ";"; }
        void WideScreen(string action) { got += "Wide " + action + ";"; }
        void UnWideScreen() { got += "Unwide;"; }
        void Open() { got += "Open;"; }
        void Close() { got += "Close;"; }
        void Flash(Color color) { got += "Flash;"; }
        void ShowText(Vector2 help) { got += "Help " + help.x + ";"; }
        void GetHitted(int amount) { got += amount + ";"; }
        void AddForze(Vector3 from) { got += from + ";"; }
        void SetLookFactor() { got += "SetLookFactor;"; }
    }

    protected static Calls actions;

    /// <summary>A level around the player: camera, floor, HUD, ActionManager, the hammer prefab.</summary>
    protected static GameObject Player(Vector3 position, Vector3 initPos)
    {
        GlobalVars.playerName = "Bili";
        GlobalVars.hammerName = GlobalVars.shieldName = 0;
        GlobalVars.health = 100;
        GlobalVars.finish = GlobalVars.inAction = PlayerMovementMotor.jumping = false;
        PlayerMovementMotor.currentAnimState = null;
        MainCamera().transform.position = new Vector3(0, 3, -10);
        new GameObject("PlayerInitPos").transform.position = initPos;
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(50, 1, 50);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        actions = Add<Calls>("ActionManager");
        foreach (string name in new[] { "hit", "jump", "use", "super", "qarIcon", "banaliIcon", "Pausa" }) Add<GUITexture>(name);
        Add<GUIText>("goldText");
        GameObject hammer = new GameObject("Hammer");
        Resources.Add("Weapons/Bili/Hammer0", hammer);
        hammer.AddComponent<BoxCollider>().isTrigger = true;
        HitMonster hit = hammer.AddComponent<HitMonster>();
        hit.damage = 35;
        hit._material = new Material();

        GameObject player = new GameObject("Player");
        player.active = false;
        player.transform.position = position;
        player.AddComponent<CharacterController>();
        player.AddComponent<Animation>();
        Transform hand = new GameObject("hand").transform;
        hand.parent = player.transform;
        hand.localPosition = new Vector3(0, 0, 1.5f);
        PlayerMovementMotor motor = player.AddComponent<PlayerMovementMotor>();
        motor._hammer = motor._shield = hand;
        motor.playerMaterial = new Material();
        player.active = true;
        return player;
    }
}
