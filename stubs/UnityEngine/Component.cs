// Stand-in for the Unity engine: Component, a part attached to a GameObject
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
        // Engine components (not MonoBehaviours) advance here once a frame, after Update.
        internal virtual void EngineUpdate(float deltaTime)
        {
        }

        // After Instantiate copied this component field by field from source.
        internal virtual void OnCloned(Component source)
        {
        }

        /// <summary>
        /// Instantiate copies engine components with this shallow MemberwiseClone, so their
        /// reference fields, the owner included, still point at the source's objects until CopyTree
        /// attaches the copy; Unity copies components through serialization instead.
        /// </summary>
        internal Component CloneComponent()
        {
            return (Component)MemberwiseClone();
        }
    }
}
