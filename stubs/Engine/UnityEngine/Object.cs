// Stand-in for Unity's scene objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a real GameObject/Transform hierarchy and component lifecycle.
// Prefabs are missing art: an object made from one is blank, and a component or child that code
// looks up on it is made on first lookup and kept, as the prefab would have carried it.
// The frame loop that calls Start/Update, coroutines and Invoke is run by stubs/Player through
// PlayerLoop; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) { PlayerLoop.After(t, () => Destroy(obj)); return; }
            // Destruction happens at once in this stub, in the middle of the frame, unlike Unity,
            // which delays it until after the current Update loop.
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            obj.destroyed = true;
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, which moves the object to a scene kept across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Clone(original, null);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object Instantiate(Object original) { return Clone(original, null); }

        // A copy of a GameObject copies its hierarchy and its components' fields, as a prefab
        // instance does.
        static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) return go.CloneTree(parent);
            if (original is Component c)
            {
                GameObject copy = c.gameObject.CloneTree(parent);
                return copy.components.First(x => x.GetType() == c.GetType());
            }
            // Any other Object comes back uncloned in this stub, unlike Unity, which returns a new
            // copy.
            return original;
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;
        /// <summary>Made from a prefab of missing art.</summary>
        internal bool blank;
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            // Only this object's own behaviours get OnEnable or OnDisable in this stub, unlike
            // Unity, which also calls them on the behaviours of its children.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (value) b.Enable(); else b.Call("OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            // A RectTransform takes the place of the object's Transform, as in Unity.
            if (c is Transform t && components.Count > 0 && components[0] is Transform old && !(old is RectTransform))
            {
                t.TakePlaceOf(old);
                components[0] = c;
                return c;
            }
            components.Add(c);
            if (c is MonoBehaviour b) b.Awake0();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (!components.Remove(c)) return;
            if (c is MonoBehaviour b) { if (_active && b.enabled) b.Call("OnDisable"); b.Call("OnDestroy"); PlayerLoop.Forget(b); }
            c.destroyed = true;
        }

        public T GetComponent<T>()
        {
            T c = components.OfType<T>().FirstOrDefault();
            if (c == null && blank && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) c = (T)(object)AddComponent(typeof(T));
            return c;
        }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/")) return All.FirstOrDefault(g => g.transform.parent == null && !g.destroyed && g.name == name.Split('/')[0])?.transform.Find(name.Substring(name.IndexOf('/') + 1))?.gameObject;
            return All.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            transform.SetParent(null);
            foreach (Component c in components.ToList()) RemoveComponent(c);
            All.Remove(this);
            destroyed = true;
        }

        internal GameObject CloneTree(Transform parent)
        {
            // A name already ending in (Clone) is kept in this stub, unlike Unity, which appends
            // another (Clone).
            GameObject copy = new GameObject(name.EndsWith("(Clone)") ? name : name + "(Clone)");
            copy.blank = blank;
            copy.layer = layer;
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                {
                    // Every instance field is copied by reference, private and non-serialized ones
                    // included, unlike Unity, which copies serialized fields only and repoints
                    // references to objects inside the copied hierarchy at their copies.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, f.GetValue(c));
                }
                n.gameObject = copy;
                n.name = copy.name;
                copy.components.Add(n);
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(copy.transform).name = child.name;
            copy._active = _active;
            foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>().ToList()) b.Awake0();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        /// <summary>
        /// includeInactive is ignored and inactive objects are always searched, unlike Unity, which
        /// skips them unless it is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in gameObject.components.ToList())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A message that no component handles is dropped silently in this stub, unlike
                // Unity, which by default logs an error for a missing receiver.
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) b.Enable(); else b.Call("OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool awoken;

        internal void Call(string method)
        {
            MethodInfo m = null;
            for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) return;
            object r = m.Invoke(this, null);
            if (r is IEnumerator e) StartCoroutine(e);
        }

        internal void Awake0()
        {
            if (awoken || !gameObject.activeInHierarchy) return;
            awoken = true;
            Call("Awake");
            if (enabled) Enable();
        }

        internal void Enable()
        {
            if (!awoken) { Awake0(); return; }
            Call("OnEnable");
            PlayerLoop.Track(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time, -1f); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            // Only world position is kept in this stub, not world rotation and scale, unlike
            // Unity, which keeps all three when worldPositionStays is true.
            if (worldPositionStays) position = world;
        }

        /// <summary>Missing art: a blank object makes blank children up to index.</summary>
        public Transform GetChild(int index)
        {
            while (children.Count <= index && gameObject.blank) new GameObject("child" + children.Count) { blank = true }.transform.SetParent(this, false);
            return children[index];
        }

        public bool IsChildOf(Transform parentTransform)
        {
            for (Transform t = this; t != null; t = t._parent) if (t == parentTransform) return true;
            return false;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null && t.gameObject.blank)
                {
                    GameObject made = new GameObject(part) { blank = true };
                    made.transform.SetParent(t, false);
                    next = made.transform;
                }
                t = next;
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        /// <summary>
        /// Adds the offset in parent space and ignores this transform's rotation, unlike Unity,
        /// whose default Space.Self moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }

        internal void TakePlaceOf(Transform old)
        {
            CopyFrom(old);
            _parent = old._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
            foreach (Transform child in old.children) { child._parent = this; children.Add(child); }
        }

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        /// <summary>
        /// Inactive objects are searched too in this stub, unlike Unity, which returns components
        /// only from active GameObjects here.
        /// </summary>
        public new T GetComponentInChildren<T>()
        {
            T c = gameObject.GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in children)
            {
                c = child.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public new T[] GetComponentsInChildren<T>()
        {
            List<T> all = gameObject.components.OfType<T>().ToList();
            foreach (Transform child in children) all.AddRange(child.GetComponentsInChildren<T>());
            // Missing art: a blank object (not inside another) that has none makes one, as GetComponent does.
            if (all.Count == 0 && gameObject.blank && (_parent == null || !_parent.gameObject.blank))
            {
                T made = gameObject.GetComponent<T>();
                if (made != null) all.Add(made);
            }
            return all.ToArray();
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Corners are position plus sizeDelta, with position taken as the lower-left corner and
        /// pivot, anchors, rotation and scale ignored, unlike Unity.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position;
            fourCornersArray[0] = p;
            fourCornersArray[1] = p + new Vector3(0, sizeDelta.y, 0);
            fourCornersArray[2] = p + new Vector3(sizeDelta.x, sizeDelta.y, 0);
            fourCornersArray[3] = p + new Vector3(sizeDelta.x, 0, 0);
        }
    }
}
