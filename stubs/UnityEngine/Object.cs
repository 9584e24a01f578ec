// Stand-in for the Unity engine: Object, the base of all engine objects (Unity's null, Instantiate, Destroy, Find)
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        string objectName = "";

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.name : objectName; }
            set { if (this is Component) ((Component)this).gameObject.name = value; else objectName = value ?? ""; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object ? this == (Object)o : (o == null && IsNull(this));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal virtual Object CloneAsset()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindObjectsOfType(type);
        }
    }
}
