// Stand-in for Unity's runtime services: Time (a fixed step per frame), Debug (prints to
// stderr), Application, Screen, Input, PlayerPrefs (kept in a JSON file), Resources (reads the
// files under the build's Resources folder; a prefab path gives a blank GameObject, the art is
// missing) and Camera (a plain orthographic mapping, a perspective camera's at the default size's
// scale; nothing is drawn).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Everything here runs synchronously inside the process. Settings are fixed values or files on
    /// disk, and Camera maps world to screen from its position and size alone.
    /// </summary>
    public static class Time
    {
        /// <summary>Seconds one frame lasts before timeScale.</summary>
        public const float FrameStep = 1f / 30f;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get { return (float)(DateTime.Now - started).TotalSeconds; } }
        static readonly DateTime started = DateTime.Now;

        internal static void Advance()
        {
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// These bodies are empty here; Unity draws these lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>The folder PlayerPrefs and saved files go to: $UNITY_PERSISTENT_DATA or ./persistent.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1334; } }
        public static int height { get { return 750; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// A value saved with SetString that parses as a number reads back as an int here; Unity
        /// keeps ints and strings apart and returns the default in that case.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        /// <summary>
        /// Each set rewrites the whole JSON file at once; Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The game's data folder, copied next to the build.</summary>
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset loads at once and the request comes back already finished; Unity loads in
            // the background over later frames.
            return new ResourceRequest { asset = Load<T>(path), isDone = true };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (assets.TryGetValue(key, out Object cached)) return cached;
            Object asset;
            if (type == typeof(TextAsset))
            {
                string file = null;
                foreach (string ext in new[] { "", ".json", ".txt", ".bytes", ".xml" })
                {
                    if (File.Exists(Path.Combine(Root, path + ext))) { file = Path.Combine(Root, path + ext); break; }
                }
                if (file == null) return null;
                asset = new TextAsset { text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
            }
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                // Any path gives this blank GameObject, even one with no file behind it; Unity
                // returns null for a missing asset.
                GameObject prefab = new GameObject(Path.GetFileName(path)) { blank = true };
                GameObject.All.Remove(prefab);
                asset = prefab;
            }
            else
            {
                // Any other type gives a new empty instance whatever the path; Unity returns null
                // when nothing is found.
                asset = (Object)Activator.CreateInstance(type);
            }
            asset.name = Path.GetFileName(path);
            assets[key] = asset;
            return asset;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
    }

    public static class GeometryUtility
    {
        /// <summary>The camera's view box (the plain orthographic mapping of Camera), as six planes facing inwards.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 min = camera.ScreenToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
            Vector3 max = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, camera.farClipPlane));
            return new[]
            {
                new Plane(Vector3.right, min), new Plane(-Vector3.right, max),
                new Plane(Vector3.up, min), new Plane(-Vector3.up, max),
                new Plane(Vector3.forward, min), new Plane(-Vector3.forward, max),
            };
        }

        /// <summary>True when the box is not wholly behind any of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 v = new Vector3(p.normal.x >= 0 ? bounds.max.x : bounds.min.x, p.normal.y >= 0 ? bounds.max.y : bounds.min.y, p.normal.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(v) < 0) return false;
            }
            return true;
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    /// <summary>No device screen: a full-screen movie is logged and ends at once.</summary>
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The size a camera starts with; a perspective camera maps at its scale (below).</summary>
        const float DefaultSize = 5f;

        public float orthographicSize = DefaultSize;
        public bool orthographic = true;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public float depth;

        /// <summary>The scene's first camera named "Main Camera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.All)
                {
                    Camera c = g.GetComponent<Camera>();
                    // The camera is picked by the name "Main Camera" and its enabled flag is
                    // ignored; Unity picks an enabled camera tagged MainCamera.
                    if (c != null && g.name == "Main Camera") return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Screen pixels a world unit: an orthographic camera's by its size; a perspective camera
        /// has no projection of its own here and maps at the default size's scale, whatever size
        /// was left on it (in Unity a perspective camera's size counts for nothing).
        /// </summary>
        float PixelsPerUnit { get { return Screen.height / (2f * (orthographic ? orthographicSize : DefaultSize)); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Only the camera's position counts here; its rotation is ignored, unlike in Unity.
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + d.y * PixelsPerUnit, d.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return transform.position + new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit, (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
        }

        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward); }
    }
}
