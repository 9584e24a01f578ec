// Stand-in for the Unity engine: GameObject (components, activation, tags, Find, messages)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        Transform tr;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.Attach(this);
            components.Add(tr);
            Engine.Register(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public string tag
        {
            get { return tagName; }
            // Any string is taken as a tag here, while Unity throws when the tag is not defined in
            // its tag manager.
            set { tagName = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, while Unity also logs an error when the tag is
            // not defined.
            return tagName == tag;
        }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeSelfFlag; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshTree(this);
        }

        public void SetActiveRecursively(bool state)
        {
            SetFlagDeep(this, state);
            Engine.RefreshTree(this);
        }

        static void SetFlagDeep(GameObject go, bool state)
        {
            go.activeSelfFlag = state;
            foreach (Transform c in go.tr.children) SetFlagDeep(c.gameObject, state);
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(type, list, false, false);
            return list.ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), list, false, false);
            return ToArray<T>(list);
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(type, list, true, false);
            return list.Count > 0 ? list[0] : null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentInChildren(typeof(T)) as T;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(type, list, true, includeInactive);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), list, true, includeInactive);
            return ToArray<T>(list);
        }

        internal void Collect(Type type, List<Component> list, bool deep, bool includeInactive)
        {
            if (deep && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) list.Add(c);
            if (!deep) return;
            foreach (Transform child in tr.children) child.gameObject.Collect(type, list, true, includeInactive);
        }

        static T[] ToArray<T>(List<Component> list) where T : Component
        {
            T[] a = new T[list.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)list[i];
            return a;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, value, true, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, false, options);
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.tagName == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
