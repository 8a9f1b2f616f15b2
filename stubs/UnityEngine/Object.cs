// Stand-in for the game engine's UnityEngine (not this project's code): objects, components and
// the scene hierarchy, just what the scripts call and what the host needs to build a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check here; Unity's bool conversion is also false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the original name, whereas Unity's Instantiate appends (Clone).
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component clone = (Component) c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is Transform t)
                {
                    copy.transform = t;
                    t.parent = null;
                    t.children = new List<Transform>();
                }
            }
            foreach (Transform child in original.transform.children)
                Instantiate(child.gameObject).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Awake runs at once here even on an inactive object; Unity runs it only once the
            // object is active.
            component.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// components.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => ActiveBelow<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        internal IEnumerable<T> ActiveBelow<T>() =>
            activeSelf ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.ActiveBelow<T>())) : Enumerable.Empty<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.ActiveBelow<T>().ToArray();

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in gameObject.components.ToArray())
                c.GetType().GetMethod(methodName)?.Invoke(c, new[] { value });
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
