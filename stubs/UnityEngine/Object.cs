// Stand-in for Unity's engine (UnityEngine): Object (null-equality once destroyed, Destroy, Instantiate's deep copy, DontDestroyOnLoad, FindObject(s)OfType). Written for this game's calls; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Destroy takes effect at the end of the frame (or t game seconds later); DestroyImmediate at once.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if ((object)g == null && target is Component c) g = c.gameObject;
            if (!IsNull(g)) g.transform.root.gameObject.keep = true;
        }

        // Active scene objects only (no assets), in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            IEnumerable<Object> all = typeof(T) == typeof(GameObject) ? Host.objects.Cast<Object>() : Host.components;
            return all.Where(o => o is T && (o is GameObject g ? g : ((Component)o).gameObject).activeInHierarchy).Cast<T>().ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        // A plain copy, for assets such as textures.
        internal virtual Object Clone() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

        public static Object Instantiate(Object original) { return Copy(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }

        // Deep copy of a GameObject (or of a component's GameObject) with its children; the copies wake
        // once the whole hierarchy is copied (with the scene when made by a scene builder, never in a prefab).
        static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null)
            {
                Object o = original.Clone();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            Host.BeginDefer();
            try
            {
                copy = CopyTree(src, null, map);
                copy.name = src.name + "(Clone)";
                if (position.HasValue) { copy.transform.localPosition = position.Value; copy.transform.localRotation = rotation.Value; }
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            }
            finally { Host.EndDefer(); }
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.activeSelf = src.activeSelf;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            if ((object)parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.comps.ToArray())
            {
                if (c is Transform) continue;
                Component n = g.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
            }
            foreach (Transform t in src.transform.children.ToArray()) CopyTree(t.gameObject, g.transform, map);
            return g;
        }

        // Game classes: public and [SerializeField] fields, as Unity serializes them (base classes up to
        // MonoBehaviour). The engine's own components: all their fields. Delegates and events are never copied.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        // References into the copied hierarchy point at the copies, also inside arrays, List<T> and
        // [Serializable] plain classes (which are copied).
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(Remap(x, map));
                return n;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                if (map.TryGetValue(v, out object done)) return done;
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, t, map);
                return n;
            }
            return v;
        }
    }
}
