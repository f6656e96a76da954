using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's classes hold singletons and the engine stand-in is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene as the program does, and feeds it host events.</summary>
static class Game
{
    /// <summary>A first start: nothing saved, the cohort set; seed saves what a test wants saved before.</summary>
    public static void Start(string cohort = "", Action seed = null)
    {
        PlayerPrefs.DeleteAll();
        seed?.Invoke();
        Restart(cohort);
    }

    /// <summary>A later start: what was saved stays.</summary>
    public static void Restart(string cohort = "")
    {
        Environment.SetEnvironmentVariable("DALMEVAN_COHORT", cohort);
        Host.Reset();
        PlayerPrefs.Reload();
        Program.Start();
    }

    public static void Run(params string[] events)
    {
        foreach (var e in events)
        {
            Program.Run(e);
        }
    }

    /// <summary>What the events print (the SDK, the device and service stand-ins).</summary>
    public static string Output(params string[] events)
    {
        var before = Console.Out;
        var printed = new System.IO.StringWriter();
        Console.SetOut(printed);
        try
        {
            Run(events);
        }
        finally
        {
            Console.SetOut(before);
        }
        return printed.ToString();
    }

    public static T Get<T>() where T : Component => Host.Find<T>();

    public static GameObject Ui(string name) => Host.Objects.First(g => g.name == name);

    public static string Text(string name) => Ui(name).GetComponent<UnityEngine.UI.Text>().text;

    public static bool Shown(string name) => Ui(name).activeInHierarchy;
}
