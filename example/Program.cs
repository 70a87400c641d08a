// The host's part of the game's first scene, as the engine would load it: a main camera and the
// Intro object. It runs frames until Intro has loaded the next level and says which one.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent(typeof(Camera));
        camera.AddComponent(typeof(AudioSource));
        new GameObject("Intro").AddComponent(typeof(Intro));

        for (int frame = 0; frame < 500 && Application.loadedLevelName == string.Empty; frame++)
            Host.Frame();

        Console.WriteLine("Level loaded: " + Application.loadedLevelName + " after " + Time.time.ToString("0.00") + " s");
    }
}
