// Stand-in for the Unity engine's GameObject and Transform: components, activation, tags, lookup
// and the parent/child tree. Lookups see active objects only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components and its transform tree in plain lists, and reports creation,
    /// activation changes and new components to EngineHost. GameObject.Find compares whole names
    /// only, whereas Unity also reads a name containing '/' as a path down the hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.owner = this;
            this.components.Add(transform);
            EngineHost.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                    AddComponent(type);
            }
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;
        public bool activeSelf => active;

        /// <summary>Prefabs live outside the scene and are never active.</summary>
        public bool activeInHierarchy => active && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                EngineHost.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            EngineHost.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                    return found;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                    found.Add(match);
            }
            return found.ToArray();
        }

        /// <summary>Components of active objects only, this one included.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component component in go.components)
            {
                if (component is T match && !component.destroyed)
                    found.Add(match);
            }
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!EngineHost.Send(this, methodName) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.Objects)
            {
                if (go.activeInHierarchy && go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined just yields an empty array here, where Unity throws a
            // UnityException.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineHost.Objects)
            {
                if (go.activeInHierarchy && go.tag == tag)
                    found.Add(go);
            }
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => _parent;
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;

        /// <summary>
        /// World position and rotation here ignore every parent's localScale, while Unity scales a
        /// child's offset by its parents' scale.
        /// </summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>Keeps the world position and rotation, as the engine does.</summary>
        public void SetParent(Transform parent)
        {
            // Only position and rotation are restored, so world scale is not kept as Unity's
            // SetParent keeps it.
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(parent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string n)
        {
            // Only direct children are searched here, while Unity's Transform.Find also follows a
            // '/'-separated path to deeper descendants.
            foreach (Transform child in children)
            {
                if (child.name == n)
                    return child;
            }
            return null;
        }

        /// <summary>In local space.</summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
    }
}
