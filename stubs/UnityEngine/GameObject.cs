// Stand-in for the Unity engine (not the engine itself): scene objects and their components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the loaded scene, in creation order.
        /// </summary>
        internal static readonly List<GameObject> Scene = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            Components.Add(transform);
            Scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating wakes the components, children included, that have not woken yet.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillEvents(component, 0);
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Clone(string cloneName, Transform parent)
        {
            GameObject copy = new GameObject(cloneName) { activeSelf = false };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in Components.Skip(1))
            {
                copy.Attach(component.Copy());
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(child.name, copy.transform);
            }
            copy.transform.SetParent(parent);
            copy.SetActive(activeSelf);
            return copy;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Awake(component);
            }
        }
    }

    public class Component : Object
    {
        internal bool Awoken;
        internal bool Started;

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

        public T[] GetComponents<T>()
        {
            return gameObject.Components.OfType<T>().ToArray();
        }

        internal Component Copy()
        {
            // Field references are shared with the source, unlike Unity's Instantiate, which
            // points references inside the copied hierarchy at the copies.
            Component copy = (Component)MemberwiseClone();
            copy.Awoken = false;
            copy.Started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here, unlike Unity, where changing enabled calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
