// Stand-in for the engine's object model: objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static Object Instantiate(Object original) {
            GameObject tree = original as GameObject ?? ((Component)original).gameObject;
            return Engine.Clone(tree)[original];
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>
        /// The rotation argument is ignored, while the engine applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            T copy = Instantiate(original);
            (copy as GameObject ?? ((Component)(object)copy).gameObject).transform.position = position;
            return copy;
        }

        // Destroy takes effect at once here; textures and other assets have nothing to free.
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj) {
            // Only game objects are destroyed; a component or other object passed here is left as
            // it is, where the engine removes a component from its object.
            if (obj is GameObject go) Engine.Destroy(go);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isAsset;
        internal string scene;

        public GameObject(string name) {
            this.name = name;
            // Every object gets a RectTransform here, 100 by 100 in size, while the engine gives a
            // new object a plain Transform.
            Attach(new RectTransform());
            Engine.Created(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Engine.Enable(this);
            if (before && !activeInHierarchy) Engine.Disable(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // As in the engine, only active objects are searched.
        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children) {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Engine.Added(component);
            return component;
        }

        void Attach(Component component) {
            component.owner = this;
            components.Add(component);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Transform : Component {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        // World positions add up the parents' positions; scale and rotation are not applied.
        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent {
            get => parentTransform;
            set => SetParent(value, true);
        }

        /// <summary>
        /// Moving under an inactive parent sends no OnDisable here, unlike the engine; only a
        /// change to active runs Enable.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!before && gameObject.activeInHierarchy) Engine.Enable(gameObject);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awakened, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal double readyAt;
        internal int lastFrame;
    }
}
