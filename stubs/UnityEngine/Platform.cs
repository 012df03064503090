// Stand-in for the Unity engine's platform side: time, input, application settings, PlayerPrefs,
// the log, Resources, JsonUtility and the components that only hold state here (camera, audio,
// sprites, animator). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static int frameCount { get; private set; }
        /// <summary>
        /// A frame always lasts 1/targetFrameRate seconds, or 1/60 when that value is not positive.
        /// At the default of -1 time therefore advances 0.0167 s per frame whatever the real time.
        /// Unity measures the real frame time.
        /// </summary>
        internal static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
        public static float deltaTime { get { return FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return FrameTime; } }
        public static float time { get { return (float)now; } }
        public static double timeAsDouble { get { return now; } }
        public static float timeScale = 1f;
        /// <summary>
        /// Here realtimeSinceStartup is the same scaled clock as time, so a timeScale of 0 stops it
        /// too. In Unity it is real time and ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)now; } }
        internal static void Advance() { frameCount++; now += deltaTime; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseDown;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>The host presses a key for the coming frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void Press(Vector3 at) { mouseDown = true; mousePosition = at; }
        internal static void EndFrame() { down.Clear(); mouseDown = false; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 exists, and a press lasts exactly one frame, so GetMouseButton reports the
        /// same as GetMouseButtonDown. In Unity GetMouseButton stays true while the button is held.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        internal static Assembly buildAssembly;
        static string created;

        /// <summary>PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".flowershop");
                if (path != created) Directory.CreateDirectory(path);
                created = path;
                return path;
            }
        }

        /// <summary>The version of the player's build.</summary>
        public static string version
        {
            get
            {
                var asm = buildAssembly ?? Assembly.GetEntryAssembly();
                var info = asm?.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                return info != null ? info.InformationalVersion.Split('+')[0] : "1.0";
            }
        }

        /// <summary>From the process's language setting (LC_ALL, LC_MESSAGES, LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? CultureInfo.CurrentUICulture.Name;
                lang = lang.Split('.')[0].Replace('-', '_');
                if (lang.StartsWith("zh"))
                {
                    return lang.Contains("TW") || lang.Contains("HK") || lang.Contains("MO") || lang.Contains("Hant")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                var names = new Dictionary<string, SystemLanguage>
                {
                    { "ja", SystemLanguage.Japanese }, { "ru", SystemLanguage.Russian }, { "en", SystemLanguage.English },
                    { "fr", SystemLanguage.French }, { "de", SystemLanguage.German }, { "ko", SystemLanguage.Korean },
                    { "es", SystemLanguage.Spanish }, { "it", SystemLanguage.Italian }, { "pt", SystemLanguage.Portuguese },
                };
                string code = lang.Split('_')[0];
                return names.TryGetValue(code, out var l) ? l : code == "C" || code == "POSIX" || code == "" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            // Quit here only logs a line and sets a flag. In Unity it shuts the player down.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        static int? width0, height0;
        static readonly string[] args = Environment.GetCommandLineArgs();
        static int Arg(string name, int fallback)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length && int.TryParse(args[i + 1], out var v) ? v : fallback;
        }
        /// <summary>Unity's player options -screen-width and -screen-height; 1080 x 1920 by default.</summary>
        public static int width { get { return width0 ?? Arg("-screen-width", 1080); } }
        public static int height { get { return height0 ?? Arg("-screen-height", 1920); } }
        public static void SetResolution(int w, int h, bool fullscreen) { width0 = w; height0 = h; }
    }

    /// <summary>Kept in the file PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(path))
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
        static string Get(string key, string type)
        {
            return Values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) File.WriteAllText(FilePath, JsonConvert.SerializeObject(values)); }
        public static void DeleteAll() { Values.Clear(); File.WriteAllText(FilePath, "{}"); }
        /// <summary>
        /// This does nothing because Set, DeleteKey and DeleteAll already write the file. In Unity,
        /// Save is what flushes preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Writes to Player.log under persistentDataPath, as a player's log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write(message); }
        public static void LogError(object message) { Write(message); }
        public static void LogException(Exception ex) { Write(ex); }
        static StreamWriter writer;
        static string writerPath;

        /// <summary>The log is written out at the end of every frame.</summary>
        internal static void Flush() { writer?.Flush(); }

        static void Write(object message)
        {
            string path = Path.Combine(Application.persistentDataPath, "Player.log");
            if (writer == null || writerPath != path)
            {
                writer?.Dispose();
                writer = new StreamWriter(path, true);
                writerPath = path;
            }
            writer.WriteLine(message ?? "Null");
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public float pixelsPerUnit = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0)); } }
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
    }

    /// <summary>Reads the Resources folder beside the program.</summary>
    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static readonly string[] Images = { ".png", ".jpg", ".jpeg" };
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        static Object Read(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (typeof(TextAsset).IsAssignableFrom(type) && (ext == ".txt" || ext == ".json" || ext == ".bytes"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (type.IsAssignableFrom(typeof(Sprite)) && Images.Contains(ext))
            {
                if (!sprites.TryGetValue(file, out var sp))
                {
                    var size = ImageSize(file);
                    sp = new Sprite { name = Path.GetFileNameWithoutExtension(file), texture = new Texture2D { width = size.Item1, height = size.Item2 } };
                    sprites[file] = sp;
                }
                return sp;
            }
            return null;
        }

        static Tuple<int, int> ImageSize(string file)
        {
            var b = File.ReadAllBytes(file);
            if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return Tuple.Create(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            return Tuple.Create(100, 100);
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f)
                .Select(f => Read(f, type)).FirstOrDefault(o => o != null);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Read(f, typeof(T))).OfType<T>().ToArray();
        }
    }

    /// <summary>Public and [SerializeField] fields, as Unity's serializer sees them.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target, settings); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        static Camera cached;
        public static Camera main
        {
            get
            {
                if (cached == null || !cached.gameObject.activeInHierarchy || !cached.gameObject.isLive)
                    cached = Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return cached;
            }
        }
        /// <summary>
        /// The camera is treated as orthographic and unrotated whatever orthographic holds. For
        /// example, at the default 1080 x 1920 the screen centre (540, 960) maps to the camera's x
        /// and y. Unity also applies the camera's rotation and, for a perspective camera, uses p.z
        /// as depth.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Holds what would play; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once Play has set isPlaying it stays true until Stop. In Unity it turns false when a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// A trigger stays true in parameters. In Unity the trigger resets once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 p = rect.position;
            var r = rect.rect;
            return new Rect(p.x + r.x, p.y + r.y, r.width, r.height).Contains(screenPoint);
        }
    }
}
