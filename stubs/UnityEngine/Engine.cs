// Stand-in for the engine's player loop: the host (the example or a test) registers scenes and prefabs,
// steps frames on simulated time, sets touches and reads what the engine reported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Vector2> touches = new List<Vector2>();
        internal static double time;
        internal static float deltaTime;
        static int frame, deferring;
        static bool buildingAsset;
        static string building;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<string> scenes = new List<string>();
        static readonly List<Action> sceneChanges = new List<Action>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>What the engine did for the user to see: scene loads, opened URLs, movies, sounds.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void RegisterScene(string name, Action build) => builders[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;
        public static void Touch(Vector2 position) { touches.Clear(); touches.Add(position); }
        public static void Lift() => touches.Clear();

        public static void Report(string what) {
            Events.Add(what);
            Console.WriteLine("[engine] " + what);
        }

        /// <summary>Forgets every object, scene, coroutine, prefab and event, as a new start of the player.</summary>
        public static void Reset() {
            foreach (GameObject go in objects.ToList()) Destroy(go);
            coroutines.Clear(); scenes.Clear(); sceneChanges.Clear(); prefabs.Clear(); Events.Clear(); touches.Clear();
        }

        /// <summary>One frame of 0.02 simulated seconds: Start for new scripts, Update, coroutines, then the scene loads asked for.</summary>
        public static void Frame() {
            frame++;
            // Every frame lasts exactly 0.02 seconds here, where the engine's deltaTime is the
            // measured length of the last frame.
            deltaTime = 0.02f;
            time += deltaTime;
            List<MonoBehaviour> scripts = Running();
            foreach (MonoBehaviour s in scripts.Where(s => s.awakened && !s.started)) {
                if (!Live(s)) continue;
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.started)) {
                if (Live(s)) Call(s, "Update");
            }
            foreach (Coroutine co in coroutines.ToList()) {
                // A coroutine here ends only when its object is destroyed, while the engine also
                // stops an object's coroutines when the object is deactivated.
                if (co.owner.gameObject.destroyed) co.done = true;
                if (!co.done && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            while (sceneChanges.Count > 0) {
                Action change = sceneChanges[0];
                sceneChanges.RemoveAt(0);
                change();
            }
        }

        /// <summary>Frames until the simulated seconds have passed.</summary>
        public static void Run(float seconds) {
            for (float t = 0; t < seconds - 0.0001f; t += 0.02f) Frame();
        }

        static List<MonoBehaviour> Running() =>
            objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();

        static bool Live(MonoBehaviour s) => !s.gameObject.destroyed && s.enabled && s.gameObject.activeInHierarchy;

        internal static object Call(MonoBehaviour script, string method, params object[] args) {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try {
                return m.Invoke(script, args);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName) {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.methodName == methodName)) co.done = true;
        }

        static bool Ready(Coroutine co) {
            if (co.lastFrame == frame) return false;
            if (co.waitingFor is WaitForSeconds) return time >= co.readyAt - 0.0001;
            if (co.waitingFor is Coroutine other) return other.done;
            return true;
        }

        static void Step(Coroutine co) {
            co.lastFrame = frame;
            try {
                if (co.routine == null || !co.routine.MoveNext()) {
                    co.done = true;
                    return;
                }
            } catch (Exception e) {
                co.done = true;
                Debug.LogError(e);
                return;
            }
            co.waitingFor = co.routine.Current;
            if (co.waitingFor is WaitForSeconds w) co.readyAt = time + w.seconds;
        }

        internal static void Created(GameObject go) {
            go.isAsset = buildingAsset;
            if (go.isAsset) return;
            go.scene = building ?? scenes.FirstOrDefault();
            objects.Add(go);
        }

        internal static void Added(Component component) {
            if (component is MonoBehaviour && deferring == 0 && !component.gameObject.isAsset && component.gameObject.activeInHierarchy) {
                Enable(component.gameObject);
            }
        }

        // Awake once, then OnEnable, for the scripts of an object and its children that are now active.
        internal static void Enable(GameObject go) {
            if (deferring > 0 || go.isAsset || !go.activeInHierarchy) return;
            foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToList()) {
                if (!s.awakened) {
                    s.awakened = true;
                    Call(s, "Awake");
                }
                if (s.enabled && !s.onEnableCalled && !go.destroyed) {
                    s.onEnableCalled = true;
                    Call(s, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Enable(child.gameObject);
        }

        internal static void Disable(GameObject go) {
            // Only the flag is reset, so that OnEnable can run again later; OnDisable is never
            // called here, though the engine calls it when an object goes inactive.
            foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>()) s.onEnableCalled = false;
            foreach (Transform child in go.transform.children) Disable(child.gameObject);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the scripts of a destroyed object here, while the
        /// engine calls both on them.
        /// </summary>
        internal static void Destroy(GameObject go) {
            if (go.destroyed) return;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
        }

        static string SceneOf(GameObject go) => go.transform.parent == null ? go.scene : SceneOf(go.transform.parent.gameObject);

        internal static void LoadScene(string name, bool additive) => sceneChanges.Add(() => {
            Report("scene " + name + (additive ? " (additive)" : ""));
            if (!additive) {
                foreach (GameObject go in objects.ToList()) Destroy(go);
                scenes.Clear();
            }
            if (!builders.TryGetValue(name, out Action build)) {
                Report("no builder for scene " + name);
                return;
            }
            scenes.Add(name);
            building = name;
            deferring++;
            try {
                build();
            } finally {
                deferring--;
                building = null;
            }
            List<GameObject> roots = objects.Where(g => g.transform.parent == null && g.scene == name).ToList();
            foreach (GameObject root in roots) Enable(root);
            // The argument is the scene's place among the scenes loaded now, where the engine
            // passes the scene's build index.
            foreach (MonoBehaviour s in Running()) Call(s, "OnLevelWasLoaded", scenes.IndexOf(name));
        });

        internal static void UnloadScene(string name) => sceneChanges.Add(() => {
            Report("unload " + name);
            foreach (GameObject go in objects.Where(g => SceneOf(g) == name).ToList()) Destroy(go);
            scenes.Remove(name);
        });

        internal static GameObject LoadPrefab(string path) {
            if (!prefabs.TryGetValue(path, out GameObject prefab)) {
                buildingAsset = true;
                try {
                    // A path with no registered builder throws KeyNotFoundException here, while
                    // the engine's Resources.Load gives null for an asset it can't find.
                    prefab = prefabBuilders[path]();
                } finally {
                    buildingAsset = false;
                }
                prefabs[path] = prefab;
            }
            return prefab;
        }

        /// <summary>Copies an object with its children and components; references inside the copied tree point at the copy.</summary>
        internal static Dictionary<Object, Object> Clone(GameObject original) {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferring++;
            GameObject root;
            try {
                root = CopyTree(original, null, map);
                root.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map) {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
            } finally {
                deferring--;
            }
            Enable(root);
            return map;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map) {
            GameObject to = new GameObject(from.name) { active = from.active };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localScale = from.transform.localScale;
            ((RectTransform)to.transform).sizeDelta = ((RectTransform)from.transform).sizeDelta;
            if (parent != null) to.transform.SetParent(parent, false);
            foreach (Component c in from.components.Skip(1)) map[c] = to.AddComponent(c.GetType());
            foreach (Transform child in from.transform.children) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        // Public fields are copied, as the engine copies a script's serialized fields.
        static void CopyFields(Component from, Object to, Dictionary<Object, Object> map) {
            // Only public fields are copied, while the engine also copies private fields marked
            // SerializeField. Lists holding no engine object, arrays and other class values are
            // shared by the original and the copy, and references inside arrays still point at the
            // original tree; the engine gives the copy its own values.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                object value = f.GetValue(from);
                if (value is IList list && !(value is Array) && list.OfType<Object>().Any()) {
                    IList copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object item in list) copy.Add(item is Object o && map.TryGetValue(o, out Object m) ? m : item);
                    value = copy;
                } else if (value is Object obj && map.TryGetValue(obj, out Object mapped)) {
                    value = mapped;
                }
                f.SetValue(to, value);
            }
        }
    }
}
