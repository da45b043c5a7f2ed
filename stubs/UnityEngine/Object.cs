// Stand-in for Unity's UnityEngine.Object: name, Destroy at the end of the frame, fake null, Instantiate (whole-hierarchy copies), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && (object)c.go != null ? c.go.name : _name; }
            set
            {
                if (this is Component c && (object)c.go != null) c.go.name = value;
                else _name = value ?? "";
            }
        }

        /// <summary>Removes obj at the end of the frame, or t seconds of scaled time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Runtime.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>The copy keeps the original's local position, rotation and scale under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        /// <summary>The live components of active objects; the array's element type is type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            // Only components are collected, so asking for GameObject gives an empty array here,
            // while Unity returns the active GameObjects.
            foreach (GameObject go in Runtime.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (yNull) return x.destroyed;
            if (xNull) return y.destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region copying

        private static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                // This copy is shallow, so reference fields stay shared. A Material copied this
                // way shares its colour and offset dictionaries with the original, while Unity
                // copies such objects through serialization.
                Object plain = (Object)original.MemberwiseClone();
                plain.destroyed = false;
                plain.name = original.name + "(Clone)";
                return plain;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            Runtime.building++;
            try
            {
                copy = CopyTree(source, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                Runtime.building--;
            }

            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.AttachRaw(parent);
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            if (parent != null && parent.go.isAsset) Runtime.MarkAsset(copy);
            else Runtime.Register(copy);
            Runtime.Refresh(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfField = src.activeSelfField;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;

            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.go = dst;
                dst.components.Add(made);
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }

            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = CopyTree(child.go, map, pairs);
                childCopy.transform.parentField = dst.transform;
                dst.transform.children.Add(childCopy.transform);
            }
            return dst;
        }

        private static readonly Assembly StandInAssembly = typeof(Object).Assembly;

        /// <summary>
        /// What Unity serializes: for the scripts, public or [SerializeField] fields that are not
        /// [NonSerialized], static or readonly; for the stand-ins' own components, all their state.
        /// </summary>
        private static bool IsSerialized(FieldInfo f)
        {
#pragma warning disable SYSLIB0050 // [NonSerialized] is what Unity reads too
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
#pragma warning restore SYSLIB0050
            if (f.DeclaringType.Assembly == StandInAssembly) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly;
        }

        private static bool CanSerialize(Type t)
        {
            // Any struct passes here. Unity serializes only its built-in structs and those marked
            // [Serializable], and leaves other struct fields of a copy as the new object's
            // constructor set them.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<int[]> pass this check and are copied,
            // while Unity does not serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && CanSerialize(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
        }

        /// <summary>
        /// References into the copied hierarchy point at the copy; other objects are shared. Arrays,
        /// lists and [Serializable] classes are copied (to Unity's depth limit of 7).
        /// </summary>
        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null [Serializable] class field stays null in the copy. Unity stores no null for
            // such classes and gives the copy a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth >= 7) return null;
            object made = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, made, map, depth + 1);
            return made;
        }

        #endregion
    }
}
