// Stand-in for Unity's engine services (UnityEngine): Input, Screen, Camera, Application, PlayerPrefs (kept in a
// file as a device keeps them), Resources (files under Assets/Resources/), and the renderers, sound and effects,
// which keep their state but neither draw nor play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetKey(KeyCode k) => keysHeld.Contains(k);
        public static bool GetKey(string k) => GetKey(ParseKey(k));
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int i) => touchList[i];

        /// <summary>
        /// Names parse as this enum's members in any case, so Unity key names such as "up" or "left
        /// shift" throw here, unlike Unity, which accepts them.
        /// </summary>
        public static KeyCode ParseKey(string k)
            => Enum.TryParse(k, true, out KeyCode code) ? code : throw new ArgumentException($"Input Key named: {k} is unknown");

        /// <summary>Host side: the left button goes down (true) or up (false) at a screen point this frame.</summary>
        public static void SetMouse(Vector3 screen, bool? press)
        {
            mousePosition = screen;
            if (press == true) { down[0] = held[0] = true; }
            if (press == false) { up[0] = true; held[0] = false; }
        }
        public static void SetKey(KeyCode k) { keysDown.Add(k); keysHeld.Add(k); }
        public static void SetTouches(IEnumerable<Vector2> points)
        {
            foreach (var p in points) touchList.Add(new Touch { position = p, phase = TouchPhase.Began });
        }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            // A key set by SetKey counts as held only in the frame it went down, unlike Unity,
            // where GetKey stays true until release.
            keysHeld.ExceptWith(keysDown); keysDown.Clear();
            touchList.Clear();
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        static bool Portrait => orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown;
        /// <summary>
        /// Fixed sizes chosen by orientation, unlike Unity, which reports the real window or
        /// display.
        /// </summary>
        public static int width => Portrait ? 1080 : 1920;
        public static int height => Portrait ? 1920 : 1080;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        /// <summary>
        /// Fixed values, unlike Unity, where isEditor is true in the editor and isPlaying is false
        /// outside play.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>From the environment, as a device's setting: a LANG starting with "zh" is Chinese.</summary>
        public static SystemLanguage systemLanguage
            => (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
        public static void Quit() { Debug.Log("Application.Quit: the game closes"); UnityPlayer.QuitRequested = true; }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>The device's store: a key=value file, by default in the user's folder.</summary>
        public static string File = Environment.GetEnvironmentVariable("GAMES_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".games-playerprefs");
        static Dictionary<string, string> values;
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        static void Save() => System.IO.File.WriteAllLines(File, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
        /// <summary>
        /// Writes the file on every set, unlike Unity, which writes on PlayerPrefs.Save or on quit.
        /// </summary>
        public static void SetInt(string key, int v) { Values[key] = v.ToString(); Save(); }
        public static void SetString(string key, string v) { Values[key] = v; Save(); }
        /// <summary>Host side: forget what was read, so the file is read again.</summary>
        public static void Reload() => values = null;
    }

    public static class Resources
    {
        /// <summary>The folder of Assets/Resources/, found upward from the working folder or the program.</summary>
        public static string Root = FindRoot();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string FindRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return Path.Combine(d.FullName, "Assets", "Resources");
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            if (cache.TryGetValue(key, out var o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(AudioClip) && ext == ".wav") o = AudioClip.FromWav(name, System.IO.File.ReadAllBytes(file));
            else if ((type == typeof(Sprite) || type == typeof(Object)) && ext == ".png") o = new Sprite { name = name };
            else if (type == typeof(Texture2D) && ext == ".png") o = new Texture2D(1, 1) { name = name };
            else if ((type == typeof(TextAsset) || type == typeof(Object)) && (ext == ".txt" || ext == ".csv" || ext == ".json"))
                o = new TextAsset(System.IO.File.ReadAllText(file)) { name = name };
            return cache[key] = o;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name)
                            .Select(f => LoadFile(f, type)).FirstOrDefault(o => o != null);
        }
        /// <summary>Every live object of the type, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
            => UnityPlayer.Live().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().Distinct().ToArray();
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                            .Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D tex, Rect rect, Vector2 pivot) => new Sprite { texture = tex, rect = rect, name = tex?.name };
    }
    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>
        /// Does nothing, unlike Unity, which moves the named texture.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 v) { }
    }

    public class Renderer : Behaviour
    {
        public int sortingOrder;
        [NonSerialized] Material _material;
        public Material material { get => _material ??= new Material(); set => _material = value; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>A clip whose length is read from the WAV header (data bytes / byte rate).</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int i = 12, data = 0;
            while (i + 8 <= wav.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "data") { data = size; break; }
                i += 8 + size;
            }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)data / byteRate : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float pitch = 1;
        [NonSerialized] bool playing;
        [NonSerialized] float start;
        /// <summary>Plays for the clip's length in game time (for ever when looping); says what it plays.</summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - start < clip.length);
        public void Play()
        {
            playing = clip != null;
            start = Time.time;
            if (playing) Debug.Log("[sound] " + clip.name + (mute ? " (muted)" : ""));
        }
        public void Stop() { playing = false; }
    }
    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        public class ShapeModule { public float radius = 1; }
        [NonSerialized] ShapeModule _shape;
        public float shapeRadius = 1;
        public ShapeModule shape => _shape ??= new ShapeModule { radius = shapeRadius };
        [NonSerialized] bool? played;
        /// <summary>Playing once played, or from its activation when it plays on awake, until stopped.</summary>
        public bool isPlaying => played ?? playOnAwake && gameObject.activeInHierarchy;
        public bool playOnAwake = true;
        public void Play() { played = true; }
        public void Stop() { played = false; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always reports success, even with no clip, unlike Unity, which returns false then.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5, fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;
        static Camera cached;
        public static Camera main
        {
            get
            {
                if (cached != null && cached.isActiveAndEnabled && cached.CompareTag("MainCamera")) return cached;
                return cached = (Camera)UnityPlayer.FindObjects(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).CompareTag("MainCamera"));
            }
        }

        float HalfHeight(float dist) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * dist;

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            float h = HalfHeight(s.z);
            return new Vector3(p.x + (s.x / Screen.width - 0.5f) * 2 * h * aspect, p.y + (s.y / Screen.height - 0.5f) * 2 * h, p.z + s.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            float dist = w.z - p.z, h = HalfHeight(dist);
            return new Vector3(((w.x - p.x) / (2 * h * aspect) + 0.5f) * Screen.width, ((w.y - p.y) / (2 * h) + 0.5f) * Screen.height, dist);
        }
        /// <summary>Along the view: through the world point under the screen point, for orthographic and for perspective on z = 0.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 p = transform.position;
            Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, orthographic ? 0 : -p.z));
            return new Ray(new Vector3(o.x, o.y, p.z), Vector3.forward);
        }
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names by number; the host names its own.</summary>
        public static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string n) => Array.IndexOf(Names, n);
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public sealed class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) : base(name) { } }
    /// <summary>Off Android, a plain object: calls do nothing and give the default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string name, params object[] args) { }
        public T GetStatic<T>(string field) => default;
        public void Dispose() { }
    }
}
