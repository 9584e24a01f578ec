// Stand-in for the Unity engine: how Instantiate copies component fields (internal)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a MonoBehaviour's public and [SerializeField] fields from the source, deep-copying
    /// lists, arrays and serializable classes and remapping engine-object references through map.
    /// Other components keep their own field values, with references remapped, and then OnCloned
    /// runs.
    /// </summary>
    internal static class Cloning
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();

        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is MonoBehaviour)
            {
                for (Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    CopySerialized(t, src, dst, map, 0);
                return;
            }
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    object v = f.GetValue(dst);
                    object r = Remap(v, map);
                    if (!ReferenceEquals(r, v)) f.SetValue(dst, r);
                }
            }
            dst.OnCloned(src);
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopySerialized(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
            {
                if (!Serialized(f)) continue;
                object v = Copy(f.GetValue(src), f.FieldType, map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        // A serialized value as Unity copies it: engine objects remapped or shared, lists and
        // [Serializable] classes copied, anything Unity does not serialize left as constructed.
        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object o;
                return v != null && map.TryGetValue((Object)v, out o) ? o : v;
            }
            // Every struct is copied here, while Unity copies only its own value types and
            // [Serializable] structs.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return v;
            if (depth > 7) return Skip;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                if (v == null) return Array.CreateInstance(type.GetElementType(), 0);
                Array a = (Array)v, b = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = Copy(a.GetValue(i), type.GetElementType(), map, depth + 1);
                    if (e == Skip) return Skip;
                    b.SetValue(e, i);
                }
                return b;
            }
            // Lists and arrays nested inside lists or arrays are copied here too, though Unity
            // does not serialize them.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList b = (IList)Activator.CreateInstance(type);
                if (v != null)
                {
                    foreach (object x in (IList)v)
                    {
                        object e = Copy(x, et, map, depth + 1);
                        if (e == Skip) return Skip;
                        b.Add(e);
                    }
                }
                return b;
            }
            if (type.IsClass && type != typeof(object) && !type.IsAbstract && type.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                if (v == null) return Activator.CreateInstance(type);
                object c = Activator.CreateInstance(v.GetType());
                for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    CopySerialized(t, v, c, map, depth + 1);
                return c;
            }
            return Skip;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null)
            {
                Object r;
                return map.TryGetValue(o, out r) ? r : v;
            }
            Object[] arr = v as Object[];
            if (arr == null) return v;
            Object[] copy = null;
            for (int i = 0; i < arr.Length; i++)
            {
                Object r;
                if (arr[i] != null && map.TryGetValue(arr[i], out r))
                {
                    if (copy == null) copy = (Object[])arr.Clone();
                    copy[i] = r;
                }
            }
            return copy ?? v;
        }
    }
}
