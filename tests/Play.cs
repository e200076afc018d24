using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game in-process through the example's scenes and commands. Each test starts a fresh
/// run with its own preferences file; the game's and stand-ins' static state is put back as it was.
/// </summary>
public static class Play
{
    static Dictionary<FieldInfo, object> initial;
    public static readonly List<string> Log = new List<string>();
    public static string PrefsFile;

    /// <summary>A new run; with fresh set, from an empty save.</summary>
    public static void Start(bool fresh = true)
    {
        if (fresh || PrefsFile == null)
        {
            PrefsFile = Path.Combine(Path.GetTempPath(), "duck-test-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        }
        RestoreStatics();
        Engine.Reset();
        Log.Clear();
        Engine.Output = line => Log.Add(line);
        Game.Start();
    }

    /// <summary>Runs commands, one a string; several may be joined with ';'.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            foreach (string part in c.Split(';'))
                Game.Execute(part);
    }

    public static string Screen() { return Game.Screen(); }
    public static bool Logged(string part) { return Log.Any(l => l.Contains(part)); }
    public static int Int(string key) { return PlayerPrefs.GetInt(key); }
    public static GameObject Find(string path) { return Game.FindActive(path); }

    /// <summary>Past the splash and the first-time reward: 3500 coins, on the main menu.</summary>
    public static void ToMenu(int coins = 3500)
    {
        Start();
        Do("wait 6.5", "click ClaimsButton", "wait 0.2");
        PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins);
    }

    /// <summary>Key L from the menu with SceneName set, until the scene is playing.</summary>
    public static void ToScene(string scene)
    {
        PlayerPrefs.SetString("SceneName", scene);
        Do("key L");
        WaitForScene(scene);
    }

    /// <summary>Runs the frames until the scene is loaded and playing (fails after 30 s).</summary>
    public static void WaitForScene(string scene)
    {
        for (int i = 0; i < 60 && !(Engine.ActiveScene == scene && ScreenManager.Started); i++) Do("wait 0.5");
        Assert.True(Engine.ActiveScene == scene && ScreenManager.Started, "not playing " + scene + " but " + Engine.ActiveScene);
    }

    static void RestoreStatics()
    {
        var types = new[] { typeof(Player).Assembly, typeof(Prime31.GoogleIAB).Assembly }
            .SelectMany(a => a.GetTypes())
            .Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") || t.Namespace == "UnityEngine.Advertisements");
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) initial[f] = f.GetValue(null);
        }
        foreach (var kv in initial)
        {
            object v = kv.Value;
            // A collection made by a static initialiser starts empty again.
            if (v is ICollection && !(v is Array) && v.GetType().GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(v.GetType());
            kv.Key.SetValue(null, v);
        }
    }
}
