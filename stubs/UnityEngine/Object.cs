// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform), written from how the game's scripts call it. Not Unity's code: the frame loop,
// messages and physics behind it live in World.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => World.Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0f) => World.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => World.Keep(target);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in World.Live())
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, kept, asset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            World.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active
            && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> before = World.ActiveTree(this);
            active = value;
            World.ActiveChanged(this, before);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        /// <summary>Adds a component while a scene is built; it wakes with the scene.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // The component is only attached here. Unity instead calls Awake and OnEnable on a new
            // MonoBehaviour inside AddComponent when its object is active.
            T c = new T();
            Attach(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.Live())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in World.Live())
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it sends no OnEnable or OnDisable message, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Calls the named method (private too) and runs its first step at once.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (!gameObject.activeInHierarchy) return null;
            object[] args = value == null ? Array.Empty<object>() : new[] { value };
            if (!(World.Call(this, methodName, args) is IEnumerator routine)) return null;
            var co = new Coroutine { owner = this, methodName = methodName, routine = routine };
            coroutines.Add(co);
            World.Resume(co);
            return co;
        }

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(co => co.methodName == methodName);
        public void StopAllCoroutines() => coroutines.Clear();
        public void Invoke(string methodName, float time) => World.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => World.CancelInvoke(this);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;

        public Transform parent => parentTransform;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        /// <summary>
        /// There is no scale, so a world position is only the parent's position plus the parent's
        /// rotation applied to the local position. Unity also applies the parents' scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * localPos;
            set => localPos = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : parent.rotation.Inverse * value;
        }

        /// <summary>Moves along the object's own rotated axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Keeps the world position and rotation, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
