// Stand-in for the Unity player: the host-facing part that a real engine would do. It keeps the loaded
// scene, runs one frame per call (Awake/Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, then
// a pending level load), takes input from the host and builds levels with host-set builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private sealed class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
        }

        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Component> toAwake = new List<Component>();
        private static readonly List<Component> toStart = new List<Component>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingLevel;
        internal static readonly List<string> levelOrder = new List<string>();

        /// <summary>Builds the scene of a level by name when it loads (none: the scene is empty).</summary>
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
        public static int screenWidth = 480, screenHeight = 320;
        public static bool quitRequested;
        private static bool quitSent;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> moviesPlayed = new List<string>();

        // input as the frames see it
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 pointer;
        internal static bool pointerMoved;
        private static Vector3 lastPointer;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool pressPending, releasePending;
        private static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();

        /// <summary>Empties the scene and the engine's state: a fresh player with no saved data.</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            scene.Clear(); toAwake.Clear(); toStart.Clear(); routines.Clear(); toDestroy.Clear();
            Levels.Clear(); levelOrder.Clear(); log.Clear(); openedUrls.Clear(); moviesPlayed.Clear();
            pendingLevel = null; quitRequested = quitSent = false;
            platform = RuntimePlatform.WindowsPlayer;
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            generation = iPhoneGeneration.Unknown;
            screenWidth = 480; screenHeight = 320;
            mouseHeld = mouseDown = mouseUp = pressPending = releasePending = pointerMoved = false;
            pointer = lastPointer = Vector3.zero;
            keysDown.Clear(); keysPending.Clear();
            Time.Reset();
            Random.Reset();
            QualitySettings.currentLevel = QualityLevel.Good;
            Application.loadedLevel = 0; Application.loadedLevelName = string.Empty;
            PlayerPrefs.DeleteAll();
            GUI.draws.Clear();
            AudioListener.volume = 1;
            Plugins.Reset();
        }

        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        internal static IEnumerable<Component> SceneComponents()
        {
            return SceneObjects().SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
        }

        internal static void QueueAwake(Component c) { toAwake.Add(c); }

        /// <summary>Takes an object and its children out of the scene so that it serves as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.inScene = false;
            scene.Remove(go);
            toAwake.RemoveAll(c => c.go == go);
            foreach (Transform child in go.transform.children) Prefab(child.go);
            return go;
        }

        /// <summary>Loads a level at once, as the player does at start-up.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = name;
            ApplyLevelLoad();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            // Each frame sends FixedUpdate exactly once whatever deltaTime is, unlike Unity, which
            // runs it as many times as fixed time steps fit into the elapsed time, possibly none.
            Time.Advance(deltaTime);
            mouseDown = pressPending;
            if (pressPending) mouseHeld = true;
            mouseUp = releasePending && !pressPending;
            if (mouseUp) mouseHeld = false;
            pressPending = false;
            releasePending = mouseHeld && releasePending;
            pointerMoved = pointer != lastPointer;
            lastPointer = pointer;
            keysDown.Clear();
            keysDown.UnionWith(keysPending);
            keysPending.Clear();

            AwakeAndStart();
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunRoutines();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            FlushDestroyed();
            // Quitting only sends OnApplicationQuit once; frames still run and the scene stays,
            // unlike Unity, where Application.Quit ends the player.
            if (quitRequested && !quitSent)
            {
                quitSent = true;
                Broadcast("OnApplicationQuit");
            }
            if (pendingLevel != null) ApplyLevelLoad();
        }

        public static void Run(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame(deltaTime);
        }

        /// <summary>The mouse (or a finger) goes down at a screen point on the next frame.</summary>
        public static void Press(float x, float y)
        {
            pointer = new Vector3(x, y, 0);
            pressPending = true;
        }

        public static void Move(float x, float y) { pointer = new Vector3(x, y, 0); }

        /// <summary>The mouse (or finger) goes up on the next frame.</summary>
        public static void Release() { releasePending = true; }

        /// <summary>A press and a release, a frame each, at a screen point.</summary>
        public static void Tap(float x, float y)
        {
            Press(x, y); Frame();
            Release(); Frame();
        }

        /// <summary>A tap on the screen point where the main camera shows the object's collider.</summary>
        public static void Tap(GameObject target)
        {
            Collider col = target.GetComponent<Collider>();
            Vector3 world = target.transform.position + (col is BoxCollider box ? box.center : Vector3.zero);
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            Tap(screen.x, screen.y);
        }

        public static void PressKey(KeyCode key) { keysPending.Add(key); }

        /// <summary>Tells every script that the application pauses or resumes.</summary>
        public static void Pause(bool pause)
        {
            foreach (Component c in SceneComponents()) Send(c, "OnApplicationPause", pause);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        // Runs the routine to its next yield; false once it has ended.
        private static bool Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                object y = e.Current;
                // Any other yield, including null and the Coroutine handle that StartCoroutine
                // returns, sets resumeAt to now, unlike Unity, which waits for a yielded Coroutine
                // to finish. Because RunRoutines only skips while Time.time is below resumeAt, a
                // routine started before RunRoutines in a frame (in Awake, Start or Update) that
                // yields null steps again in that same frame, whereas Unity resumes it on the next
                // frame.
                if (y is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                else r.resumeAt = Time.time;
                return true;
            }
            return false;
        }

        private static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner) { routines.Remove(r); continue; }
                // A routine whose object is inactive is kept and resumes once the object is active
                // again, unlike Unity, where deactivating a GameObject stops its coroutines.
                if (!r.owner.go.active || Time.time < r.resumeAt) continue;
                if (!Step(r)) routines.Remove(r);
            }
        }

        private static void AwakeAndStart()
        {
            for (int i = 0; i < toAwake.Count; i++)
            {
                Component c = toAwake[i];
                if (c.destroyed || !c.go.inScene || !c.go.active) continue;
                toAwake.RemoveAt(i--);
                DoAwake(c);
            }
            for (int i = 0; i < toStart.Count; i++)
            {
                Component c = toStart[i];
                if (c.destroyed || !c.go.active) continue;
                toStart.RemoveAt(i--);
                c.started = true;
                Send(c, "Start", null);
            }
        }

        private static void DoAwake(Component c)
        {
            c.awoken = true;
            toStart.Add(c);
            Send(c, "Awake", null);
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in SceneComponents())
                if (c.started && c.go.active && !c.destroyed) Send(c, message, null);
        }

        /// <summary>Calls a message method on a script by name, as Unity does.</summary>
        internal static void Send(Component c, string message, object arg)
        {
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null) return;
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void FlushDestroyed()
        {
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.go);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                scene.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c.awoken) Send(c, "OnDestroy", null);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        private static void ApplyLevelLoad()
        {
            // As Unity does, a level is found whatever the case of the name asked for and reports its own name.
            string name = Levels.Keys.FirstOrDefault(k => string.Equals(k, pendingLevel, StringComparison.OrdinalIgnoreCase)) ?? pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in SceneObjects().Where(g => !g.transform.root.gameObject.keep && g.transform.parent == null))
                DestroyNow(g);
            if (!levelOrder.Contains(name)) levelOrder.Add(name);
            // The level index is the order in which names were first loaded, from 0, unlike Unity,
            // where it is the level's place in the build settings.
            Application.loadedLevel = levelOrder.IndexOf(name);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            // A name with no builder still clears the scene and loads as an empty level, unlike
            // Unity, which refuses a level missing from the build and keeps the current scene.
            if (Levels.TryGetValue(name, out Action build)) build();
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            foreach (Component c in map.Values.OfType<Component>().ToList())
            {
                if (c.go.active && !(c is Transform)) DoAwake(c);
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source);
            if (parent == null) copy.name = source.name + "(Clone)";
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            Register(copy);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)c.CloneShallow();
                cc.go = copy;
                cc.awoken = cc.started = false;
                cc.OnCloned();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) Copy(child.go, copy.transform, map);
            return copy;
        }

        // References into the copied hierarchy point at the copy.
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Assembly == typeof(Host).Assembly && f.DeclaringType.Namespace == "UnityEngine") continue;
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static void Log(string entry)
        {
            log.Add(entry);
            Console.WriteLine(entry);
        }
    }
}
