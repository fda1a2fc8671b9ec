// Stand-in for Unity's built-in components and assets (renderers, materials, animators,
// particle systems, physics bodies, text meshes). Nothing is drawn: they keep the values scripts
// set on them; the only simulation is that bodies move by their velocity and touch box triggers
// (Physics.Simulate).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public enum TextureFormat { RGB24, ARGB32 }

    public class Texture : Object { }

    /// <summary>An image in memory; nothing is drawn, so a screen read reads nothing.</summary>
    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>Nothing is rendered, so there is no image to encode.</summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class RuntimeAnimatorController : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;
        public float normalizedTime { get { return time; } }
        public bool IsName(string name) { return hash == name.GetHashCode(); }
    }

    public class Animator : Behaviour
    {
        string state = string.Empty;
        float startedAt;
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void Play(string stateName) { state = stateName; startedAt = Time.time; }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }

        /// <summary>The state last played; with no clips, a state's one play lasts one second.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { hash = state.GetHashCode(), time = (Time.time - startedAt) * speed };
        }
    }

    /// <summary>No audio device: stopping is only logged.</summary>
    public class AudioSource : Behaviour
    {
        public void Stop() { Debug.Log("AudioSource " + name + ": stopped"); }
    }

    public class ParticleSystem : Component
    {
        public struct CollisionModule
        {
            public void SetPlane(int index, Transform transform) { }
        }

        public CollisionModule collision { get { return new CollisionModule(); } }
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>Unity's ForceMode.Force on a body of mass 1: the force acts for one physics step of 0.02 s.</summary>
        public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * 0.02f; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<(Rigidbody, BoxCollider)> touching = new HashSet<(Rigidbody, BoxCollider)>();

        /// <summary>
        /// One physics step, run by PlayerLoop each frame: every active body moves by its velocity,
        /// and a body whose position comes into another object's enabled trigger BoxCollider gets
        /// OnTriggerEnter(that collider) on its scripts.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject g in GameObject.All)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c is BoxCollider box && box.enabled && box.isTrigger) boxes.Add(box);
                    else if (c is Rigidbody body) bodies.Add(body);
                }
            }
            // An inactive body (a despawned bullet) touches nothing: it enters again when it comes back.
            touching.RemoveWhere(pair => !bodies.Contains(pair.Item1));
            foreach (Rigidbody body in bodies)
            {
                body.transform.position += body.velocity * dt;
                Vector3 p = body.transform.position;
                foreach (BoxCollider box in boxes)
                {
                    if (box.gameObject == body.gameObject) continue;
                    Vector3 c = box.transform.position + box.center, e = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
                    bool inside = System.Math.Abs(p.x - c.x) <= e.x && System.Math.Abs(p.y - c.y) <= e.y;
                    if (!inside) { touching.Remove((body, box)); continue; }
                    if (touching.Add((body, box)) && body.gameObject.activeInHierarchy) body.SendMessage("OnTriggerEnter", box);
                }
            }
        }

        /// <summary>
        /// No physics scene: a ray hits the first enabled BoxCollider whose box it crosses. Only a
        /// collider an object carries counts (a ray makes none on missing art).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (GameObject g in GameObject.All)
            {
                BoxCollider box = g.components.OfType<BoxCollider>().FirstOrDefault();
                if (box == null || !box.enabled || !g.activeInHierarchy) continue;
                Vector3 c = g.transform.position + box.center, e = Vector3.Scale(box.size, g.transform.lossyScale) * 0.5f;
                if (System.Math.Abs(ray.origin.x - c.x) <= e.x && System.Math.Abs(ray.origin.y - c.y) <= e.y)
                {
                    hit.transform = g.transform;
                    return true;
                }
            }
            return false;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    /// <summary>
    /// Scenes are missing art: loading one records its name and makes a blank root object for
    /// each name its plain file Resources/Scenes/&lt;name&gt;.json lists (a JSON array); unloading
    /// destroys them.
    /// </summary>
    public static class SceneManager
    {
        static readonly System.Collections.Generic.List<string> loaded = new System.Collections.Generic.List<string> { "Main" };
        static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GameObject>> roots = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GameObject>>();
        static string active = "Main";

        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static Scene GetSceneByName(string name) { return loaded.Contains(name) ? new Scene { name = name } : new Scene(); }
        public static void SetActiveScene(Scene scene) { if (scene.name != null) active = scene.name; }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!loaded.Contains(name)) loaded.Add(name);
            TextAsset file = roots.ContainsKey(name) ? null : Resources.Load<TextAsset>("Scenes/" + name);
            if (file != null) roots[name] = new System.Collections.Generic.List<GameObject>(System.Array.ConvertAll(Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(file.text), n => new GameObject(n)));
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            loaded.Remove(scene.name);
            if (scene.name != null && roots.TryGetValue(scene.name, out var objects)) { objects.ForEach(o => Object.Destroy(o)); roots.Remove(scene.name); }
            if (active == scene.name) active = "Main";
            return new AsyncOperation { isDone = true };
        }
    }
}
