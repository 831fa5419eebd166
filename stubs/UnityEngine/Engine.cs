// Stand-in for the Unity engine's player loop. Not the real engine: it keeps the scene's objects,
// sends the lifecycle and contact messages by name, and resumes coroutines. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        /// <summary>While the host builds a scene, Awake waits until the scene is complete, as in a loaded scene.</summary>
        internal static List<Component> deferred;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return messages[(type, name)] = found;
        }

        /// <summary>Calls the message if the component's class has it; a returned IEnumerator runs as a coroutine (Start).</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return false;
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return true; }
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            return true;
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            // When EngineHost.Strict is set, the exception is rethrown to whoever sent the message
            // or stepped the coroutine. Unity instead only logs exceptions from script messages
            // and coroutines and carries on with the frame.
            if (EngineHost.Strict) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
        }

        internal static void Added(Component c)
        {
            if (deferred != null) { deferred.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static IEnumerable<GameObject> Below(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Below(child.gameObject)) yield return g;
        }

        internal static List<Component> LiveBelow(GameObject go) =>
            Below(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.awoken).ToList();

        internal static void Activate(GameObject go)
        {
            if (deferred != null || !go.activeInHierarchy) return;
            foreach (GameObject g in Below(go).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static void Deactivate(List<Component> wereLive)
        {
            foreach (Component c in wereLive)
            {
                if (c.gameObject.activeInHierarchy) continue;
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour b && b.enabled) Send(c, "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Below(go).Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                    g.transform.destroyed = g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
                return;
            }
            var comp = (Component)obj;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            bool live = comp.awoken && comp.gameObject.activeInHierarchy;
            if (comp is MonoBehaviour mb) StopCoroutines(mb);
            if (live && comp is Behaviour b && b.enabled) Send(comp, "OnDisable");
            if (comp.awoken) Send(comp, "OnDestroy");
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner)) c.stopped = true;
        }

        /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { co.done = true; Report(e); return; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.waitScaled = co.waitReal = -1; co.waitFor = null; co.endOfFrame = false; co.op = null;
            switch (y)
            {
                case WaitForSeconds w: co.waitScaled = Time.time + w.seconds; break;
                case WaitForSecondsRealtime w: co.waitReal = Time.unscaledTime + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; break;
                case Coroutine c: co.waitFor = c; break;
                case IEnumerator e: co.waitFor = StartCoroutine(co.owner, e); break;
                case AsyncOperation op: co.op = op; break;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.waitScaled >= 0 && Time.time < co.waitScaled - 1e-5f) return false;
            if (co.waitReal >= 0 && Time.unscaledTime < co.waitReal - 1e-5f) return false;
            if (co.waitFor != null && !co.waitFor.done && !co.waitFor.stopped) return false;
            if (co.op != null && !co.op.isDone) return false;
            return true;
        }

        internal static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.stopped || co.done || co.endOfFrame != endOfFrame || co.owner.destroyed) continue;
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.stopped || c.done || c.owner.destroyed);
        }

        internal static List<MonoBehaviour> Live() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                   .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();

        /// <summary>Copies an object with its children and components; references inside the copied
        /// hierarchy point at the copies, as Unity's Instantiate does.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            List<Component> outer = deferred;
            deferred = new List<Component>();
            CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            List<Component> woken = deferred;
            deferred = outer;
            if (outer != null) outer.AddRange(woken);
            else foreach (Component c in woken) if (c.gameObject.activeInHierarchy) Wake(c);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""), source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity's Instantiate copies only serialized fields and gives the clone its
                    // own copies of serialized lists and arrays. This stub copies every field not
                    // marked NonSerialized, private fields without SerializeField included, so a
                    // reference-type value such as a List ends up shared by the original and the
                    // clone.
                    if (f.IsNotSerialized) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    f.SetValue(to, v);
                }
        }
    }

    /// <summary>
    /// Unlike Unity, where Coroutine derives from YieldInstruction, this stub's Coroutine is a
    /// plain class.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped, endOfFrame;
        internal float waitScaled = -1, waitReal = -1;
        internal Coroutine waitFor;
        internal AsyncOperation op;
    }

    public class YieldInstruction { }
    /// <summary>Waits in scaled time, so it stalls while Time.timeScale is 0.</summary>
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
