// Stand-in for the Unity engine's UnityEngine.Object: names, Instantiate (copies the hierarchy and
// points references inside it at the copies), deferred Destroy, DontDestroyOnLoad, FindObjectOfType,
// and Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Lookups by type walk only the components on the host's active GameObjects. So
    /// FindObjectOfType for GameObject or for an asset type gives null here, whereas Unity also
    /// returns loaded objects of those types.
    /// </summary>
    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return o != null ? this == o : other == null && destroyed;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// A null original fails with a NullReferenceException from GetType, and a destroyed one is
        /// still copied. Unity throws an ArgumentException for both.
        /// </summary>
        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Clone(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { EngineHost.ScheduleDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        return c;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed)
                        found.Add((T)(Object)c);
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Copies a hierarchy as Unity's Instantiate does: public and [SerializeField] fields are copied
    /// (delegates are not serialized), references into the copied hierarchy lead to the copies, and
    /// arrays, lists and [Serializable] plain classes are copied by the same rule.
    /// </summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcRoot == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, typeof(Object), new Dictionary<Object, Object>());
                // The copy keeps the original's exact name, whereas Unity's Instantiate adds
                // "(Clone)" to assets such as ScriptableObjects as well.
                asset.name = original.name;
                return asset;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            EngineHost.suspend++;
            GameObject root;
            try
            {
                root = CloneTree(srcRoot, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, typeof(Component), map);
                root.name = srcRoot.name + "(Clone)";
                root.transform.localPosition = srcRoot.transform.position;
                root.transform.localRotation = srcRoot.transform.rotation;
            }
            finally
            {
                EngineHost.suspend--;
            }
            EngineHost.RefreshActivation(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.AttachTo(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            for (int i = 0; i < src.transform.childCount; i++)
                CloneTree(src.transform.GetChild(i).gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object src, object dst, Type stopAt, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
                        continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field that holds a [Serializable] plain class stays null in the copy. Unity's
            // serializer never keeps such fields null and gives the copy a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, typeof(object), map);
                return copy;
            }
            // Other reference types, such as a public Dictionary, are returned as they are, so the
            // copy shares the original's instance. Unity does not serialize such types and leaves
            // the copy's field as its own initializer set it.
            return value;
        }
    }
}
