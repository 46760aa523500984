// Stand-in for the part of the Unity player that its API does not show: the list of scenes (each
// built by code, as no scene files exist), loading scene 0, and the frame loop with a fixed frame
// time. A frame runs Start of newly enabled behaviours, FixedUpdate and the physics step, Update,
// coroutines, LateUpdate, then the deferred destroys (OnDisable, OnDestroy) and a requested scene
// load. The start program and the tests call it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances game time by exactly this 0.02 seconds, scaled by Time.timeScale,
        /// and unscaled time by the same 0.02 seconds. This differs from the Unity player, where
        /// frame time is the real time each frame took.
        /// </summary>
        public const float frameTime = 0.02f;
        public static bool printLog = true;

        static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _messages = new Dictionary<(Type, string, int), MethodInfo>();
        static List<GameObject> _built;
        static int _pendingLoad = -1;
        static double _fixedTime;
        internal static int suspend;

        /// <summary>Forgets every object, scene, input and unsaved pref, as a new run of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            _behaviours.Clear();
            _toDestroy.Clear();
            _scenes.Clear();
            _pendingLoad = -1;
            _fixedTime = 0;
            suspend = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Physics.Reset();
            RenderSettings.Reset();
            Random.InitState(0);
            Application.loadedLevel = -1;
        }

        public static void RegisterScene(int index, Action build) { _scenes[index] = build; }

        /// <summary>Loads scene 0, as the player does when it starts.</summary>
        public static void Start() { LoadScene(0, false); }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / frameTime);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb.onEnabled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }

            _fixedTime += frameTime * Time.timeScale;
            while (_fixedTime >= Time.fixedDeltaTime - 1E-06)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            Broadcast("Update");
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!mb.destroyed)
                        c.Advance();
                mb.coroutines.RemoveAll(c => c.done);
            }
            Broadcast("LateUpdate");

            ProcessDestroys();
            Time.now += frameTime * Time.timeScale;
            Time.unscaledNow += frameTime;
            Input.EndFrame();

            if (_pendingLoad >= 0)
            {
                int index = _pendingLoad;
                _pendingLoad = -1;
                LoadScene(index, true);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (mb.onEnabled && mb.started && !mb.destroyed)
                    Send(mb, message);
        }

        internal static void RequestLoad(int index) { _pendingLoad = index; }

        static void LoadScene(int index, bool notify)
        {
            Action build;
            if (!_scenes.TryGetValue(index, out build))
            {
                Debug.LogError("Application > scene " + index + " is not in the build");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed)
                    DestroyNow(go);

            Application.loadedLevel = index;
            _built = new List<GameObject>();
            suspend++;
            try
            {
                build();
            }
            finally
            {
                suspend--;
            }
            List<GameObject> built = _built;
            _built = null;
            foreach (GameObject go in built)
                RefreshOne(go);

            if (notify)
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                    if (mb.onEnabled && !mb.destroyed)
                        Send(mb, "OnLevelWasLoaded", index);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (_built != null)
                _built.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            _behaviours.Add(mb);
            Refresh(mb);
        }

        internal static void RefreshActivation(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
                RefreshOne(t.gameObject);
        }

        static void RefreshOne(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour)
                    Refresh((MonoBehaviour)c);
        }

        /// <summary>Awake on an active object, then OnEnable or OnDisable as its state now asks.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed)
                return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool enable = active && mb.awoken && mb.enabled && !mb.destroyed;
            if (enable && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!enable && mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, "OnDisable");
                if (!mb.gameObject.activeInHierarchy)
                    mb.StopAllCoroutines();
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (o != null && !_toDestroy.Contains(o))
                _toDestroy.Add(o);
        }

        static void ProcessDestroys()
        {
            while (_toDestroy.Count > 0)
            {
                Object[] pending = _toDestroy.ToArray();
                _toDestroy.Clear();
                foreach (Object o in pending)
                    DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                var tree = new List<GameObject>();
                foreach (Transform t in go.transform.SelfAndDescendants())
                    tree.Add(t.gameObject);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        Disable(c as MonoBehaviour);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.AttachTo(null);
                return;
            }
            Component component = o as Component;
            if (component != null)
            {
                Disable(component as MonoBehaviour);
                Forget(component);
                component.gameObject.components.Remove(component);
                return;
            }
            o.destroyed = true;
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb != null && mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        static void Forget(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken)
                    Send(mb, "OnDestroy");
                mb.StopAllCoroutines();
                _behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Calls a message by name: private and inherited methods too, the most derived one winning.
        /// An exception is logged as the engine does and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, args.Length);
            if (method == null)
                return;
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            var key = (type, message, argCount);
            MethodInfo found;
            if (_messages.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length == argCount && !m.IsAbstract)
                        found = m;
            _messages[key] = found;
            return found;
        }
    }
}
