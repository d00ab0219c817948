// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): a plain in-memory scene that the scripts run in. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        private string objectName;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.objectName : objectName; }
            set { if (this is Component c) c.go.objectName = value; else objectName = value; }
        }

        public int GetInstanceID() { return id; }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name; }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = nextId++;
            copy.destroyed = false;
            return copy;
        }

        /// <summary>Lets a stand-in component give its copy its own state after Instantiate.</summary>
        internal virtual void OnCloned() { }

        public static Object FindObjectOfType(Type type)
        {
            return Host.SceneComponents().FirstOrDefault(c => type.IsInstanceOfType(c) && c.go.active);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) { return Host.Instantiate(original); }

        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static void DestroyObject(Object obj) { Host.Destroy(obj); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool keep;
        public string tag = "Untagged";
        public bool active { get; set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Host.Register(this);
        }

        // Used by Instantiate: a copy gets its own Transform.
        internal GameObject(GameObject source)
        {
            name = source.name;
            tag = source.tag;
            active = source.active;
            transform = new Transform();
            transform.go = this;
            transform.localPosition = source.transform.localPosition;
            transform.localRotation = source.transform.localRotation;
            transform.localScale = source.transform.localScale;
            components.Add(transform);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (inScene) Host.QueueAwake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (active && GetComponent(type) is Component own) return own;
            foreach (Transform child in transform.children)
                if (child.go.GetComponentInChildren(type) is Component found) return found;
            return null;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.go.SetActiveRecursively(state);
        }

        /// <summary>Calls the named method on every script of this object (how the host hands over physics events).</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList()) Host.Send(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            if (rootOnly) name = name.Substring(1);
            // The name is matched whole, apart from a leading slash, which limits the match to
            // root objects. Unity reads any further slashes as a path down the hierarchy, and this
            // stub does not.
            return Host.SceneObjects().FirstOrDefault(g => g.active && g.name == name && (!rootOnly || g.transform.parent == null));
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, whereas Unity throws for an
            // unknown tag.
            return Host.SceneObjects().Where(g => g.active && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            // Only a parameterless method is looked up. If none matches, method is null and Invoke
            // throws, whereas Unity logs an error and does not start a coroutine.
            var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position carries over to the new parent. Unity also keeps the
                // world rotation and scale, which stay as local values here.
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            // World position is the parent's position plus localPosition. Unity also applies the
            // parent's rotation and scale, so results differ under a rotated or scaled parent.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
