/*
 * Runs the globe scene from end to end. It builds a RotateEarth by using reflection to fill its
 * public fields with new objects, chosen by field type. It then clicks the level1 object and,
 * after that, the play button that appears. Finally it checks that level1 is recorded as the level
 * to load and that the Loading scene is shown.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class GlobeTests : Scene
{
    /// <summary>
    /// Presses mouse button 0 on one frame and releases it on the next, at the screen point under
    /// the given world position.
    /// </summary>
    static void Click(Vector3 world)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.SetMouseButton(0, true);
        Host.Frame();
        Input.SetMouseButton(0, false);
        Host.Frame();
    }

    [Fact]
    public void ClickingALevelSelectsItAndPlayLoadsItThroughLoading()
    {
        // GlobalVars and PlayerPrefs values carry over between tests, so every one the globe reads
        // is set before it starts.
        PlayerPrefs.SetInt("LastLevelPalma", 2);
        GlobalVars.planetName = "Jungull";
        GlobalVars.playerName = "Bili";
        BannerSysVars.loadedBanner = false;
        MainCamera().transform.position = new Vector3(0, 0, -10);
        GameObject play = new GameObject("PlayBili");
        Resources.Add("PlayBili", play);
        play.tag = "Play";
        play.layer = 20;
        play.AddComponent<BoxCollider>();
        RotateEarth earth = Add<RotateEarth>("Earth");
        earth.gameObject.AddComponent<AudioSource>();
        float x = 0;
        // Each GameObject field is placed 3 units further left (x = −3, −6, …) so each click can
        // land on a single target. Fields of other types get a named object but nothing is
        // assigned.
        foreach (FieldInfo f in typeof(RotateEarth).GetFields())
        {
            GameObject g = new GameObject(f.Name);
            if (f.FieldType == typeof(GameObject))
            {
                g.layer = 20;
                g.AddComponent<BoxCollider>();
                g.transform.position = new Vector3(x -= 3, 0, 0);
                f.SetValue(earth, g);
            }
            else if (f.FieldType == typeof(GUITexture))
            {
                g.transform.localScale = Vector3.zero;
                f.SetValue(earth, g.AddComponent<GUITexture>());
            }
            else if (f.FieldType == typeof(Transform)) f.SetValue(earth, g.transform);
        }
        Host.Run(2);

        Click(earth.level1.transform.position);
        Host.Run(1.5f);
        // The button is found by its clone name, so it must have been instantiated from the
        // PlayBili resource during the 1.5 s run.
        play = GameObject.Find("PlayBili(Clone)");
        Click(play.transform.position);
        Assert.Equal("level1", GlobalVars.loadingLevel);
        Assert.Equal("Loading", Application.loadedLevelName);
    }
}
