// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour.
// Not the real engine: a plain object model with the lifecycle messages the game's scripts rely on
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), found by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal int id = ++lastId;
        private static int lastId;

        public virtual string name { get => objectName; set => objectName = value; }

        private static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
        public override int GetHashCode() => id;
        /// <summary>
        /// Unity's ToString adds the type after the name, as in "Cube (UnityEngine.GameObject)".
        /// This stub gives the name alone.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Destroyed at the end of this frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        /// <summary>
        /// The tag is a plain field that takes any string. Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (types.Contains(typeof(RectTransform))) AddComponent<RectTransform>(); else AddComponent<Transform>();
            foreach (Type t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            List<Component> before = value ? null : Engine.LiveBelow(this);
            active = value;
            if (value) Engine.Activate(this); else Engine.Deactivate(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && transform != null && !(transform is RectTransform))
            {
                // UI objects swap their Transform for a RectTransform, keeping its place.
                var rt = new RectTransform();
                rt.Attach(this);
                rt.CopyFrom(transform);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(type) && transform != null) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is Transform t) transform = t;
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
