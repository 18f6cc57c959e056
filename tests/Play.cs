// Test helper: a fresh start of the host program, and a player's clicks and key presses.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    public static string DataDir;

    /// <summary>Starts the game as a new process would, keeping the data folder when asked.</summary>
    public static void Start(string scene = "main_menu", bool keepData = false)
    {
        if (!keepData || DataDir == null) DataDir = Path.Combine(Path.GetTempPath(), "grtests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataDir);
        Engine.Reset();
        Program.Start(scene);
    }

    public static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
    }

    public static void Click(string name, int frames = 2) { Find<Button>(name).Press(); Engine.Run(frames); }

    public static void Key(KeyCode key, int frames = 2) { Input.PressKey(key); Engine.Run(frames); }

    public static string Text(string name) { return Find<Text>(name)?.text ?? Find<TextMesh>(name)?.text; }
}
