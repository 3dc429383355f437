// Runs the game through host/ as a person would: a fresh save folder, typed commands, the screen.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A new game in a fresh save folder; with values, they are saved and the game
    /// launched again on that save.</summary>
    public static void NewGame(params (string key, int value)[] saved)
    {
        Environment.SetEnvironmentVariable("PANDA_DATA", Path.Combine(Path.GetTempPath(), "panda-tests", Guid.NewGuid().ToString()));
        Host.Launch();
        if (saved.Length == 0) return;
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Host.Launch();
    }

    /// <summary>Runs a command and returns what it printed.</summary>
    public static string Run(string command)
    {
        var output = new StringWriter();
        Engine.Output = output;
        try { Host.Run(command); }
        finally { Engine.Output = Console.Out; }
        return output.ToString();
    }

    public static string Screen() => string.Join("\n", Host.Show());

    /// <summary>The text shown at a path, or null when nothing is shown there.</summary>
    public static string Shown(string path) =>
        Host.Show().Where(l => l.StartsWith(path + ": ")).Select(l => l.Substring(path.Length + 2)).FirstOrDefault();

    public static int Pref(string key) => PlayerPrefs.GetInt(key);
}
