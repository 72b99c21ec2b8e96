// Stand-in for Unity's engine services: simulated Time, Input fed by the host's commands, Screen
// (setting GAME_SCREEN, e.g. 1080x1920), Application (setting GAME_LANGUAGE), PlayerPrefs in a file
// under the data folder (setting GAME_DATA), Resources made from src/Resources JSON with blank art,
// Camera, 2D physics by boxes, Animator parameters, audio that plays nothing and WWW with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Settings
    {
        public static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }
        public static string DataFolder { get { return Settings.Get("GAME_DATA", ".data/player"); } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        internal static void Advance(float step) { deltaTime = step * timeScale; time += deltaTime; }
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position; public TouchPhase phase; }
    public enum KeyCode { None, T = 116, Mouse0 = 323 }

    public static class Input
    {
        static readonly List<Touch> touches_ = new List<Touch>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>(), held = new HashSet<string>();
        public static Vector3 mousePosition;
        public static Touch[] touches { get { return touches_.ToArray(); } }
        static string K(KeyCode k) { return k == KeyCode.Mouse0 ? "mouse0" : k.ToString().ToLower(); }
        /// <summary>
        /// An unknown key name simply gives false, where Unity throws for a name it does not know.
        /// </summary>
        public static bool GetKey(string k) { return held.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(K(k)); }
        public static bool GetKeyDown(string k) { return down.Contains(k); }
        public static bool GetKeyUp(string k) { return up.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(K(k)); }
        public static bool GetMouseButton(int b) { return held.Contains("mouse" + b); }
        public static bool GetMouseButtonDown(int b) { return down.Contains("mouse" + b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains("mouse" + b); }

        // host side
        public static void Touch(Vector2 at, TouchPhase phase) { touches_.Add(new Touch { position = at, phase = phase }); }
        public static void Press(string key) { down.Add(key); held.Add(key); }
        public static void Release(string key) { up.Add(key); held.Remove(key); }
        internal static void EndFrame() { touches_.Clear(); down.Clear(); up.Clear(); }
        internal static void Reset() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public static class Screen
    {
        static int[] Size() { return Settings.Get("GAME_SCREEN", "1080x1920").Split('x').Select(int.Parse).ToArray(); }
        public static int width { get { return Size()[0]; } }
        public static int height { get { return Size()[1]; } }
        public static ScreenOrientation orientation;
    }

    public enum SystemLanguage { English, Turkish, German, Spanish, French, Italian, Dutch, Polish, Russian, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class Application
    {
        /// <summary>The setting GAME_LANGUAGE; a language outside the list is Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(Settings.Get("GAME_LANGUAGE", "English"), true, out SystemLanguage l) && Enum.IsDefined(l) ? l : SystemLanguage.Unknown; }
        }
        /// <summary>
        /// Always reports a local network, unlike Unity, which reports the device's real state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Only prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("open " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string file;
        static Dictionary<string, JsonElement> Data()
        {
            string f = Path.Combine(Settings.DataFolder, "playerprefs.json");
            if (data == null || file != f)
            {
                file = f;
                data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(f)) : new Dictionary<string, JsonElement>();
            }
            return data;
        }
        static void Set(string key, object v)
        {
            Data()[key] = JsonSerializer.SerializeToElement(v);
            // Each set writes the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Save();
        }
        static void Save()
        {
            Directory.CreateDirectory(Settings.DataFolder);
            File.WriteAllText(file, JsonSerializer.Serialize(data));
        }
        /// <summary>
        /// Any stored number is read and truncated, so a key set by SetFloat as 2.7 gives 2 here;
        /// in Unity, GetInt on a float key returns the default.
        /// </summary>
        public static int GetInt(string key, int d = 0) { return Data().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : d; }
        public static float GetFloat(string key, float d = 0) { return Data().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : d; }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static void DeleteKey(string key) { if (Data().Remove(key)) Save(); }
        /// <summary>Host side: forget the cache, e.g. after the data folder setting changed.</summary>
        public static void Reload() { data = null; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f).Select(f =>
            {
                var o = (Object)JsonSerializer.Deserialize(File.ReadAllText(f), type, options);
                o.name = Path.GetFileNameWithoutExtension(f);
                return o;
            }).Where(type.IsInstanceOfType).ToArray();
        }
        /// <summary>Blank art named after its path.</summary>
        public static T Load<T>(string path) where T : Sprite, new() { return new T { name = path }; }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Host.AllObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    /// <summary>Blank art: a sprite is only its name.</summary>
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Font : Object { public Material material = new Material(); }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until set back by hand and nothing is heard; in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    /// <summary>Keeps its parameters; a scene builder may attach what a clip would do to a trigger.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly Dictionary<string, Action<Animator>> clips = new Dictionary<string, Action<Animator>>();
        public void SetTrigger(string n) { parameters[n] = true; if (clips.TryGetValue(n, out var a)) a(this); }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public bool GetBool(string n) { return parameters.TryGetValue(n, out var v) && v is bool b && b; }
    }

    public class Renderer : Component { public Material sharedMaterial; public int sortingOrder; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public enum TextAnchor { UpperLeft, MiddleCenter }
    public class TextMesh : Component
    {
        public string text; public Font font; public TextAnchor anchor; public int fontSize; public Color color;
        internal void Init() { if (gameObject.GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>(); }
    }
    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main { get { var g = GameObject.FindWithTag("MainCamera"); return g == null ? Object.FindObjectOfType<Camera>() : g.GetComponent<Camera>(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>Screen and world are one to one.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public void ResetAspect() { }
    }

    public class Collider : Component { }
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool OverlapPoint(Vector2 p)
        {
            Vector2 c = (Vector2)transform.position + offset;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
        internal bool Overlaps(Collider2D o)
        {
            Vector2 a = (Vector2)transform.position + offset, b = (Vector2)o.transform.position + o.offset;
            return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y;
        }
    }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>Hits the enabled Collider2D whose box holds the point, among the layers of the mask; the topmost (last made) wins.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1)
        {
            // direction and distance are ignored: only a box holding origin is hit, whereas Unity
            // casts along direction up to distance and reports the first collider the ray meets.
            var hit = Object.FindObjectsOfType<Collider2D>().LastOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin));
            return new RaycastHit2D { collider = hit, point = origin };
        }

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        /// <summary>Sends OnTriggerEnter2D/OnTriggerExit2D to both sides of trigger pairs that began or stopped overlapping.</summary>
        internal static void Simulate()
        {
            var all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Pair(p, "OnTriggerEnter2D");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Pair(p, "OnTriggerExit2D");
            touching.Clear(); touching.UnionWith(now);
        }
        static void Pair((Collider2D a, Collider2D b) p, string message)
        {
            foreach (var c in p.a.gameObject.GetComponents<MonoBehaviour>()) Host.Send(c, message, p.b);
            foreach (var c in p.b.gameObject.GetComponents<MonoBehaviour>()) Host.Send(c, message, p.a);
        }
    }

    /// <summary>No network: completes at once with a blank texture.</summary>
    public class WWW : CustomYieldInstruction
    {
        public string url;
        public WWW(string url) { this.url = url; }
        public Texture2D texture { get { return new Texture2D { name = url }; } }
    }
}
