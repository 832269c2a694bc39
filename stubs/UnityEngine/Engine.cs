// Stand-in for the Unity engine: the scene's objects, the script lifecycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What Unity keeps inside: the live objects, the calls to the scripts, and RunFrame, the
    /// one call by which the host runs a frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> to_destroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> Objects()
        {
            return objects.FindAll(go => !go.destroyed);
        }

        /// <summary>
        /// Runs one frame: Start for new scripts, Update for every live one, then the
        /// destruction and scene loading left for the end of the frame.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb)
                        live.Add(mb);
            foreach (MonoBehaviour mb in live)
            {
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            // Only Start and Update run here. Unity's frame also runs FixedUpdate, LateUpdate and
            // the physics step that sends OnCollisionEnter2D, none of which RunFrame calls.
            foreach (MonoBehaviour mb in live)
                if (Live(mb) && mb.started)
                    Call(mb, "Update", null);
            EndFrame();
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void EndFrame()
        {
            while (to_destroy.Count > 0)
            {
                Object o = to_destroy[0];
                to_destroy.RemoveAt(0);
                if (o.destroyed)
                    continue;
                MarkDestroyed(o);
                if (o is GameObject go)
                    Remove(go);
                else if (o is Component c)
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                        Call(mb, "OnDestroy", null);
                    c.gameObject.components.Remove(c);
                }
            }
            if (SceneManager.pending != null)
            {
                string scene = SceneManager.pending;
                SceneManager.pending = null;
                foreach (GameObject go in Objects())
                    if (go.transform.parent == null)
                        Destroy(go);
                EndFrame();
                building = true;
                SceneManager.builders[scene]();
                building = false;
                foreach (GameObject go in Objects())
                    if (go.transform.parent == null)
                        Wake(go);
            }
        }

        private static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                Remove(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                    Call(mb, "OnDestroy", null);
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed || to_destroy.Contains(obj))
                return;
            to_destroy.Add(obj);
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components)
                    c.destroyed = true;
                foreach (Transform child in go.transform.children)
                    MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Runs Awake on the scripts of an active object and its active children that have not
        /// had it yet. While a scene is being built, Awake waits for the end of the build.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        /// <summary>
        /// Calls a script's method by name, private or public, declared on its class or a base
        /// class, with no argument or with the one given.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length == (arg == null ? 0 : 1))
                            m = candidate;
                }
                methods[(type, name)] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the script's own exception, which ends this frame's loop. Unity instead
                // logs an exception from a script callback and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// A new script's public and [SerializeField] fields of array, list, string or
        /// [Serializable] class type start empty instead of null, as Unity's serializer leaves
        /// them.
        /// </summary>
        internal static void SerializedDefaults(Component c)
        {
            if (!(c is MonoBehaviour))
                return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft == typeof(string))
                        f.SetValue(c, string.Empty);
                    else if ((ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ||
                             ((ft.Attributes & TypeAttributes.Serializable) != 0 && ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        /// <summary>
        /// Copies an object with its children and components. A field that points into the
        /// original's hierarchy points to the copy's part, and arrays and lists are fresh copies.
        /// The copy is active and has had Awake when this returns.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, c.GetType(), map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            if (position.HasValue)
                copy.transform.position = position.Value;
            // The root copy is always made active here. Unity's Instantiate keeps the original's
            // active state, so an inactive original gives an inactive copy there.
            copy.SetActive(true);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            if (!original.activeSelf)
                copy.SetActive(false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                copy.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Type t, Dictionary<object, object> map)
        {
            for (; t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied too unless marked NonSerialized. Unity's
                    // Instantiate copies only serialized fields, so plain private fields do not
                    // carry over there.
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Array array)
            {
                Array fresh = (Array)array.Clone();
                for (int i = 0; i < fresh.Length; i++)
                    fresh.SetValue(CopyValue(array.GetValue(i), map), i);
                return fresh;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList fresh = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    fresh.Add(CopyValue(item, map));
                return fresh;
            }
            return value;
        }
    }
}
