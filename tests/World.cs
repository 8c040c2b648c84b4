using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts each test in a new world, as a fresh start of the game: empty saved data in a new folder,
/// the game's static state as it was when the game loaded, and the scene the example builds.
/// </summary>
static class World
{
    static List<Action> restore;

    /// <summary>A new world with no scene yet; returns the saved-data folder.</summary>
    public static string Reset(string dataFolder = null)
    {
        EngineHost.ResetWorld();
        if (restore == null)
            Snapshot();
        else
            restore.ForEach(a => a());
        if (dataFolder == null)
        {
            dataFolder = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
        }
        EngineHost.DataPath = dataFolder;
        return dataFolder;
    }

    /// <summary>A new world with the main scene built and its main menu slid in.</summary>
    public static string StartMain(Action<string> seed = null)
    {
        string folder = Reset();
        seed?.Invoke(folder);
        GameScene.BuildMain();
        EngineHost.RunSeconds(7f);
        return folder;
    }

    /// <summary>Runs the example's command lines and returns what they print.</summary>
    public static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

    public static T Find<T>() where T : Component =>
        GameScene.Root.GetComponentsInChildren<T>(true).First();

    public static bool Showing<T>() where T : IMenu => Find<T>().IsPanelShowing();

    public static string[] Exceptions() => EngineHost.Log.Where(l => l.StartsWith("Exception")).ToArray();

    /// <summary>
    /// Keeps the static fields of the game's assembly (and the fields of the objects held in its
    /// static arrays, such as the in-app products) as they are before any test runs.
    /// </summary>
    static void Snapshot()
    {
        restore = new List<Action>();
        foreach (Type type in typeof(GameData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsLiteral)
                    continue;
                object value = field.GetValue(null);
                if (!field.IsInitOnly)
                    restore.Add(() => field.SetValue(null, value));
                if (value is Array array && !(value is UnityEngine.Object[]))
                    foreach (object element in array)
                        if (element != null && !element.GetType().IsValueType && !(element is string))
                            foreach (FieldInfo f in element.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                            {
                                object v = f.GetValue(element);
                                restore.Add(() => f.SetValue(element, v));
                            }
            }
    }
}
