// Stand-in for the engine's GameObject (UnityEngine): a named, taggable holder of components with a Transform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Components in the order they were added; the Transform is first.
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        // Made while a prefab was being built: never gets lifecycle messages, never found.
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        Transform ownTransform;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            ownTransform = (Transform)AddRaw(typeof(Transform));
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parentField;
                return activeSelfField && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, wasActive);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Required types come first; on a live active object Awake runs at once.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type type in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (type != null && GetComponent(type) == null) AddComponent(type);
                }
            }
            Component component = AddRaw(componentType);
            if (!Engine.sceneMode && activeInHierarchy) Engine.Awaken(new Component[] { component });
            return component;
        }

        // Creates the component with its owner already set, so its constructor may use gameObject.
        internal Component AddRaw(Type componentType)
        {
            var component = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(componentType);
            component.owner = this;
            ConstructorInfo constructor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            constructor.Invoke(component, null);
            components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component)) return component;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            AddComponents(list);
            return list.ToArray();
        }

        void AddComponents<T>(List<T> list)
        {
            foreach (Component component in components)
            {
                if (component is T) list.Add((T)(object)component);
            }
        }

        // Self first, then children depth first; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            AddComponents(list);
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        // Self, then each parent up; only active objects.
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; !ReferenceEquals(t, null); t = t.parentField)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component component in t.gameObject.components)
                {
                    if (component is T) return (T)(object)component;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        // Calls the method (any visibility) on every MonoBehaviour of this object, enabled or not.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour && !component.destroyed) Engine.Call((Behaviour)component, methodName, value);
            }
        }
    }
}
