// Stand-in for the Unity engine's services that the scripts call: application, time, screen, input,
// cameras and ray casts, colliders, player prefs, resources, logging, GUI, sound and WWW. Plain
// in-memory versions; the host sets what a device would report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum KeyCode { Escape = 27, Menu = 319 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void OpenURL(string url) { Host.openedUrls.Add(url); }
        public static void Quit() { Host.quitRequested = true; Host.Log("Application.Quit"); }
        public static NetworkReachability internetReachability { get { return Host.reachability; } }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static RuntimePlatform platform { get { return Host.platform; } }
        /// <summary>
        /// A fixed string, unlike Unity, which reports the version of the running engine.
        /// </summary>
        public static string unityVersion { get { return "3.5 stand-in"; } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Same as deltaTime, unlike Unity, which averages recent frame times.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Always 1 and read-only, unlike Unity, where timeScale can be set and scales how fast
        /// time and deltaTime advance.
        /// </summary>
        public static float timeScale { get { return 1f; } }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            timeSinceLevelLoad += dt;
            frameCount++;
        }

        internal static void Reset() { time = deltaTime = timeSinceLevelLoad = 0; frameCount = 0; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class QualitySettings
    {
        public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        private static bool Touching { get { return (Host.platform == RuntimePlatform.IPhonePlayer || Host.platform == RuntimePlatform.Android) && (Host.mouseHeld || Host.mouseUp); } }
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Host.mouseUp; }
        public static Vector3 mousePosition { get { return Host.pointer; } }
        public static int touchCount { get { return Touching ? 1 : 0; } }
        public static Touch[] touches { get { return Touching ? new[] { GetTouch(0) } : new Touch[0]; } }

        public static Touch GetTouch(int index)
        {
            TouchPhase phase = Host.mouseDown ? TouchPhase.Began : Host.mouseUp ? TouchPhase.Ended : Host.pointerMoved ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { phase = phase, position = new Vector2(Host.pointer.x, Host.pointer.y) };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        private float? aspectSet;
        public float aspect { get { return aspectSet ?? (float)Screen.width / Screen.height; } set { aspectSet = value; } }
        public int pixelWidth { get { return Screen.width; } }

        public static Camera main
        {
            get
            {
                List<Camera> cams = Host.SceneComponents().OfType<Camera>().Where(c => c.go.active).ToList();
                // With no active camera tagged MainCamera this falls back to the first active
                // camera, unlike Unity, which returns null when no enabled camera has that tag.
                return cams.FirstOrDefault(c => c.go.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            // Always an orthographic mapping for a camera looking along +z: the orthographic flag
            // and the camera's rotation are ignored, unlike Unity, which projects with perspective
            // when orthographic is false. Example: at 480x320 with size 5 and aspect 1.5, screen x
            // 480 maps to cam.x + 7.5.
            return new Vector3(cam.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               cam.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 cam = transform.position;
            return new Vector3(((w.x - cam.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((w.y - cam.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - cam.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
            return new Ray(origin, new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active collider whose outline contains the ray's point (rays run along +z).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Host.SceneComponents().OfType<Collider>())
            {
                if (!c.go.active) continue;
                float? d = c.Hit(ray.origin);
                if (d.HasValue && d.Value < best)
                {
                    best = d.Value;
                    hitInfo = new RaycastHit { collider = c, distance = d.Value };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        internal virtual float? Hit(Vector3 origin) { return null; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override float? Hit(Vector3 origin)
        {
            Vector3 c = transform.position + center, s = transform.lossyScale;
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            if (Mathf.Abs(origin.x - c.x) < hx && Mathf.Abs(origin.y - c.y) < hy && c.z >= origin.z)
                return c.z - Mathf.Abs(size.z * s.z) / 2 - origin.z;
            return null;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override float? Hit(Vector3 origin)
        {
            Vector3 c = transform.position + center, s = transform.lossyScale;
            // Scales the radius by the larger of the x and y scales only, unlike Unity, which uses
            // the largest of all three axes.
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            float dx = origin.x - c.x, dy = origin.y - c.y;
            if (dx * dx + dy * dy < r * r && c.z >= origin.z) return c.z - r - origin.z;
            return null;
        }
    }

    public class Collision { }

    public class Rigidbody : Component
    {
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;
        /// <summary>
        /// Gives a new blank Material on first use, unlike Unity, which gives a copy of the
        /// renderer's shared material; a clone drops it and gets its own.
        /// </summary>
        public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
        internal override void OnCloned() { ownMaterial = null; }
    }

    /// <summary>Records each sound it is asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;
        public readonly List<(AudioClip clip, float volume, float pitch)> played = new List<(AudioClip, float, float)>();
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add((clip, volumeScale, pitch)); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost with the process, unlike Unity, which saves
        /// player prefs to disk.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>Text files under the program's Resources/ folder load as TextAssets; any texture is a blank placeholder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(Texture).IsAssignableFrom(systemTypeInstance)) return new Texture2D { name = path };
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path)
                : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true, unlike Unity, where it is false in release builds outside the editor.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Host.Log(string.Empty + message); }
        public static void LogWarning(object message) { Host.Log("Warning: " + message); }
        public static void LogError(object message) { Host.Log("Error: " + message); }
    }

    public static class GUI
    {
        public static readonly List<(Rect position, Texture image, Color color, int depth)> draws = new List<(Rect, Texture, Color, int)>();
        public static Color color { get; set; } = new Color(1, 1, 1, 1);
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image) { draws.Add((position, image, color, depth)); }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
        public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
    }

    /// <summary>There is no network here: a request fails at once.</summary>
    public class WWW
    {
        public string url { get; }
        public bool isDone { get { return true; } }
        public string error { get { return "no network"; } }
        public WWW(string url, WWWForm form) { this.url = url; Host.Log("WWW " + url + ": no network"); }
    }
}
