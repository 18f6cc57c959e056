// The start: registers the prefabs, loads the first scene, runs the frame loop and feeds input read
// from standard input, one command a line (see README). It prints what a player would see change.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Holds the map from the previous report. Report prints only the differences from it and then
    /// replaces it.
    /// </summary>
    static Dictionary<string, string> seen = new Dictionary<string, string>();

    public static int Main(string[] args)
    {
        string scene = "main_menu";
        bool fast = args.Contains("--fast");
        int at = Array.IndexOf(args, "--scene");
        // A "--scene" flag with no value after it leaves the default main_menu.
        if (at >= 0 && at + 1 < args.Length) scene = args[at + 1];

        Start(scene);
        var lines = new BlockingCollection<string>();
        // Input is read on its own thread so the frame loop never blocks on the console.
        // CompleteAdding marks the end of input. IsBackground keeps a waiting read from holding
        // the process open.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        // Counts the frames still to run for a pending wait command. No new command is taken while
        // it is above 0.
        int waiting = 0;
        while (!Engine.QuitRequested)
        {
            if (waiting == 0)
            {
                // IsCompleted turns true only once input has ended and the queue is empty, so
                // every queued line is handled before the loop stops.
                if (lines.IsCompleted) break;
                if (lines.TryTake(out string line))
                {
                    waiting = Command(line.Trim());
                    // A command that sets no wait gets one frame and then a report, so its effect
                    // is printed straight away.
                    if (waiting == 0) { Engine.Step(); Report(); }
                    continue;
                }
                // In fast mode with nothing to do, the loop idles without running frames.
                // Otherwise it falls through and keeps stepping in real time.
                if (fast) { Thread.Sleep(5); continue; }
            }
            Engine.Step();
            // The report comes once, when the wait runs out. For "wait 3" the counter goes 3 → 2 →
            // 1 → 0 over three frames, and the report follows the third.
            if (waiting > 0 && --waiting == 0) Report();
            // Sleeps one fixed step, converted to milliseconds. A step of 0.02 s, for example,
            // means 20 ms.
            if (!fast) Thread.Sleep((int)(Engine.FixedStep * 1000));
        }
        Console.WriteLine("== quit");
        return 0;
    }

    /// <summary>Registers the prefabs and loads the first scene, as the player does on start.</summary>
    public static void Start(string scene)
    {
        Prefabs.RegisterAll();
        Engine.SceneBuilder = Scenes.Load;
        Engine.SceneLoaded = name => Console.WriteLine("== scene: " + name);
        Engine.LoadLevelNow(scene);
        // One frame and a report fill seen with the first scene, so later reports print only
        // changes.
        Engine.Step();
        Report();
    }

    /// <summary>Applies one command; returns the frames to run before the next one.</summary>
    static int Command(string line)
    {
        // A limit of three parts keeps everything after the name, spaces included. For example,
        // "type MPUsername Ann Lee" splits into "type", "MPUsername" and "Ann Lee".
        string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return 0;
        string arg = w.Length > 1 ? w[1] : "", rest = w.Length > 2 ? w[2] : "";
        switch (w[0])
        {
            case "hold": Input.SetButton(arg, true); break;
            case "release": Input.SetButton(arg, false); break;
            case "tap": Input.Tap(arg); break;
            // The key name is matched ignoring case. Enum.Parse throws on a name that is not a
            // KeyCode.
            case "press": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
            case "click": Use<Button>(arg, b => b.Press()); break;
            case "type": Use<Text>(arg, t => t.text = rest); break;
            // Invariant culture makes "0.5" parse the same whatever the machine's locale.
            case "slider": Use<Slider>(arg, s => s.value = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            // Any word other than "on" turns the toggle off.
            case "toggle": Use<Toggle>(arg, t => t.isOn = rest == "on"); break;
            // The wait is at least one frame, so "wait 0" behaves as "wait 1". int.Parse throws on
            // a non-number.
            case "wait": return Math.Max(1, int.Parse(arg));
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("?? commands: hold|release|tap NAME, press KEY, click NAME, type NAME TEXT, slider NAME V, toggle NAME on|off, wait N, show, quit"); break;
        }
        return 0;
    }

    static void Use<T>(string name, Action<T> act) where T : Component
    {
        // The first object whose name matches exactly is used. With duplicate names, whichever the
        // search returns first wins.
        T c = Object.FindObjectsOfType<T>().FirstOrDefault(x => x.gameObject.name == name);
        if (c == null) Console.WriteLine("?? no active " + typeof(T).Name + " named " + name);
        else act(c);
    }

    /// <summary>
    /// Builds a slash path from the root down. For example, a label under MainCanvas/SP_Panel gives
    /// "MainCanvas/SP_Panel/MissionName".
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }

    /// <summary>What is on show: active objects near the top of each tree, texts and animator states.</summary>
    static Dictionary<string, string> Visible()
    {
        var v = new Dictionary<string, string>();
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
        {
            string p = Path(g.transform);
            int depth = p.Count(ch => ch == '/');
            // Depth is the number of slashes in the path. Roots are always listed. Children one
            // level down are listed unless their name contains "(Clone)". For example,
            // "MainCanvas/SP_Panel" (depth 1) is listed, but "MainCanvas/SP_Panel/LaunchButton"
            // (depth 2) is not.
            if (depth == 0 || depth == 1 && !g.name.Contains("(Clone)")) v["shown " + p] = "";
            // Disabled or empty Text components are skipped. If an object has several texts, the
            // last one written under its key is kept.
            foreach (Text t in g.GetComponents<Text>()) if (t.enabled && t.text != "") v["text " + p] = t.text;
            foreach (TextMesh t in g.GetComponents<TextMesh>()) if (t.text != "") v["text " + p] = t.text;
            foreach (Animator a in g.GetComponents<Animator>()) v["state " + p] = a.state;
        }
        return v;
    }

    static void Report()
    {
        Dictionary<string, string> now = Visible();
        // Only "shown" entries produce a "closed" line when they disappear. Texts and states that
        // vanish drop out silently.
        foreach (var kv in seen) if (!now.ContainsKey(kv.Key) && kv.Key.StartsWith("shown ")) Console.WriteLine("- closed " + kv.Key.Substring(6));
        // Prints entries that are new or whose value changed. Line breaks in values are flattened
        // to " | " so each change stays on one line.
        foreach (var kv in now)
            if (!seen.TryGetValue(kv.Key, out string old) || old != kv.Value)
                Console.WriteLine(kv.Key.StartsWith("shown ") ? "+ opened " + kv.Key.Substring(6) : "  " + kv.Key + ": " + kv.Value.Replace("\n", " | "));
        seen = now;
    }

    static void Show()
    {
        // Lists every object found with its world position to one decimal place and its non-empty
        // texts joined by spaces.
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
        {
            Vector3 p = g.transform.position;
            string text = string.Join(" ", g.GetComponents<Text>().Select(t => t.text).Concat(g.GetComponents<TextMesh>().Select(t => t.text)).Where(s => s != ""));
            Console.WriteLine("  " + Path(g.transform) + " (" + p.x.ToString("F1") + ", " + p.y.ToString("F1") + ")" + (text != "" ? " \"" + text.Replace("\n", " | ") + "\"" : ""));
        }
    }
}
