// A stand-in for Unity's objects, components and hierarchy: the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component's name here is its own field, null unless set, whereas Unity's
        /// Component.name is its GameObject's name.
        /// </summary>
        public string name;
        /// <summary>
        /// A destroyed object still compares unequal to null here, whereas Unity's == reports a
        /// destroyed object as null.
        /// </summary>
        internal bool destroyed;

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).Root().scene = Player.dontDestroyOnLoad;
        }

        /// <summary>
        /// Copies the object with its children and components; the copy's fields and scene listeners
        /// that pointed into the original point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var clone = Copy(source, map, pairs);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent);
            foreach (var (from, to) in pairs)
            {
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
            foreach (var (_, to) in pairs) Player.Awaken(to);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            foreach (var component in source.components)
            {
                // A new object has its own transform already; every other component is a new instance.
                var to = component is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                map[component] = to;
                pairs.Add((component, to));
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, map, pairs).transform.SetParent(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object target:
                    return map.TryGetValue(target, out var copy) ? copy : target;
                case Object[] array:
                    var copies = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) copies[i] = (Object)Remap(array[i], map);
                    return copies;
                case Events.UnityEvent unityEvent:
                    return unityEvent.CopyPersistent(target => (Object)Remap(target, map));
                // Any other reference, such as a List or a Serializable class object, is shared by
                // the original and the copy; Unity's Instantiate copies such serialized values.
                default:
                    return value;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>The scene of a root object; a child is in its root's scene, and a prefab in none.</summary>
        internal Scene scene = Player.current;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, so casting any transform to RectTransform
            // works; a plain new GameObject in Unity has a Transform.
            transform = new RectTransform();
            Attach(transform);
            Player.all.Add(this);
        }

        internal GameObject Root()
        {
            return transform.parent == null ? this : transform.parent.gameObject.Root();
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(System.Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null) AddComponent(required.type);
            }
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Player.Awaken(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        Component GetComponent(System.Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }
}
