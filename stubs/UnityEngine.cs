// Stand-in for the Unity engine, which can't run here. It is not the engine: it holds only the
// members this project calls, one scene that is never unloaded, no frames and no rendering.
// new GameObject(name) makes a loose object standing for a prefab; Object.Instantiate copies it
// into the scene and sends Awake, then Start, to the copy's components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// True for an object, so that !found reads as "nothing was found".
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null;
        }

        /// <summary>
        /// Copies a GameObject, or a component's GameObject, into the scene. Returns the copy, or
        /// the copy's component matching the one given.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = (GameObject)source.MemberwiseClone();
            copy.name = source.name + "(Clone)";
            copy.components = source.components.Select(part => part.CopyTo(copy)).ToList();
            copy.transform.position = position;
            GameObject.scene.Add(copy);

            SendMessage(copy, "Awake");
            if (GameObject.scene.Contains(copy))
            {
                SendMessage(copy, "Start");
            }

            return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
        }

        /// <summary>
        /// Calls the named method, public or private, on each component that has one.
        /// </summary>
        static void SendMessage(GameObject target, string methodName)
        {
            foreach (Component part in target.components.ToList())
            {
                MethodInfo method = part.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
                method?.Invoke(part, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        public static void Destroy(Object obj)
        {
            GameObject.scene.Remove(obj as GameObject);
        }

        /// <summary>
        /// Nothing to do: no scene is ever unloaded here.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        { }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        /// <summary>
        /// Creates T even when its constructor is protected.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return scene.FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    { }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public struct Vector3
    { }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type requiredComponent)
        { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponentAttribute : Attribute
    { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            calls -= call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}
