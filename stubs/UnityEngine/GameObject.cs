// Stand-in for UnityEngine.GameObject: its components, its transform, its active state and messages sent by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.activeSelf = true;
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// This stub only sets the flag, unlike Unity, which also runs OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        /// <summary>
        /// This stub builds the component with new and calls no Awake or OnEnable, unlike Unity,
        /// which runs them at once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            this.CollectComponents(found);
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found)
        {
            foreach (Component component in this.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in this.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.CollectComponents(found);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in this.components.ToArray())
            {
                EngineLoop.Call(component, methodName);
            }
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            this.transform.parent = null;
            this.transform.destroyed = true;
            foreach (Component component in this.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in this.transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            EngineLoop.objects.Remove(this);
        }
    }
}
