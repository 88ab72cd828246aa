// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject), its attributes, Debug, Time and Application. Not the engine:
// only what the game's scripts, the example and the tests call, run plainly by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(Type t0, Type t1 = null, Type t2 = null) { types = new[] { t0, t1, t2 }.Where(t => t != null).ToArray(); }
    }

    public class MissingReferenceException : Exception { }

    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// This returns the bare name, unlike Unity, which adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Engine.Copy(original);
            copy.transform.SetParent(parent, false);
            Engine.WakeCopy(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.WakeCopy(copy);
            return copy;
        }

        public static T FindFirstObjectByType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// The sort mode is ignored, so results always come in Engine.Objects and component order,
        /// unlike Unity, which sorts by instance ID when asked.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) => FindObjectsOfType<T>();
        public static T[] FindObjectsOfType<T>() =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal string tagField = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            components.Add(types.Contains(typeof(RectTransform)) ? new RectTransform { gameObject = this } : new Transform { gameObject = this });
            Engine.Register(this);
            foreach (var t in types) if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal GameObject(bool register) { }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public string tag
        {
            get => tagField;
            // An undefined tag only logs an error and keeps the old tag here, unlike Unity, which
            // throws.
            set { if (!Settings.Tags.Contains(value)) Debug.LogError($"Tag: {value} is not defined."); else tagField = value; }
        }

        public bool CompareTag(string tag) => tagField == tag;

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (Engine.Loading || destroyed) return;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in req.types)
                    if (!t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.Loading && activeInHierarchy) Engine.AwakeEnable(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// An undefined tag just finds nothing here, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tagField == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal bool awoken;
        internal GameObject gameObjectField;

        public GameObject gameObject { get => gameObjectField; internal set => gameObjectField = value; }
        public Transform transform => gameObjectField.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        [NonSerialized] internal bool live;

        public bool enabled
        {
            get => enabledField;
            set
            {
                enabledField = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.SetLive(this, value);
            }
        }

        internal virtual void Enabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void Invoke(string methodName, float time) => Engine.Invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = time });
        public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object and runs no Awake or OnEnable, unlike Unity, which
        /// calls both on CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
        internal bool realtime, done;
        internal int startFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

    public static class Debug
    {
        /// <summary>
        /// The context argument is ignored, and warnings and errors go to standard output with a
        /// text prefix, unlike Unity's console, which uses the context to highlight the object.
        /// </summary>
        public static void Log(object message, Object context = null) => Console.WriteLine(message);
        public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>The length of the physics step; the stand-in runs one a frame, of the frame's length.</summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() => Engine.Running = false;
    }
}
