// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string object_name;
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return object_name; }
            set { object_name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object)a == null || a.destroyed;
            bool b_null = (object)b == null || b.destroyed;
            if (a_null || b_null)
                return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent, null);
        }

        /// <summary>
        /// The rotation argument goes unused in this stub, unlike Unity, which gives the clone that
        /// rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Engine.Clone(original, parent, position);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy)
                    found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] private bool active = true;

        /// <summary>
        /// Every object starts with a RectTransform here, unlike Unity, where a new GameObject gets
        /// a plain Transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Add(new RectTransform());
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Deactivating only clears the flag here, unlike Unity, which calls OnDisable on the
        /// object's enabled scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Add(c);
            Engine.SerializedDefaults(c);
            Engine.Wake(this);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    found.Add(t);
            return found.ToArray();
        }

        // Searches this object first, then its children depth first.
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
                return own;
            // Inactive children are searched too here, unlike Unity, which by default skips
            // inactive objects.
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // Calls the named method on every script of this object that has it.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed)
                    Engine.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && !go.destroyed && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it calls no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parent_transform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parent_transform; }
        }

        public Vector3 position
        {
            // The parents' rotation and scale are ignored here, unlike in Unity's world position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// The local position is kept here, unlike Unity's SetParent, which by default keeps the
        /// world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parent_transform != null)
                parent_transform.children.Remove(this);
            parent_transform = p;
            if (p != null)
                p.children.Add(this);
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent == null)
                return;
            parent.children.Remove(this);
            index = Math.Max(0, Math.Min(index, parent.children.Count));
            parent.children.Insert(index, this);
        }

        /// <summary>
        /// Only direct children match here; Unity's Find also takes a slash-separated path.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in children)
                if (child.name == n)
                    return child;
            return null;
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
