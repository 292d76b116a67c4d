// Stand-in for Unity's player loop and for the host program around it: no Unity here. It keeps the
// scene's objects, sends the lifecycle messages by name as Unity does (private methods and base
// classes' included), runs frames, Invokes and coroutines, and loads scenes. Its public members are
// the host's part, used by the example and the tests: scenes, prefabs, frames, input and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 1f / 60f;
        const double Tolerance = 1e-6;

        class Invocation { public MonoBehaviour owner; public string method; public double due; }

        class Routine { public MonoBehaviour owner; public IEnumerator steps; public object wait; public double until; public int frame; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<GameObject> building;
        static double now, fixedClock;
        static int frame;
        static bool inFrame, atEndOfFrame;
        internal static string sceneToLoad, activeScene = "", clicked;

        /// <summary>What Application.Quit and Application.OpenURL asked for.</summary>
        public static bool quitAsked { get; internal set; }
        public static string openedUrl { get; internal set; }

        /// <summary>Destroys everything and starts from a new engine: time, input, screen, preferences, scenes.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Kill(go, false);
            objects.Clear(); doomed.Clear(); invocations.Clear(); routines.Clear(); loads.Clear(); scenes.Clear();
            building = null;
            now = fixedClock = 0;
            frame = 0;
            sceneToLoad = clicked = openedUrl = null;
            activeScene = "";
            quitAsked = false;
            Time.time = 0f; Time.timeScale = 1f; Time.deltaTime = frameTime;
            Input.held.Clear(); Input.pressed.Clear(); Input.current = new Touch[0];
            SetScreen(1920, 1080);
            SetDeviceLanguage(SystemLanguage.English);
            PlayerPrefs.DeleteAll();
            // Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds Random
            // differently at each start.
            Random.generator = new System.Random(0);
            GoogleMobileAds.Api.InterstitialAd.requests = GoogleMobileAds.Api.InterstitialAd.shows = 0;
        }

        /// <summary>Registers the code that builds a scene's objects under the scene's name.</summary>
        public static void Scene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene now: destroys all but the DontDestroyOnLoad objects, builds it, then awakes it.</summary>
        public static void Load(string name)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(go, true);
            activeScene = name;
            var built = building = new List<GameObject>();
            if (scenes.TryGetValue(name, out var build)) build();
            building = null;
            foreach (var go in built.Where(g => g.transform.parent == null && !g.destroyed).ToList()) Activate(go);
        }

        public static void Load(string name, Action build)
        {
            Scene(name, build);
            Load(name);
        }

        /// <summary>Keeps an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static T Prefab<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            root.transform.SetParent(null);
            foreach (var go in root.Tree())
            {
                go.isPrefab = true;
                objects.Remove(go);
                building?.Remove(go);
            }
            return original;
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        /// <summary>Runs frames for this many seconds of the host's clock (scaled time may stand still).</summary>
        public static void Run(float seconds) => Frame((int)Math.Ceiling(seconds / frameTime - 0.001));

        public static void Hold(string button)
        {
            Input.held.Add(button);
            Input.pressed.Add(button);
        }

        public static void Release(string button) => Input.held.Remove(button);

        /// <summary>Touches that began stay held (Stationary) after their first frame, until set again.</summary>
        public static void SetTouches(params Touch[] touches) => Input.current = touches;

        public static Touch NewTouch(float x, float y) => new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) };

        /// <summary>Clicks the GUI.Button with this text in the next OnGUI.</summary>
        public static void Click(string text) => clicked = text;

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetDeviceLanguage(SystemLanguage language) => Application.systemLanguage = language;

        /// <summary>Two colliders start touching: trigger messages when either is a trigger, else collision messages.</summary>
        public static void Contact(Collider2D a, Collider2D b) => Tell(a, b, "Enter2D");

        public static void Separate(Collider2D a, Collider2D b) => Tell(a, b, "Exit2D");

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool Ready(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy && InScene(c.gameObject);
            if (!Ready(a) || !Ready(b)) return;
            // Messages go out without any Rigidbody2D, unlike Unity, which sends 2D collision and
            // trigger messages only when one of the colliders has a Rigidbody2D.
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Call(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)other : new Collision2D { collider = other });
        }

        /// <summary>The components of this type on the active objects of the scene, as the host sees them.</summary>
        public static T[] Objects<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToArray();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy && InScene(g)).ToList();

        internal static bool InScene(GameObject go) => !go.isPrefab && !(building?.Contains(go) ?? false);

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            building?.Add(go);
        }

        /// <summary>Awake (once) and OnEnable for the object's scripts, then its active children's.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy || !InScene(go)) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList()) Activate(behaviour);
            foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.activeInHierarchy) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var root = Copy(source, map);
            foreach (var component in map.Values.OfType<Component>()) Remap(component, map);
            root.transform.parentValue = null;
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var go in root.Tree()) Register(go);
            if (building == null) Activate(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.Copy();
            go.isPrefab = go.kept = false;
            go.components = new List<Component>();
            map[source] = go;
            foreach (var component in source.components)
            {
                var copy = (Component)component.Copy();
                if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                map[component] = copy;
                go.components.Add(copy);
            }
            go.transform = (Transform)map[source.transform];
            go.transform.children = source.transform.children.Select(c => Copy(c.gameObject, map).transform).ToList();
            return go;
        }

        /// <summary>Points the copy's references into the copied tree, and gives it its own arrays.</summary>
        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out var copy))
                        field.SetValue(component, copy);
                    else if (value is Array array)
                    {
                        var own = (Array)array.Clone();
                        for (int i = 0; i < own.Length; i++)
                            if (own.GetValue(i) is Object element && map.TryGetValue(element, out var elementCopy)) own.SetValue(elementCopy, i);
                        field.SetValue(component, own);
                    }
                }
        }

        internal static void Destroy(GameObject go)
        {
            if (go && !doomed.Contains(go)) doomed.Add(go);
        }

        static void Kill(GameObject go, bool message)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject, message);
            if (message)
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) Call(behaviour, "OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.parentValue?.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) =>
            invocations.Add(new Invocation { owner = owner, method = method, due = now + time });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.steps.Current;
            routine.frame = routine.wait is WaitForEndOfFrame && inFrame && !atEndOfFrame ? frame : frame + 1;
            if (routine.wait is WaitForSeconds seconds) routine.until = now + seconds.seconds;
        }

        static bool Due(Routine routine) => routine.wait switch
        {
            WaitForEndOfFrame _ => atEndOfFrame && frame >= routine.frame,
            WaitForSeconds _ => !atEndOfFrame && now >= routine.until - Tolerance,
            AsyncOperation load => !atEndOfFrame && load.isDone,
            _ => !atEndOfFrame && frame >= routine.frame,
        };

        static void RunRoutines()
        {
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine)) continue;
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (Due(routine)) Step(routine);
            }
        }

        internal static AsyncOperation LoadAsync(string scene)
        {
            var load = new AsyncOperation { scene = scene };
            loads.Add(load);
            return load;
        }

        /// <summary>Sends a message to every enabled script of the active objects, starting each first.</summary>
        static void Broadcast(string message)
        {
            foreach (var go in Live())
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.enabled || !go.activeInHierarchy || go.destroyed) continue;
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    if (message != null) Call(behaviour, message);
                }
        }

        static void OneFrame()
        {
            frame++;
            inFrame = true;
            float scaled = frameTime * Time.timeScale;
            // Time advances by a fixed 1/60 s per frame times the time scale, whatever real time
            // passes, unlike Unity, where the step is the measured frame time.
            now += scaled;
            Time.time = (float)now;
            Broadcast(null);
            for (fixedClock += scaled; fixedClock >= Time.fixedDeltaTime - Tolerance; fixedClock -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                // Physics here only moves simulated bodies by their velocity, with no gravity,
                // collisions or contact detection, all of which Unity's 2D physics does. Contacts
                // come only from Contact and Separate.
                foreach (var body in Objects<Rigidbody2D>().Where(b => b.simulated))
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            Time.deltaTime = scaled;
            Broadcast("Update");
            foreach (var invocation in invocations.Where(i => now >= i.due - Tolerance).ToList())
            {
                if (!invocations.Remove(invocation) || !invocation.owner) continue;
                Call(invocation.owner, invocation.method);
            }
            foreach (var load in loads.ToList())
            {
                // Progress rises by 0.3 a frame to 0.9, and the load is done the frame after,
                // unlike Unity, where progress follows the actual loading.
                if (load.progress >= 0.9f)
                {
                    load.isDone = true;
                    loads.Remove(load);
                    sceneToLoad = load.scene;
                }
                else load.progress = Math.Min(0.9f, load.progress + 0.3f);
            }
            RunRoutines();
            Broadcast("LateUpdate");
            // OnGUI runs once a frame here, while Unity calls it once per GUI event, several times
            // a frame.
            Broadcast("OnGUI");
            clicked = null;
            atEndOfFrame = true;
            RunRoutines();
            atEndOfFrame = false;
            Input.pressed.Clear();
            Input.current = Input.current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToArray();
            foreach (var go in doomed.ToList()) Kill(go, true);
            doomed.Clear();
            inFrame = false;
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        /// <summary>SendMessage: the method with one parameter (the value converted to its type), or none.</summary>
        internal static void Message(MonoBehaviour target, string name, object value)
        {
            // A name with no matching method is skipped silently, unlike Unity's SendMessage,
            // which by default logs an error when nothing receives it.
            if (value != null && Find(target.GetType(), name, 1) != null) Call(target, name, value);
            else Call(target, name);
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var method = Find(target.GetType(), name, args.Length);
            if (method == null) return;
            var parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
                if (args[i] is IConvertible && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                    args[i] = Convert.ChangeType(args[i], parameters[i].ParameterType);
            object result;
            try { result = method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator steps) StartCoroutine(target, steps);
        }
    }
}
