// Stand-in for the Unity engine's player loop: keeps the live objects, runs Awake/OnEnable/Start,
// FixedUpdate with the 2D physics step, Update, Invoke timers, LateUpdate, deferred Destroy and
// scene loads. A host program supplies the scene builder, feeds Input and calls Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of one frame; each frame runs one physics step.</summary>
        public const float FixedStep = 0.02f;
        /// <summary>Builds the objects of the named scene; returns false for an unknown name.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Told of each scene that finished loading.</summary>
        public static Action<string> SceneLoaded;
        public static bool QuitRequested;
        internal static int prefabBuild;
        internal static string pendingLevel;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static int sceneBuild;

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static void Register(GameObject g) { if (!g.isPrefab) objects.Add(g); }

        /// <summary>Runs f, logging an exception as the engine does instead of stopping the frame.</summary>
        internal static void Guard(Action f)
        {
            try { f(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Call(Behaviour b, string name)
        {
            foreach (MethodInfo m in Messages.Find(b.GetType(), name))
                if (m.GetParameters().Length == 0) { Guard(() => m.Invoke(b, null)); return; }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b) || c.go.isPrefab) return;
            if (sceneBuild > 0 || !c.go.activeInHierarchy) { pendingAwake.Add(b); return; }
            Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList()) foreach (GameObject s in Subtree(c.gameObject)) yield return s;
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (g.isPrefab || sceneBuild > 0) return;
            foreach (GameObject s in Subtree(g).ToList())
            {
                if (s != g && !s.activeSelfFlag) continue;
                foreach (Behaviour b in s.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive) Wake(b);
                    else if (b.awoken && b.enabledFlag) Call(b, "OnDisable");
                }
            }
        }

        /// <summary>Objects made between Begin and EndSceneBuild wake together once all exist.</summary>
        public static void BeginSceneBuild() { sceneBuild++; }
        public static void EndSceneBuild()
        {
            if (--sceneBuild > 0) return;
            List<Behaviour> list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Behaviour b in list)
                if (!b.destroyed && b.go.activeInHierarchy) Wake(b); else pendingAwake.Add(b);
        }

        /// <summary>Builds a prefab template: its objects stay out of the scene and never wake.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            prefabBuild++;
            try { return build(); } finally { prefabBuild--; }
        }

        internal static void QueueDestroy(Object o, float t) { destroyQueue.Add((o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (GameObject s in Subtree(g).Reverse().ToList())
                {
                    foreach (Behaviour b in s.components.OfType<Behaviour>())
                        if (b.awoken && b.enabledFlag && s.activeInHierarchy) Call(b, "OnDisable");
                    foreach (Behaviour b in s.components.OfType<Behaviour>())
                        if (b.awoken) Call(b, "OnDestroy");
                    foreach (Component c in s.components) c.destroyed = true;
                    s.destroyed = true;
                    NetworkView.Forget(s);
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                g.transform.parentT = null;
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken && b.enabledFlag && c.go.activeInHierarchy) Call(b, "OnDisable");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float t) { invokes.Add((mb, method, Time.time + t)); }
        internal static void CancelInvokes(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method)); }

        static List<Behaviour> Running()
        {
            var res = new List<Behaviour>();
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b && b.enabledFlag && b.awoken && !b.destroyed) res.Add(b);
            return res;
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var todo = Running().Where(b => !b.started).ToList();
                if (todo.Count == 0) return;
                foreach (Behaviour b in todo)
                    if (!b.started && b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
        }

        static void RunPhase(string name)
        {
            foreach (Behaviour b in Running())
                if (b.started && b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Call(b, name);
        }

        /// <summary>Sends a message to every script of every active object.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (GameObject g in Live()) if (g.activeInHierarchy) Messages.Send(g, message, arg);
        }

        /// <summary>Runs one frame of FixedStep seconds.</summary>
        public static void Step()
        {
            Time.Advance(FixedStep);
            Network.Poll();
            RunStarts();
            if (Time.timeScale > 0)
            {
                float dt = Time.deltaTime;
                Time.deltaTime = FixedStep;
                RunPhase("FixedUpdate");
                Time.deltaTime = dt;
                Physics2D.Step(FixedStep * Time.timeScale);
            }
            RunStarts();
            RunPhase("Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb == null) continue;
                MethodInfo m = Messages.Find(inv.mb.GetType(), inv.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) Guard(() => m.Invoke(inv.mb, null));
            }
            RunPhase("LateUpdate");
            Network.SendStates();
            Input.EndFrame();
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevelNow(l); }
        }

        public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Step(); }

        /// <summary>Replaces the scene: objects not kept by DontDestroyOnLoad go, the builder makes the new ones.</summary>
        public static bool LoadLevelNow(string name)
        {
            if (SceneBuilder == null) return false;
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
            invokes.RemoveAll(i => i.mb == null);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            Application.loadedLevelName = name;
            BeginSceneBuild();
            bool ok;
            try { ok = SceneBuilder(name); } finally { EndSceneBuild(); }
            if (!ok) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return false; }
            NetworkView.SceneLoaded();
            SendToAll("OnLevelWasLoaded", Application.loadedLevel);
            SceneLoaded?.Invoke(name);
            return true;
        }

        /// <summary>Clears every object, timer and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            Network.Shutdown();
            foreach (GameObject g in objects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); invokes.Clear(); pendingAwake.Clear();
            sceneBuild = 0; pendingLevel = null; QuitRequested = false;
            Time.Reset(); Input.Reset(); Resources.ClearCache(); PlayerPrefs.Reload();
            Application.loadedLevelName = "";
            Screen.showCursor = true; AudioListener.volume = 1; QualitySettings.vSyncCount = 1;
        }
    }

    /// <summary>Copies an object with its components and children, pointing references inside the copy at the copy.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Any Object that is neither a GameObject nor a Component comes back as the same
            // instance, not a copy, while Unity's Instantiate clones such objects too.
            if (src == null) return original;
            var map = new Dictionary<object, object>();
            Engine.BeginSceneBuild();
            GameObject copy;
            try
            {
                copy = Copy(src, null, map);
                foreach (var kv in map.ToList())
                    if (kv.Value is Component c && !(c is Transform)) CopyFields((Component)kv.Key, c, map);
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
                if (pos.HasValue) copy.transform.position = pos.Value;
                if (rot.HasValue) copy.transform.rotation = rot.Value;
                copy.resourcePath = src.resourcePath;
            }
            finally { Engine.EndSceneBuild(); }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name + (parent == null ? "(Clone)" : ""), src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
                g.components.Add(n);
            }
            foreach (Transform ch in src.transform.children) Copy(ch.gameObject, g.transform, map);
            foreach (Component n in g.components) if (!(n is Transform)) Engine.ComponentAdded(n);
            return g;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object o && map.TryGetValue(o, out object m)) return m;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
                return r;
            }
            // Anything else, including arrays whose elements are not Objects, comes back as the
            // same instance, so the copy shares it with the original; Unity's Instantiate gives
            // the copy its own arrays.
            return v;
        }

        /// <summary>Engine components copy all their state; scripts copy public and [SerializeField] fields, as saved in a scene.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Messages.All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Script fields of other class types, such as List<T> or a [Serializable]
                    // class, are skipped, so the copy keeps what its own constructor and
                    // initializers gave it; Unity's Instantiate serializes those fields and copies
                    // their contents.
                    if (!engineType && f.FieldType.IsClass && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType)
                        && !f.FieldType.IsArray && !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    object v = Remap(f.GetValue(from), map);
                    if (v is Events.UnityEventBase ev) v = ev.CloneWith(x => Remap(x, map));
                    f.SetValue(to, v);
                }
            to.AfterClone(x => Remap(x, map));
        }
    }
}
