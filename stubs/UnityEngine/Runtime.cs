// Stand-in for the Unity engine's runtime services: Time, Input, Application, Screen, PlayerPrefs
// (kept in a file), QualitySettings, Debug, Resources (a registry the host fills), audio, Animator,
// sprites, TextMesh and Camera. Only the members the game scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.FixedStep;
        public static int frameCount;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, W, S, F, G, LeftShift }

    /// <summary>Buttons and keys as the host sets them; "down" and "up" hold for the frame after a change.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>(), tapped = new HashSet<string>();
        public static void SetButton(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode key, bool down) { SetButton("key:" + key, down); }
        /// <summary>Presses a button or key for one frame.</summary>
        public static void Tap(string name) { held.Add(name); tapped.Add(name); }
        public static void PressKey(KeyCode key) { Tap("key:" + key); }
        /// <summary>
        /// Any button name is accepted and reads as up until the host sets it, while Unity throws
        /// an ArgumentException for a button name that is not set up in the input settings.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return held.Contains(name) && !prev.Contains(name); }
        public static bool GetButtonUp(string name) { return !held.Contains(name) && prev.Contains(name); }
        public static bool GetKey(KeyCode k) { return GetButton("key:" + k); }
        public static bool GetKeyDown(KeyCode k) { return GetButtonDown("key:" + k); }
        public static bool GetKeyUp(KeyCode k) { return GetButtonUp("key:" + k); }
        public static bool anyKeyDown { get { return held.Any(h => !prev.Contains(h)); } }
        public static bool anyKey { get { return held.Count > 0; } }
        internal static void EndFrame()
        {
            prev.Clear(); prev.UnionWith(held);
            foreach (string t in tapped) if (prev.Contains(t)) held.Remove(t);
            tapped.RemoveWhere(t => !held.Contains(t));
        }
        internal static void Reset() { held.Clear(); prev.Clear(); tapped.Clear(); }
    }

    public static class Screen { public static bool showCursor = true; public static int width = 1280, height = 720; }
    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Application
    {
        public static string loadedLevelName = "";
        /// <summary>
        /// Always 0 here, while Unity returns the build index of the loaded level.
        /// </summary>
        public static int loadedLevel { get { return 0; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder in the user's data directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GravityRockets");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.SendToAll("OnApplicationQuit"); Engine.QuitRequested = true; }
    }

    /// <summary>Kept as "key\ttype\tvalue" lines in PlayerPrefs.txt under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> V
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string val = Uri.UnescapeDataString(p[2]);
                        var ci = System.Globalization.CultureInfo.InvariantCulture;
                        values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(val, ci) : p[1] == "f" ? (object)float.Parse(val, ci) : val;
                    }
                return values;
            }
        }
        static void Write()
        {
            File.WriteAllLines(FilePath, V.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
        internal static void Reload() { values = null; }
        public static bool HasKey(string key) { return V.ContainsKey(key); }
        public static int GetInt(string key, int def = 0) { return V.TryGetValue(key, out object o) && o is int i ? i : def; }
        public static float GetFloat(string key, float def = 0) { return V.TryGetValue(key, out object o) && o is float f ? f : def; }
        public static string GetString(string key, string def = "") { return V.TryGetValue(key, out object o) && o is string s ? s : def; }
        public static void SetInt(string key, int v) { V[key] = v; Write(); }
        public static void SetFloat(string key, float v) { V[key] = v; Write(); }
        public static void SetString(string key, string v) { V[key] = v; Write(); }
        public static void DeleteAll() { V.Clear(); Write(); }
        public static void DeleteKey(string key) { V.Remove(key); Write(); }
        public static void Save() { Write(); }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; standard error unless the host sets it.</summary>
        public static Action<string> Sink = s => Console.Error.WriteLine(s);
        public static readonly List<string> Errors = new List<string>();
        public static void Log(object m) { Sink("[log] " + m); }
        public static void LogWarning(object m) { Sink("[warning] " + m); }
        public static void LogError(object m) { Errors.Add(m + ""); Sink("[error] " + m); }
        public static void LogException(Exception e) { Errors.Add(e.ToString()); Sink("[exception] " + e); }
    }

    /// <summary>Prefabs, sprites and clips by path, registered by the host as factories and made once.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static void Register(string path, Func<Object> factory) { factories[path] = factory; cache.Remove(path); }
        public static bool IsRegistered(string path) { return factories.ContainsKey(path); }
        internal static void ClearCache() { cache.Clear(); }
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o) && o != null) return o;
            if (!factories.TryGetValue(path, out var f)) return null;
            Engine.prefabBuild++;
            try { o = f(); } finally { Engine.prefabBuild--; }
            if (o is GameObject g) g.resourcePath = path;
            if (o != null && o.name == "") o.name = path.Substring(path.LastIndexOf('/') + 1);
            return cache[path] = o;
        }
        public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake;
        public bool isPlaying { get; private set; }
        /// <summary>The last clip started with PlayOneShot.</summary>
        public AudioClip lastOneShot;
        public int oneShotCount;
        void Awake() { if (playOnAwake && clip != null) Play(); }
        /// <summary>
        /// isPlaying stays true until Stop or Pause is called, while Unity clears it once a clip
        /// that does not loop reaches its end. No sound is produced.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; oneShotCount++; }
        /// <summary>
        /// The volume scale is ignored here, while Unity plays the one-shot at that fraction of the
        /// source volume.
        /// </summary>
        public void PlayOneShot(AudioClip c, float scale) { PlayOneShot(c); }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>A controller whose triggers move straight to the state of the same name, unless the host maps them.</summary>
    public class Animator : Behaviour
    {
        public string state = "Init";
        public Dictionary<string, string> triggerTargets = new Dictionary<string, string>();
        public Action<Animator, string> StateChanged;
        public void SetTrigger(string name)
        {
            string to = triggerTargets.TryGetValue(name, out string t) ? t : name;
            if (to == state) return;
            state = to;
            StateChanged?.Invoke(this, to);
        }
        /// <summary>
        /// The layer argument is ignored and the single state is returned, while Unity reads the
        /// state of the given layer and throws or reports an error for an invalid layer index.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
        internal override void AfterClone(Func<object, object> remap) { triggerTargets = new Dictionary<string, string>(triggerTargets); }
    }

    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

    public class Camera : Behaviour
    {
        public static Camera main { get { GameObject g = GameObject.FindWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; } }
    }
}
