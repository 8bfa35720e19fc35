// Stand-in for the Unity engine's player loop (not a Unity API): what a host calls to run a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A host builds a scene under an inactive root, sets the serialized fields, activates the root,
    /// then calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs the due Starts, then Update on every active, enabled component.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = GameObject.Scene.ToArray().SelectMany(g => g.Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.Started))
            {
                if (IsLive(behaviour))
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Started && IsLive(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
        }

        /// <summary>
        /// Unloads the scene: its woken components get OnDestroy, then its objects get no more frames
        /// and are no longer found.
        /// </summary>
        public static void Unload()
        {
            foreach (Component component in GameObject.Scene.ToArray().SelectMany(g => g.Components).Where(c => c.Awoken))
            {
                Send(component, "OnDestroy");
            }
            GameObject.Scene.Clear();
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.Components.ToList())
            {
                Awake(component);
            }
            foreach (Transform child in gameObject.transform)
            {
                Wake(child.gameObject);
            }
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour && !component.Awoken)
            {
                component.Awoken = true;
                Send(component, "Awake");
            }
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour.Awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls the message method found by name, whatever its access, in the class or a base class.
        /// An exception is logged and the frame goes on.
        /// </summary>
        private static void Send(Component component, string message)
        {
            Type type = component.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException);
            }
        }
    }

    /// <summary>
    /// Like the engine's serializer, gives every serialized UnityEvent field an instance.
    /// </summary>
    internal static class Serializer
    {
        internal static void FillEvents(object target, int depth)
        {
            for (Type type = target.GetType(); type != null && depth < 10; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    Type fieldType = field.FieldType;
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(target, value ?? Activator.CreateInstance(fieldType));
                    }
                    else if (value != null && fieldType.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(fieldType) && fieldType.Namespace?.StartsWith("System") != true)
                    {
                        FillEvents(value, depth + 1);
                        field.SetValue(target, value);
                    }
                }
            }
        }
    }
}
