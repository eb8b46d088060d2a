// Stand-in for the Unity engine (headless): objects, components and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool asset;
        internal bool keptOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object starts with a RectTransform here, whereas a new GameObject in Unity
            // gets a plain Transform.
            components.Add(new RectTransform { gameObject_ = this });
            asset = Engine.buildingAsset;
            Engine.gameObjects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
                return;
            activeSelf_ = value;
            // Deactivating only clears the flag here, while Unity also calls OnDisable on the
            // object's enabled scripts.
            if (value)
                Engine.WakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject_ = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>The first active object with that name, in the loaded scene or kept across loads.</summary>
        public static GameObject Find(string name)
        {
            return Engine.gameObjects.FirstOrDefault(g => !g.destroyed && !g.asset && g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Stand-in only: an object built here is an asset (a prefab) until the action returns: it is
        /// never woken and never found, only instantiated.
        /// </summary>
        public static GameObject NewPrefab(Func<GameObject> build)
        {
            bool previous = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try { return build(); }
            finally { Engine.buildingAsset = previous; }
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }
        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject_.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it runs no code at that moment, whereas in Unity enabling
        /// or disabling a MonoBehaviour calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal int resumeFrame;
        internal bool done;

        /// <summary>Runs until the routine yields something that is not over yet.</summary>
        internal bool Step()
        {
            bool progressed = false;
            while (!done)
            {
                if (owner.destroyed)
                {
                    done = true;
                    break;
                }
                if (waitingFor is Coroutine && !((Coroutine)waitingFor).done)
                    break;
                // Only a null yield waits here, for one frame, and a yielded Coroutine or
                // IEnumerator waits for that routine; any other yielded object resumes at once,
                // whereas Unity's yield instructions such as WaitForSeconds wait. Deactivating the
                // owner's object does not stop the routine here, as it does in Unity; only
                // destroying the owner does.
                if (waitingFor == null && Engine.frameCount < resumeFrame)
                    break;
                progressed = true;
                if (!routine.MoveNext())
                {
                    done = true;
                    break;
                }
                object current = routine.Current;
                if (current is IEnumerator)
                    current = owner.StartCoroutine((IEnumerator)current);
                waitingFor = current;
                resumeFrame = Engine.frameCount + 1;
            }
            return progressed;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>A blank placeholder image: it has a name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
