// Stand-in for the Unity engine: the frame loop, scenes, messages and input that the host drives (the engine's own player loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each Step is exactly one frame of this length, whatever real time passes; Unity's frame
        /// length follows real time.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool buildingTemplate;
        internal static int suspendWake;
        static double time, unscaledTime;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, int> sceneIndex = new Dictionary<string, int>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static string loadName;
        static int loadIndex = -1;
        static AsyncOperation loadOp;
        static bool loadPending;
        static GameObject mouseTarget;
        static readonly Queue<Action> later = new Queue<Action>();

        /// <summary>True once Quit has run.</summary>
        public static bool HasQuit { get; private set; }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => !g.destroyed && g.transform.m_parent == null).ToArray(); } }

        public static void RegisterScene(string name, Action setup) { RegisterScene(name, sceneIndex.TryGetValue(name, out int i) ? i : sceneIndex.Count, setup); }
        /// <summary>Registers a scene under a given build index (Application.loadedLevel).</summary>
        public static void RegisterScene(string name, int index, Action setup)
        {
            sceneIndex[name] = index;
            scenes[name] = setup;
        }

        public static void Boot(string sceneName)
        {
            Application.loadedLevelName = sceneName;
            Application.loadedLevel = sceneIndex[sceneName];
            scenes[sceneName]();
        }

        public static void Step()
        {
            Time.m_frameCount++;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && Live(mb))
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            MouseEvents();
            // FixedUpdate runs exactly once per Step, just before Update; Unity runs it zero or
            // more times per frame on its own fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            for (int n = later.Count; n > 0; n--)
                try { later.Dequeue()(); } catch (Exception e) { Debug.LogException(e); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!c.done && !mb.destroyed && c.frame != Time.m_frameCount && c.Ready()) c.Advance();
            Each("LateUpdate");
            ProcessDestroys();
            if (loadPending) Load();
            Input.EndFrame();
            time += FrameTime * Time.timeScale;
            unscaledTime += FrameTime;
            Time.m_time = (float)time;
            Time.m_unscaledTime = (float)unscaledTime;
        }

        /// <summary>Runs frames for that many seconds (unscaled, so a paused game still advances frames).</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i > 0 && !HasQuit; i--) Step();
        }

        /// <summary>Runs the action after this frame's Update, or the next frame's when Update is over (an SDK's answer on the main thread); its exception is logged.</summary>
        public static void Later(Action action) { later.Enqueue(action); }

        public static bool Tap(GameObject target)
        {
            Vector3? screen = ScreenPoint(target);
            if (screen == null) return false;
            Pointer(screen.Value, TouchPhase.Began, Vector2.zero);
            Step();
            Pointer(screen.Value, TouchPhase.Ended, Vector2.zero);
            Step();
            return true;
        }

        public static void Drag(GameObject from, GameObject to)
        {
            Vector3? a = ScreenPoint(from), b = ScreenPoint(to);
            if (a == null || b == null) return;
            Pointer(a.Value, TouchPhase.Began, Vector2.zero);
            Step();
            const int moves = 5;
            Vector3 prev = a.Value;
            for (int i = 1; i <= moves; i++)
            {
                Vector3 p = Vector3.Lerp(a.Value, b.Value, i / (float)moves);
                Pointer(p, TouchPhase.Moved, p - prev);
                prev = p;
                Step();
            }
            Pointer(b.Value, TouchPhase.Ended, Vector2.zero);
            Step();
        }

        /// <summary>Types text on the on-screen keyboard last opened (replacing its text); runs one frame. False when none was opened.</summary>
        public static bool Type(string text)
        {
            if (TouchScreenKeyboard.open == null) return false;
            TouchScreenKeyboard.open.text = text;
            Step();
            return true;
        }

        /// <summary>Turns the device: swaps the screen's width and height; runs one frame.</summary>
        public static void Turn()
        {
            Screen.Turn();
            Step();
        }

        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed) Messages.Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject root in Roots) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            sceneIndex.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            loadPending = false;
            loadOp = null;
            mouseTarget = null;
            later.Clear();
            time = unscaledTime = 0;
            Time.m_time = Time.m_unscaledTime = 0f;
            Time.m_frameCount = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            Input.Reset();
            TouchScreenKeyboard.open = null;
            Resources.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
            Screen.Reset();
            Application.Reset();
        }

        // ---- messages and life cycle ----

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Messages.Send(mb, message);
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (suspendWake == 0 && mb.m_gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (Live(mb)) Messages.Send(mb, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || mb.m_gameObject.template || !mb.m_gameObject.activeInHierarchy) return;
            Messages.Send(mb, mb.m_enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.template || suspendWake > 0) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_active) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    if (mb.m_enabled) Messages.Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_active) Deactivate(child.gameObject);
        }

        internal static void HierarchyChanged(Transform child, Transform oldParent)
        {
            if (child.gameObject.template) return;
            SendTo(oldParent, "OnTransformChildrenChanged");
            SendTo(child.m_parent, "OnTransformChildrenChanged");
            SendTo(child, "OnTransformParentChanged");
        }

        static void SendTo(Component target, string message)
        {
            if (target == null || !target.gameObject.activeInHierarchy) return;
            foreach (Component c in target.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, message);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine, methodName = methodName };
            c.stack.Push(routine);
            mb.coroutines.Add(c);
            c.Advance();
            return c;
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.m_time + delay));
        }

        static void ProcessDestroys()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.m_time + 1e-4f).ToArray();
            destroyQueue.RemoveAll(d => d.Value <= Time.m_time + 1e-4f);
            foreach (var d in due) if (!d.Key.destroyed) DestroyNow(d.Key);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                Transform parent = go.transform.m_parent;
                DestroyTree(go, go.activeInHierarchy);
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                    SendTo(parent, "OnTransformChildrenChanged");
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Ending(mb, c.gameObject.activeInHierarchy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Ending(mb, active);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, active && child.gameObject.m_active);
        }

        static void Ending(MonoBehaviour mb, bool active)
        {
            if (active && mb.awoken && mb.m_enabled) Messages.Send(mb, "OnDisable");
            if (mb.awoken) Messages.Send(mb, "OnDestroy");
            mb.StopAllCoroutines();
            mb.destroyed = true;
        }

        // ---- scenes ----

        internal static void QueueLoad(string name, int index, AsyncOperation op)
        {
            loadName = name;
            loadIndex = index;
            loadOp = op;
            loadPending = true;
        }

        static void Load()
        {
            loadPending = false;
            string name = loadName ?? sceneIndex.FirstOrDefault(kv => kv.Value == loadIndex).Key;
            AsyncOperation op = loadOp;
            loadOp = null;
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + (loadName ?? loadIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                if (op != null) op.m_isDone = true;
                return;
            }
            foreach (GameObject root in Roots) if (!root.dontDestroy) DestroyNow(root);
            destroyQueue.RemoveAll(d => d.Key.destroyed);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            int index = sceneIndex[name];
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            try { scenes[name](); }
            catch (Exception e) { Debug.LogException(e); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed && mb.m_gameObject.activeInHierarchy) Messages.Send(mb, "OnLevelWasLoaded", index);
            if (op != null) op.m_isDone = true;
        }

        // ---- input ----

        static void Pointer(Vector3 screen, TouchPhase phase, Vector2 delta)
        {
            Input.m_mousePosition = screen;
            Input.held = phase != TouchPhase.Ended;
            Input.down = phase == TouchPhase.Began;
            Input.up = phase == TouchPhase.Ended;
            Input.m_touches = new[] { new Touch { position = screen, deltaPosition = delta, deltaTime = FrameTime, phase = phase } };
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseUp and OnMouseUpAsButton are sent; Unity also sends
        /// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
        /// </summary>
        static void MouseEvents()
        {
            if (Input.down)
            {
                Collider2D hit = HitTest(Input.m_mousePosition);
                mouseTarget = hit != null ? hit.gameObject : null;
                if (mouseTarget != null) SendTo(mouseTarget.transform, "OnMouseDown");
            }
            if (Input.up)
            {
                GameObject target = mouseTarget;
                mouseTarget = null;
                if (target == null) return;
                SendTo(target.transform, "OnMouseUp");
                Collider2D hit = HitTest(Input.m_mousePosition);
                if (hit != null && hit.gameObject == target) SendTo(target.transform, "OnMouseUpAsButton");
            }
        }

        static IEnumerable<Camera> Cameras()
        {
            return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth);
        }

        /// <summary>The collider under a screen point: through each camera from the highest depth, the topmost collider on a layer it draws.</summary>
        static Collider2D HitTest(Vector3 screen)
        {
            foreach (Camera cam in Cameras())
            {
                Collider2D hit = Physics2D.Topmost(cam.ScreenToWorldPoint(screen), cam.cullingMask & ~(1 << 2));
                if (hit != null) return hit;
            }
            return null;
        }

        static Vector3? ScreenPoint(GameObject target)
        {
            Collider2D col = target == null ? null : target.GetComponent<Collider2D>();
            if (col == null || !col.enabled || !target.activeInHierarchy) return null;
            Camera cam = Cameras().FirstOrDefault(c => (c.cullingMask & (1 << target.layer)) != 0) ?? Camera.main;
            if (cam == null) return null;
            Vector3 screen = cam.WorldToScreenPoint(col.bounds.center);
            return HitTest(screen) == col ? screen : (Vector3?)null;
        }
    }
}
