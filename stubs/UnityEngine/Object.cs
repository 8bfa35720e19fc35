// Stand-in for the Unity engine (not the engine itself): the base of every engine object.
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// True when the reference is set.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Copies the object, its components and its children under parent, as "name(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Clone(original.name + "(Clone)", parent);
        }

        /// <summary>
        /// The first component of type T on an active object of the scene, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.Scene.ToArray())
            {
                T component = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : null;
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)System.Activator.CreateInstance(typeof(T), true);
        }
    }
}
