// Stand-in for the Unity engine (UnityEngine): time, logging, resources, saved preferences, input,
// the application and screen, and the plain components (renderers, animator, audio, camera).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly this long here; Unity's frame time varies.
        /// </summary>
        public const float Step = 1f / 30f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1;
        public static float deltaTime => Step * timeScale;
        internal static void Advance() { time += deltaTime; unscaledTime += Step; }
        internal static void Reset() { time = 0; unscaledTime = 0; timeScale = 1; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class Sprite : Object { }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// Re-encodes the decoded text, so a binary file does not come back byte for byte as in
        /// Unity.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text ?? "");
    }
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless set; Unity takes the length from the audio data.
        /// </summary>
        public float length = 1f;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        // The game's own files are read from the Resources folder beside the program; what has no file is a blank asset.
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void Reset() => sCache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (sCache.TryGetValue(key, out Object cached) && cached != null) return cached;
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Root, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            else if (type == typeof(TextAsset)) asset = null;
            else if (type == typeof(Object) || type == typeof(GameObject))
            {
                // A GameObject is made even with no registered prefab, where Unity gives null for
                // a missing path.
                var prefab = new GameObject(name, false);
                prefab.AddComponent<UI.Image>();
                if (Prefabs.TryGetValue(path, out Action<GameObject> fill)) fill(prefab);
                asset = prefab;
            }
            else if (typeof(Component).IsAssignableFrom(type))
                asset = new GameObject(name, false).AddComponent(type);
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            sCache[key] = asset;
            return asset;
        }
        /// <summary>
        /// Always empty here; Unity returns every asset of the type under the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                    sValues = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return sValues;
            }
        }
        internal static void Reset() => sValues = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Writes the file on every set, where Unity writes on Save or on quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string version = "1.0";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// Always Android here, whatever machine runs the program.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        internal static bool sQuit;
        public static void Quit() { sQuit = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "stand-in";
        public static string deviceName => "stand-in";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static DeviceType deviceType => DeviceType.Handheld;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
        internal static void Press(KeyCode key) => sDown.Add(key);
        internal static void EndFrame() => sDown.Clear();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Public properties are written too here; Unity's JsonUtility writes only serializable
        /// fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), sOptions);
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // No network here: every request ends at once with an error.
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { this.url = url; Debug.Log("WWW: " + url + " (no network)"); }
        public string url { get; }
        public bool isDone => true;
        public string error => "no network";
        public string text => "";
        public override bool keepWaiting => false;
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera cam = World.AllObjects(false).SelectMany(g => g.mComponents).OfType<Camera>().FirstOrDefault();
                // Takes the first camera with no tag check and makes one when none exists; Unity
                // gives the camera tagged MainCamera or null.
                return cam != null ? cam : new GameObject("Main Camera").AddComponent<Camera>();
            }
        }
        /// <summary>
        /// Returns the point unchanged; Unity projects it through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera, rotation and scale and always succeeds; Unity projects the point
            // onto the rectangle's plane and can return false.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        // The events the animation clips call, by state: the method and its time into the clip (the host registers them).
        internal static readonly Dictionary<string, KeyValuePair<string, float>> Events = new Dictionary<string, KeyValuePair<string, float>>();
        public string currentState;
        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        /// <summary>
        /// Layer and normalizedTime are ignored here.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            Debug.Log("Animator " + name + ": " + stateName);
            if (Events.TryGetValue(stateName, out KeyValuePair<string, float> e))
                foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                    if (mb.GetType().GetMethod(e.Key, World.AnyInstance) != null) mb.Invoke(e.Key, e.Value);
        }
    }

    // Plays a clip for its length (a blank clip has no sound) and logs what it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        float mEndsAt = -1, mPausedLeft = -1;
        public bool isPlaying => mPausedLeft < 0 && (mEndsAt >= 0 && (loop || Time.time < mEndsAt));
        public void Play()
        {
            if (clip == null) return;
            mPausedLeft = -1;
            mEndsAt = Time.time + clip.length;
            Debug.Log("Audio " + name + ": " + clip.name + (loop ? " (loop)" : ""));
        }
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1);
        /// <summary>
        /// Only logs, so isPlaying does not change, where Unity plays the clip on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) Debug.Log("Audio " + name + ": " + oneShot.name + " (one shot)");
        }
        public void Stop() { mEndsAt = -1; mPausedLeft = -1; }
        public void Pause() { if (isPlaying) mPausedLeft = mEndsAt - Time.time; }
        public void UnPause() { if (mPausedLeft >= 0) { mEndsAt = Time.time + mPausedLeft; mPausedLeft = -1; } }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }
    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId) { Debug.Log("UnityAnalytics user: " + userId); return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("UnityAnalytics event: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    // Unity Ads: no ad is ever ready here.
    public static class Advertisement
    {
        public static bool IsReady() => false;
    }
}
