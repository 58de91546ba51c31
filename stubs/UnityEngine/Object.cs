// Stand-in for the Unity engine's object model: Object, Component, Behaviour, MonoBehaviour and the
// coroutine yields. A destroyed object compares equal to null and converts to false.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Sends destruction, coroutines, repeated invokes, enable changes and type lookups on to
    /// EngineHost, and keeps the destroyed, awoken and started flags on the objects themselves so
    /// that Clone can reset them for a copy.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name { get; set; }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj))
                EngineHost.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of whatever object is given, while Unity documents DontDestroyOnLoad
            // as working only for root GameObjects or components on root GameObjects.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Instantiate(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.FindObjectsOfType<T>();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, options);
        }

        internal Component Clone(GameObject newOwner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.owner = newOwner;
            copy.destroyed = copy.pendingDestroy = false;
            if (copy is MonoBehaviour mb)
                mb.awoken = mb.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour mb)
                    EngineHost.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled => _enabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.InvokeRepeating(this, methodName, time, repeatRate);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
        internal bool done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
