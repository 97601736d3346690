// Stand-in for the game engine's object model (no engine runs here): objects, components, transforms
// and the script messages, with only what the scripts in src/ and the scene call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object with its children and components into the loaded scene and wakes it.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy();
            copy.name = original.name + "(Clone)";
            Player.Wake(copy);
            return copy;
        }

        public static T FindObjectOfType<T>() => Player.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>A new object stands at the root of the loaded scene (see Player.Prefab for one that doesn't).</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.roots.Add(this);
        }

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && Player.All().Contains(this))
                Player.Wake(this);
        }

        /// <summary>Adds the component without waking it: the scene is woken once it is built.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            if (!Tell(methodName, value))
                Player.Error("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject FindGameObjectWithTag(string tag) => Player.All().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        /// <summary>Calls the method on each component that has it; false when none has.</summary>
        internal bool Tell(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component component in components.ToArray())
                if (component.Method(methodName) is MethodInfo method)
                {
                    found = true;
                    component.Run(method, value);
                }
            return found;
        }

        /// <summary>This object and all below it, in hierarchy order.</summary>
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.Tree()));

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Skip(1))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>Calls a script method, passing the value when it takes one; like the engine, logs what it throws and goes on.</summary>
        internal object Run(MethodInfo method, object value)
        {
            try
            {
                return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Player.Error(GetType().Name + "." + method.Name + ": " + e.Message);
                return null;
            }
        }

        internal object Send(string name) => Method(name) is MethodInfo method ? Run(method, null) : null;

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the local position and rotation.</summary>
        public void SetParent(Transform parent)
        {
            if (this.parent is null) Player.roots.Remove(gameObject); else this.parent.children.Remove(this);
            this.parent = parent;
            if (parent is null) Player.roots.Add(gameObject); else parent.children.Add(this);
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up => rotation * Vector3.up;
    }

    /// <summary>
    /// Scripts get their messages by name, private or public: Awake once and OnEnable each time the object
    /// becomes active in the scene, Start before the first Update (an IEnumerator Start runs as a
    /// coroutine), Update each frame, and the pointer's messages from the player.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public static void print(object message) => Console.WriteLine(message);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        /// <summary>A negative rate calls it once.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Player.invokes.Add(new Player.Invocation { target = this, method = methodName, due = Player.time + time, repeat = repeatRate });

        public void CancelInvoke() => Player.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
    }

    /// <summary>A coroutine that yields it goes on at the end of the frame.</summary>
    public class WaitForEndOfFrame
    {
    }
}
