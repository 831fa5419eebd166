// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour.
// Not the real engine: a plain object model with the lifecycle messages the game's scripts rely on
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), found by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal int id = ++lastId;
        private static int lastId;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;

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
        public override string ToString() => name;

        /// <summary>Destroyed at the end of this frame (or after t seconds), as Unity does.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            if (t > 0f) Engine.DestroyLater(obj, t); else Engine.pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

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

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position; t.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";
        public int layer;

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
        public bool CompareTag(string t) => tag == t;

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
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Engine.Below(this).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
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
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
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
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.Where(c => c.owner == this && c.routine == routine).ToList().ForEach(c => c.stopped = true);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }
}
