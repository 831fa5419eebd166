// Part of the stand-in for the Unity engine: the host that plays the engine's part for the example
// and the tests. It builds scenes, runs frames on a simulated clock, sends contacts between
// overlapping colliders, feeds the mouse, keys, axes and acceleration, and starts everything afresh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>An exception in a script's message stops the frame (Unity would log it and go on).</summary>
        public static bool Strict = true;
        /// <summary>Seconds a frame lasts unless said otherwise.</summary>
        public static float frameTime = 0.02f;
        /// <summary>Where PlayerPrefs keeps its file.</summary>
        public static string PrefsFolder { get; private set; } = NewPrefsFolder();
        /// <summary>The build's scene list, for loads by index.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        /// <summary>Every scene load ("+Name" when additive) and unload ("-Name"), in order.</summary>
        public static readonly List<string> sceneLog = new List<string>();
        public static IReadOnlyList<string> LoadedScenes => SceneManager.loaded.Select(s => s.name).ToList();

        private static readonly Dictionary<(Collider2D, Collider2D, bool), bool> contacts = new Dictionary<(Collider2D, Collider2D, bool), bool>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static string startScene = "Main";

        private static string NewPrefsFolder() => Path.Combine(Path.GetTempPath(), "unity-standin", Guid.NewGuid().ToString("N"));

        /// <summary>A clean slate: no objects, empty PlayerPrefs in a new folder (or the one given), the
        /// clock at zero, nothing pressed, and only the start scene loaded.</summary>
        public static void Reset(string scene = "Main", string prefsFolder = null)
        {
            TearDown();
            PrefsFolder = prefsFolder ?? NewPrefsFolder();
            PlayerPrefs.Reload();
            Start(scene);
        }

        /// <summary>The game quits (PlayerPrefs saved, every object destroyed) and starts again on the
        /// same PlayerPrefs, in the given scene or the last start scene.</summary>
        public static void Restart(string scene = null)
        {
            PlayerPrefs.Save();
            TearDown();
            PlayerPrefs.Reload();
            Start(scene ?? startScene);
        }

        private static void Start(string scene)
        {
            startScene = scene;
            SceneManager.loaded.Clear();
            SceneManager.loaded.Add(new Scene { name = scene, buildIndex = buildScenes.IndexOf(scene) });
        }

        private static void TearDown()
        {
            for (int i = 0; i < 3 && Engine.objects.Count > 0; i++)
                foreach (GameObject go in Engine.objects.Where(g => g.transform.parent == null).ToList()) Engine.DestroyNow(go);
            foreach (GameObject go in Engine.objects) go.destroyed = true;
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            Engine.deferred = null;
            contacts.Clear();
            nextFrame.Clear();
            SceneManager.operations.Clear();
            sceneLog.Clear();
            Time.Reset();
            Input.Reset();
            Debug.lines.Clear();
            Handheld.vibrations = 0;
            AudioListener.volume = 1f;
            EventSystem.pointerOverUI = false;
        }

        /// <summary>Builds objects as a loaded scene holds them: Awake and OnEnable run once the build is
        /// done, after the fields are wired, in the order the components were added.</summary>
        public static void Build(Action build)
        {
            var outer = Engine.deferred;
            Engine.deferred = new List<Component>();
            try { build(); }
            finally
            {
                List<Component> added = Engine.deferred;
                Engine.deferred = outer;
                if (outer != null) outer.AddRange(added);
                else foreach (Component c in added) Engine.Wake(c);
            }
        }

        /// <summary>One frame: clock, scene loads, Start, contacts, UI events, Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, destruction; then the frame's input is spent.</summary>
        public static void Frame(float seconds = -1)
        {
            float dt = seconds < 0 ? frameTime : seconds;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (AsyncOperation op in SceneManager.operations.ToList()) op.Tick();
            SceneManager.operations.RemoveAll(o => o.isDone);

            foreach (MonoBehaviour b in Engine.Live().Where(b => !b.started))
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Engine.Send(b, "Start"); }

            Contacts();

            List<Action> events = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in events) a();

            foreach (MonoBehaviour b in Engine.Live()) if (b.started && b.isActiveAndEnabled) Engine.Send(b, "Update");
            Engine.ResumeCoroutines(false);
            foreach (MonoBehaviour b in Engine.Live()) if (b.started && b.isActiveAndEnabled) Engine.Send(b, "LateUpdate");
            Engine.ResumeCoroutines(true);

            foreach (Object o in Engine.pendingDestroy.ToList()) Engine.DestroyNow(o);
            Engine.pendingDestroy.Clear();

            Input.EndFrame();
            EventSystem.pointerOverUI = false;
        }

        /// <summary>Runs frames until the given seconds of real time have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            do Frame(); while (Time.unscaledTime < end);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        private static void Contacts()
        {
            List<Collider2D> live = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live).ToList();
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    var key = (a, b, a.isTrigger || b.isTrigger);
                    now.Add(key);
                    bool stay = contacts.ContainsKey(key);
                    if (!stay) contacts[key] = true;
                    Contact(key, stay ? "Stay" : "Enter");
                }
            foreach (var key in contacts.Keys.Where(k => !now.Contains(k)).ToList())
            {
                contacts.Remove(key);
                Contact(key, "Exit");
            }
        }

        private static void Contact((Collider2D a, Collider2D b, bool trigger) key, string phase)
        {
            Tell(key.a, key.b, key.trigger, phase);
            Tell(key.b, key.a, key.trigger, phase);
        }

        private static void Tell(Collider2D own, Collider2D other, bool trigger, string phase)
        {
            if (own.destroyed || !own.gameObject.activeInHierarchy) return;
            object arg = trigger ? (object)other : new Collision2D { collider = other, otherCollider = own };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (Component c in own.gameObject.components.ToList()) Engine.Send(c, message, arg);
        }

        // ---- input for the coming frame ----

        /// <summary>A mouse click at a world point (screen point = world point): the button goes down in
        /// one frame and up in the next. overUI says the click lands on UI.</summary>
        public static void Click(Vector2 point, bool overUI = false)
        {
            MouseDown(point, overUI);
            Frame();
            MouseUp(overUI);
            Frame();
        }

        /// <summary>A click on the middle of the object's collider (or its position).</summary>
        public static void Click(GameObject target, bool overUI = false)
        {
            Collider2D c = target.GetComponent<Collider2D>();
            Click(c != null ? c.center : (Vector2)target.transform.position, overUI);
        }

        public static void MouseDown(Vector2 point, bool overUI = false)
        {
            Input.mousePosition = point;
            Input.down[0] = Input.held[0] = true;
            EventSystem.pointerOverUI = overUI;
        }

        public static void MouseUp(bool overUI = false)
        {
            Input.up[0] = true;
            Input.held[0] = false;
            EventSystem.pointerOverUI = overUI;
        }

        /// <summary>Moves the mouse (held or not) for the coming frames.</summary>
        public static void MouseMove(Vector2 point) => Input.mousePosition = point;

        /// <summary>The EventSystem's press on a UI object: down in one frame, then up and click in the
        /// next, with the pointer over UI.</summary>
        public static void Press(GameObject target)
        {
            PointerDown(target);
            Frame();
            PointerUp(target);
            Frame();
        }

        public static void PointerDown(GameObject target)
        {
            MouseDown(target.transform.position, true);
            nextFrame.Add(() => Dispatch<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e)));
        }

        public static void PointerUp(GameObject target)
        {
            MouseUp(true);
            nextFrame.Add(() =>
            {
                Dispatch<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
                Dispatch<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
            });
        }

        /// <summary>As the EventSystem: the first object up from the target that handles the event gets
        /// it, on each of its active and enabled handlers.</summary>
        private static void Dispatch<T>(GameObject target, Action<T, PointerEventData> send)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<Component> handlers = t.gameObject.components.Where(c => c is T && c is Behaviour b && b.isActiveAndEnabled).ToList();
                if (!t.gameObject.activeInHierarchy || handlers.Count == 0) continue;
                var data = new PointerEventData(EventSystem.current);
                foreach (Component c in handlers)
                {
                    try { send((T)(object)c, data); }
                    catch (Exception e) { Engine.Report(e); }
                }
                return;
            }
        }

        /// <summary>Typing into a field: its text is what was typed (a field that is not interactable
        /// takes none), then a frame runs.</summary>
        public static void Type(InputField field, string text)
        {
            if (field.interactable) field.text = text;
            Frame();
        }

        /// <summary>Sets a field as a loaded scene does: only a public or [SerializeField] field.</summary>
        public static void Serialized(Object target, string field, object value)
        {
            var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f == null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) throw new ArgumentException(field + " is not serialized");
            f.SetValue(target, value);
        }

        /// <summary>A key goes down in the coming frame.</summary>
        public static void Key(KeyCode key) => Input.keysDown.Add(key);
        /// <summary>An input axis ("Horizontal", "Vertical") holds this value until changed.</summary>
        public static void Axis(string name, float value) => Input.axes[name] = value;
        public static void Acceleration(Vector3 value) => Input.acceleration = value;
    }
}
