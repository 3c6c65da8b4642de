using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, on a save folder of the test's own.</summary>
public static class Play
{
    public static string Folder { get; private set; }

    public static void Start(string scene = "MenuScene", bool freshSave = true)
    {
        if (freshSave)
        {
            Folder = Path.Combine(Path.GetTempPath(), "rocket-test-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("ROCKET_DATA", Folder);
        }
        EngineHost.Reset();
        Scenes.Register();
        Application.LoadLevel(scene);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Commands.Run(c);
    }

    /// <summary>What the game printed while the commands ran.</summary>
    public static string Printed(params string[] commands) => Printed(() => Run(commands));

    public static string Printed(Action act)
    {
        var before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { act(); }
        finally { Console.SetOut(before); }
        return text.ToString();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
