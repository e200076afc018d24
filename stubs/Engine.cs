// Stand-in for the Unity engine (no Unity on these machines): the frame loop, scene registry and
// input that the host (example/) drives, with time, input, logging, saved preferences and the
// application and scene calls the game scripts make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>What OnGUI drew in the last frame, for the host's screen.</summary>
    public struct GuiDraw
    {
        public Rect rect;
        public Texture texture;
        public Color color;
    }

    /// <summary>The host side of the engine: scenes, frames, input and output.</summary>
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float at;
            public long order;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static long sequence;
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static float queuedX, queuedY;
        internal static float lookX, lookY;
        static bool building;
        static string pendingScene;
        internal static AsyncOperation pendingAsync;

        /// <summary>Where logs go: Debug.Log, print, OpenURL and the stand-ins' messages.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static float FrameStep = 0.05f;
        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; private set; }
        public static readonly List<GuiDraw> Draws = new List<GuiDraw>();
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        public static void Log(string line) { Output?.Invoke(line); }

        /// <summary>Whether EMPTY_AD_NETWORKS (e.g. "unityads,vungle,interstitial") names this network.</summary>
        internal static bool AdsEmpty(string network)
        {
            string empty = Environment.GetEnvironmentVariable("EMPTY_AD_NETWORKS") ?? "";
            return Array.IndexOf(empty.ToLowerInvariant().Split(','), network) >= 0;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Reads the saved preferences and loads the first scene.</summary>
        public static void Boot(string firstScene)
        {
            PlayerPrefs.Load();
            LoadNow(firstScene);
        }

        /// <summary>Forgets every object, timer, input and preference in memory (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in new List<GameObject>(roots)) DestroyNow(g);
            roots.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroys.Clear();
            queuedKeys.Clear();
            keysDown.Clear();
            queuedX = queuedY = lookX = lookY = 0;
            pendingScene = null;
            pendingAsync = null;
            Draws.Clear();
            ActiveScene = "";
            QuitRequested = false;
            Time.Reset();
            GUI.color = Color.white;
            AudioListener.volume = 1;
            // Random restarts from a fixed seed of 0, so every run draws the same numbers; Unity
            // seeds its generator differently on each launch.
            Random.rng = new System.Random(0);
            PlayerPrefs.Clear();
        }

        /// <summary>Takes an object out of the scene: an asset that Instantiate clones.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            roots.Remove(go);
            return go;
        }

        public static void PressKey(KeyCode key) { queuedKeys.Add(key); }

        public static void Look(float dx, float dy)
        {
            queuedX += dx;
            queuedY += dy;
        }

        /// <summary>As Application.Quit: OnApplicationQuit on every behaviour, preferences saved.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
                if (!b.destroyed && b.awoken) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Runs frames of FrameStep for the given seconds of host time.</summary>
        public static void Run(float seconds)
        {
            while (seconds > 1e-5f && !QuitRequested)
            {
                float dt = Math.Min(FrameStep, seconds);
                Step(dt);
                seconds -= dt;
            }
        }

        /// <summary>One frame: Start, Update, timers, coroutines, physics, OnGUI, then destroys and scene loads.</summary>
        public static void Step(float dt)
        {
            if (QuitRequested) return;
            Time.Advance(dt);
            keysDown = queuedKeys;
            queuedKeys = new HashSet<KeyCode>();
            lookX = queuedX;
            lookY = queuedY;
            queuedX = queuedY = 0;

            List<MonoBehaviour> snapshot = new List<MonoBehaviour>(behaviours);
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");

            RunInvokes();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.destroyed || b.coroutines.Count == 0) continue;
                foreach (Coroutine c in new List<Coroutine>(b.coroutines))
                    if (!c.done && Ready(c)) Resume(b, c);
            }

            // Physics advances once per frame here, after Update, timers and coroutines, and no
            // FixedUpdate or LateUpdate is called; Unity steps physics at a fixed interval before
            // Update and calls both of those callbacks.
            Physics.Step(Time.deltaTime);

            Draws.Clear();
            foreach (MonoBehaviour b in snapshot)
                if (b.started && b.isActiveAndEnabled) Call(b, "OnGUI");

            RunDestroys();
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                LoadNow(op.sceneName);
                op.isDone = true;
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }

        internal static void RequestLoad(string name) { pendingScene = name; }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in new List<GameObject>(roots))
                if (!g.kept) DestroyNow(g);
            ActiveScene = name;
            List<GameObject> before = new List<GameObject>(roots);
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject g in new List<GameObject>(roots))
                if (!before.Contains(g)) Physics.ResetSweep(g);
            AwakeAll();
            // Copies that destroyed themselves in Awake are gone before any Start.
            RunDestroys();
        }

        static void AwakeAll()
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours))
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!building && c.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            if (c is Collider col) Physics.Track(col);
        }

        /// <summary>An object became active in the hierarchy: Awake what has not woken yet.</summary>
        internal static void Activate(GameObject go)
        {
            if (building) return;
            Walk(go, g =>
            {
                if (!g.activeInHierarchy) return;
                foreach (Component c in new List<Component>(g.components))
                {
                    if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                }
            });
        }

        /// <summary>An object left the hierarchy's active part: its coroutines stop.</summary>
        internal static void Deactivated(GameObject go)
        {
            Walk(go, g =>
            {
                foreach (Component c in g.components)
                    if (c is MonoBehaviour b) b.coroutines.Clear();
            });
        }

        internal static void Walk(GameObject go, Action<GameObject> visit)
        {
            visit(go);
            foreach (Transform child in new List<Transform>(go.transform.children)) Walk(child.gameObject, visit);
        }

        internal static void WalkScene(Action<GameObject> visit)
        {
            foreach (GameObject g in new List<GameObject>(roots)) Walk(g, visit);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a callback by name; an exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = args.Length == 0 ? Method(b.GetType(), name) : CallbackWithArg(b.GetType(), name);
            if (m == null || b.destroyed) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo CallbackWithArg(Type type, string name)
        {
            if (methods.TryGetValue((type, name + "/1"), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) m = candidate;
            methods[(type, name + "/1")] = m;
            return m;
        }

        static void RunInvokes()
        {
            List<Pending> due = invokes.FindAll(p => p.at <= Time.time);
            if (due.Count == 0) return;
            due.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.order.CompareTo(b.order));
            foreach (Pending p in due)
            {
                invokes.Remove(p);
                if (p.owner.destroyed) continue;
                try { p.method.Invoke(p.owner, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                default: return c.frame < Time.frameCount;
            }
        }

        internal static void Resume(MonoBehaviour owner, Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
            owner.coroutines.Remove(c);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<(Object obj, float at)> due = destroys.FindAll(d => d.at <= Time.time);
            if (due.Count == 0) return;
            destroys.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due)
            {
                if (d.obj.destroyed) continue;
                if (d.obj is GameObject g) DestroyNow(g);
                else if (d.obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else d.obj.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(GameObject go)
        {
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            else roots.Remove(go);
            Walk(go, g =>
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) b.coroutines.Clear();
                }
            });
            invokes.RemoveAll(p => p.owner.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Physics.Forget();
        }

        /// <summary>Copies an object tree; references inside the tree point at the copies.</summary>
        internal static GameObject Clone(GameObject src, Dictionary<object, object> map, Vector3 position, Quaternion rotation)
        {
            bool wasBuilding = building;
            building = true;
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(src, null, map, pairs);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (from, to) in pairs) Added(to);
            building = wasBuilding;
            Physics.ResetSweep(copy);
            Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.active = src.active;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            // Every writable instance field is copied, private ones included, and only arrays get
            // a fresh copy, so a List or other object is shared by source and clone; Unity's
            // Instantiate copies only serialized fields and gives a private unserialized field its
            // initial value.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = time = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1
    }

    public static class Input
    {
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }

        /// <summary>The look input of this frame: "Mouse X" and "Mouse Y".</summary>
        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 in this stub, whereas Unity throws an ArgumentException
            // for an axis that is not set up in its input settings.
            if (axisName == "Mouse X") return Engine.lookX;
            if (axisName == "Mouse Y") return Engine.lookY;
            return 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogException(Exception e) { Engine.Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e)); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view, and in the Game view
        /// when gizmos are on.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int i = trace.IndexOf('\n');
            return (i < 0 ? trace : trace.Substring(0, i)).Trim();
        }
    }

    /// <summary>
    /// Saved preferences: kept in memory, written to a file on Save and at quit, read back at the
    /// next start. The file is PLAYERPREFS_FILE, or playerprefs.json beside the program.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.json") : path;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>
        /// Writes a JSON file at FilePath holding only the int and string entries; Unity writes to
        /// each platform's own store, such as the registry on Windows.
        /// </summary>
        public static void Save()
        {
            var ints = new Dictionary<string, int>();
            var strings = new Dictionary<string, string>();
            foreach (var kv in values)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else strings[kv.Key] = (string)kv.Value;
            }
            var data = new Dictionary<string, object> { { "ints", ints }, { "strings", strings } };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
            foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) values[p.Name] = p.Value.GetInt32();
            foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) values[p.Name] = p.Value.GetString();
        }

        internal static void Clear() { values.Clear(); }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android, WindowsEditor }

    public static class Application
    {
        /// <summary>
        /// Always reports LinuxPlayer, whatever the host runs on; Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Both paths are fixed folders beside the program, not the platform-specific locations
        /// that Unity gives.
        /// </summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "persistent"); } }

        public static void Quit() { Engine.Quit(); }

        /// <summary>Shown by the host: there is no browser or store here.</summary>
        public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }

        /// <summary>
        /// The whole load happens at the end of the frame in which allowSceneActivation is true,
        /// with no progress reported; Unity loads the scene in the background over several frames.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation(name);
            Engine.pendingAsync = op;
            return op;
        }
    }

    /// <summary>A background scene load: the scene switches only once allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 that nothing here updates; in Unity these report the current screen
        /// or window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>
        /// Only records the rectangle, texture and current GUI.color in Engine.Draws, which Step
        /// clears each frame; Unity renders the texture during the GUI repaint.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Draws.Add(new GuiDraw { rect = position, texture = image, color = color });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}
