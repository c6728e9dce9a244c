// Stands in for UnityEngine.GameObject: components, activation and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool placeholder;
        internal bool sceneRoot;
        internal bool asset;
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.asset = asset;
            EngineHost.Register(this);
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// This stub stores any int, while Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset)
                    return false;
                for (Transform t = transform; (object)t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfFlag)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            activeSelfFlag = value;
            EngineHost.SyncActivation(this);
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = EngineHost.FindType(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: no script class named " + className);
                return null;
            }
            return AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            return EngineHost.AddComponent(this, componentType);
        }

        public Component GetComponent(Type type)
        {
            return EngineHost.GetComponent(this, type, true);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return EngineHost.GetComponents(this, typeof(T), false, false).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)EngineHost.GetComponentInChildren(this, typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return EngineHost.GetComponents(this, typeof(T), true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            EngineHost.SendMessage(this, methodName, value, options, false, false);
        }
    }
}
