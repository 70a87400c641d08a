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
}
