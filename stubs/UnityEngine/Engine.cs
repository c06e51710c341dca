// Stand-in for the Unity player loop (Unity engine, not rebuilt). Engine is what the host program or
// a test calls in Unity's place: it boots the device paths, runs [RuntimeInitializeOnLoadMethod]
// methods, creates scene objects with blank placeholders for their engine-type fields, and steps
// frames (Start, FixedUpdate, triggers, Update, coroutines, Invoke, tweens, LateUpdate, end of frame,
// destruction, scene loads) as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class InvokeEntry
        {
            internal readonly string method; internal float at; internal readonly float repeat;
            internal InvokeEntry(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<string> log = new List<string>();
        static string pendingScene;
        static bool inFrame;

        /// <summary>The scene now loaded, and every scene load asked for, in order.</summary>
        public static string CurrentScene { get; private set; } = "";
        public static readonly List<string> SceneHistory = new List<string>();
        /// <summary>What Debug.Log and the Android bridge wrote.</summary>
        public static IReadOnlyList<string> Log { get { return log; } }
        /// <summary>Runs once a frame after Update and coroutines: the tween engine hooks in here.</summary>
        public static event Action OnUpdate;
        /// <summary>Default length of one frame step, in seconds.</summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>Exceptions thrown by game code during frames: logged and passed over, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static void ReportError(Exception e) { Errors.Add(e); Write("Exception: " + e); }
        internal static void Write(string line) { log.Add(line); }

        /// <summary>
        /// Starts the device afresh: clears the scene and the clock, points the data paths at a
        /// package folder (whose assets/ holds the StreamingAssets files) and a persistent data
        /// folder, reloads PlayerPrefs from it, and runs the [RuntimeInitializeOnLoadMethod] methods of
        /// the given assemblies. Calling it again with the same folder is a restart of the program.
        /// </summary>
        public static void Boot(string persistentDataPath, params Assembly[] gameAssemblies)
        {
            Reset();
            string baseDir = AppContext.BaseDirectory;
            Application.dataPath = Path.Combine(baseDir, "package");
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reload();
            foreach (Assembly asm in gameAssemblies)
                foreach (Type t in asm.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
        }

        /// <summary>Destroys every object, clears the clock, logs, scenes and tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); running.Clear(); pendingDestroy.Clear(); log.Clear(); Errors.Clear();
            SceneHistory.Clear(); CurrentScene = ""; pendingScene = null;
            Time.ResetClock();
            Resources.ClearCache();
            Physics.ResetContacts();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            ResetHooks?.Invoke();
        }
        /// <summary>Other stand-ins (tweens) clear their state here on Reset.</summary>
        public static event Action ResetHooks;

        // ---- scene objects --------------------------------------------------------------------

        /// <summary>
        /// Creates a scene object with component T as a scene would hold it: its serialized fields of
        /// engine types get blank placeholder objects, <paramref name="setup"/> sets what the scene
        /// held of project types, then it wakes (Awake, OnEnable); Start runs at the next frame.
        /// </summary>
        public static T CreateSceneObject<T>(string name = null, Action<T> setup = null, Transform parent = null) where T : MonoBehaviour
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.isPlaceholder = true;
            go.activeSelfValue = false;
            if (parent != null) go.transform.SetParent(parent, false);
            T c = go.AddComponent<T>();
            Placeholders.Fill(c);
            setup?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>Creates a blank prefab (an asset outside the scene) for Resources.Load to hand out under <paramref name="path"/>;
        /// its components' serialized engine-type fields get blank placeholders, as for scene objects.</summary>
        public static GameObject CreatePrefab(string path, params Type[] components)
        {
            var go = new GameObject(Path.GetFileName(path), true);
            go.isPlaceholder = true;
            foreach (Type t in components) Placeholders.Fill(go.AddComponent(t));
            Resources.Register(path, go);
            return go;
        }

        // ---- frames ---------------------------------------------------------------------------

        public static void Step() { Step(FrameTime); }
        public static void Step(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                foreach (MonoBehaviour mb in Live()) if (!mb.started && mb.isActiveAndEnabled) RunStart(mb);
                foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Physics.Simulate();
                foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
                foreach (Coroutine c in running.ToArray()) if (Alive(c)) c.Step(false);
                RunInvokes();
                OnUpdate?.Invoke();
                foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
                foreach (Coroutine c in running.ToArray()) if (Alive(c)) c.Step(true);
                running.RemoveAll(c => c.done || !Alive(c));
            }
            finally { inFrame = false; }
            EndOfFrame();
        }
        public static void Steps(int frames) { for (int i = 0; i < frames; i++) Step(); }
        /// <summary>Steps frames for the given game time.</summary>
        public static void Run(float seconds) { float end = Time.time + seconds; while (Time.time < end - 1e-5f) Step(); }
        /// <summary>Steps frames until the condition holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            float end = Time.time + maxSeconds;
            while (!condition()) { if (Time.time >= end) return false; Step(); }
            return true;
        }
        /// <summary>Sends OnApplicationFocus/OnApplicationPause to every live behaviour, as the device does.</summary>
        public static void SendFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationFocus", focus);
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", !focus);
        }

        static bool Alive(Coroutine c) { return !c.done && c.owner != null && c.owner.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Live() { return behaviours.ToArray().Where(b => !b.IsDestroyed); }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Live())
            {
                foreach (InvokeEntry e in mb.invokes.ToArray())
                {
                    if (Time.time < e.at - 1e-5f || !mb.invokes.Contains(e)) continue;
                    if (e.repeat > 0) e.at += e.repeat; else mb.invokes.Remove(e);
                    Call(mb, e.method, null);
                    if (mb.IsDestroyed) break;
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.time + 1e-5f) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoadScene(s); }
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static void RequestScene(string name)
        {
            SceneHistory.Add(name);
            if (inFrame) pendingScene = name; else DoLoadScene(name);
        }
        static void DoLoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.root().keepOnLoad && !go.destroyed) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.Key.IsDestroyed);
            CurrentScene = name;
            Time.LevelLoaded();
        }
        static GameObject root(this GameObject go) { return go.transform.root.gameObject; }

        // ---- objects and life cycle -----------------------------------------------------------

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.ToArray().Where(o => !o.destroyed); }
        internal static void Track(Coroutine c) { running.Add(c); }

        internal static void Attach(MonoBehaviour mb)
        {
            if (mb.gameObject.isAsset) return;
            behaviours.Add(mb);
            RefreshEnabled(mb);
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            if (mb.IsDestroyed || mb.gameObject.isAsset) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); if (mb.IsDestroyed) return; }
            bool on = active && mb.enabled;
            if (on && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
            else if (!on && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
                if (!active) mb.StopAllCoroutines();
            }
        }

        internal static List<MonoBehaviour> SnapshotActive(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            CollectBehaviours(go.transform, list);
            return list;
        }
        static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (Component c in t.gameObject.components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in t.children) CollectBehaviours(child, list);
        }
        internal static void ApplyActiveChange(List<MonoBehaviour> affected)
        {
            foreach (MonoBehaviour mb in affected) RefreshEnabled(mb);
        }

        static void RunStart(MonoBehaviour mb)
        {
            mb.started = true;
            object r = Call(mb, "Start");
            if (r is IEnumerator e && !mb.IsDestroyed) mb.StartCoroutine(e);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0 && !inFrame) { DestroyNow(obj); return; }
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = SnapshotActive(go);
                foreach (MonoBehaviour mb in all)
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                foreach (MonoBehaviour mb in all)
                    if (mb.awoken) Call(mb, "OnDestroy");
                go.transform.DetachForDestroy();
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.invokes.Clear(); behaviours.Remove(mb); }
            }
            objects.Remove(go);
        }

        // ---- reflection calls -----------------------------------------------------------------

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a life-cycle or message method if the behaviour has one.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ReportError(e.InnerException);
                return null;
            }
        }
    }
}
