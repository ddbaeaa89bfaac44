// Stand-in for the Unity player's runtime: the frame loop with its fixed 0.02 s step, script lifecycle by
// reflection, delayed destruction and scene loading. The host (example/) registers one layout builder per scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        public const float Step = 0.02f;
        /// <summary>Scene layouts by name, built by the host when a scene loads.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Where Debug.Log and the stand-ins' notices go.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        internal static bool loading;
        internal static string activeScene = "";
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingAsync;
        static float fixedAccumulator;

        internal static void Register(GameObject go) { all.Add(go); }
        internal static IEnumerable<GameObject> Live() => all.Where(g => !g._destroyed && !g.transform.root.gameObject.isAsset).ToList();
        internal static IEnumerable<GameObject> Roots() => Live().Where(g => g.transform.parent == null);
        internal static IEnumerable<Object> FindObjects(Type t)
            => t == typeof(GameObject) ? Live().Where(g => g.activeInHierarchy)
             : Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c) && !c._destroyed);

        /// <summary>Marks a built object as a prefab: kept out of the scene, never updated, copied by Instantiate.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.isAsset = true;
            return obj;
        }

        /// <summary>Ends every object, kept ones included, and sets time, the screen, input and physics back to a fresh start.</summary>
        public static void Reset()
        {
            foreach (var root in all.Where(g => !g._destroyed && g.transform.parent == null).ToList()) DestroyNow(root);
            all.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingAsync = null;
            QuitRequested = false;
            fixedAccumulator = 0;
            Time.timeScale = 1;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Input.EndFrame();
            Input.held[0] = false;
            Pointer.Forced = null;
            DG.Tweening.DOTween.KillAll();
            DG.Tweening.DOTween.Tick(0);
        }

        /// <summary>Builds a scene now, as loading it would (used by the host and tests to start).</summary>
        public static void LoadScene(string name) { pendingScene = name; ProcessSceneLoad(); }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly Step here, so deltaTime and unscaledDeltaTime never vary
            // as the measured frame times do in Unity.
            Time.unscaledDeltaTime = Step;
            Time.realtimeSinceStartup += Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Step - 1e-6f)
            {
                fixedAccumulator -= Step;
                ForEach("FixedUpdate");
                Physics2D.Simulate(Step);
            }
            Pointer.Process();
            ForEach("Update");
            foreach (var mb in Behaviours().ToList())
                foreach (var co in mb.coroutines.ToList())
                    if (!co.done && co.startFrame < Time.frameCount && co.Ready()) co.Step();
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            ForEach("LateUpdate");
            Input.EndFrame();
            FlushDestroys();
            if (pendingAsync != null)
            {
                pendingAsync.progress = 0.9f;
                if (pendingAsync.allowSceneActivation) { var op = pendingAsync; pendingAsync = null; pendingScene = op.scene; ProcessSceneLoad(); op.progress = 1; op.isDone = true; }
            }
            ProcessSceneLoad();
        }

        /// <summary>Destroys what is due: at the end of a frame, and after a scene's Awake calls.</summary>
        static void FlushDestroys()
        {
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            all.RemoveAll(g => g._destroyed);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
            => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                     .Where(m => !m._destroyed && m.awoken);

        static void RunStarts()
        {
            foreach (var mb in Behaviours().Where(m => !m.started).ToList())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void ForEach(string method)
        {
            foreach (var mb in Behaviours().Where(m => m.started).ToList())
                if (!mb._destroyed && mb.isActiveAndEnabled) Call(mb, method);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Call(Component target, string name, object arg = null)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Output($"{e.GetType().Name}: {e.Message}\n  {at}");
        }

        /// <summary>Sends a message to every script on the object (OnTriggerEnter2D and the like).</summary>
        internal static void Send(GameObject go, string name, object arg = null)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb._destroyed && mb.awoken && mb.enabled) Call(mb, name, arg);
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading || go.transform.root.gameObject.isAsset) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb._destroyed) continue;
                if (nowActive) { if (go.activeInHierarchy) Wake(mb); }
                else
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
            }
            foreach (var ch in go.transform.children.ToList())
                if (ch.gameObject.active) ActiveChanged(ch.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (loading || !(b is MonoBehaviour mb) || b.gameObject.transform.root.gameObject.isAsset) return;
            if (enabled) Wake(mb);
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { go.active = false; ActiveChanged(go, false); }
                DestroyTree(go);
                go.transform._parent?.children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c._destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj._destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb._destroyed) Call(mb, "OnDestroy");
            foreach (var c in go.components) c._destroyed = true;
            go._destroyed = true;
            foreach (var ch in go.transform.children.ToList()) DestroyTree(ch.gameObject);
        }

        internal static void RequestScene(string name) => pendingScene = name;
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            pendingAsync = new AsyncOperation { scene = name };
            return pendingAsync;
        }

        static void ProcessSceneLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (var root in all.Where(g => !g._destroyed && g.transform.parent == null && !g.dontDestroy).ToList())
                DestroyNow(root);
            all.RemoveAll(g => g._destroyed);
            destroyQueue.RemoveAll(d => d.obj._destroyed);
            activeScene = name;
            int first = all.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var go in all.Skip(first).Where(g => g.transform.parent == null && !g.isAsset && g.activeInHierarchy).ToList())
                ActiveChanged(go, true);
            Output("[scene] " + name);
            FlushDestroys();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Advances by a fixed 0.02 s per frame, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Setting this has no effect here, because the fixed loop in Frame always steps by
        /// UnityPlayer.Step; in Unity it sets the fixed timestep.
        /// </summary>
        public static float fixedDeltaTime = UnityPlayer.Step;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => UnityPlayer.Output(message?.ToString() ?? "Null");
        /// <summary>
        /// Writes exactly what Log writes, so errors cannot be told apart from ordinary messages,
        /// unlike Unity, which marks them as errors.
        /// </summary>
        public static void LogError(object message) => Log(message);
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
        public static void LoadScene(string name) => UnityPlayer.RequestScene(name);
        public static AsyncOperation LoadSceneAsync(string name) => UnityPlayer.RequestSceneAsync(name);
        public static Scene GetActiveScene() => new Scene { name = UnityPlayer.activeScene };
    }
}
