// Part of the stand-in for the Unity engine: Instantiate, copying objects the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("Instantiate: no original to copy");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Component oc = original as Component;
            GameObject src = original as GameObject ?? (oc != null ? oc.go : null);
            if (src == null)
            {
                Object copy = original.Shallow();
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), typeof(Object), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var originals = new List<Component>();
            Engine.deferDepth++;
            try
            {
                GameObject root = CloneTree(src, null, map, originals);
                foreach (Component c in originals) CopyFields(c, map[c], c.GetType(), typeof(Component), map, 0);
                root.name = src.name + "(Clone)";
                if (place) { root.transform.localPosition = pos; root.transform.localRotation = rot; }
            }
            finally { Engine.EndDefer(); }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> originals)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            dst.activeFlag = src.activeFlag;
            Transform s = src.transform, d = dst.transform;
            map[src] = dst;
            map[s] = d;
            d.SetParentRaw(parent);
            // The copy's root is placed where the original is in the world.
            d.localPosition = parent == null ? s.position : s.localPosition;
            d.localRotation = parent == null ? s.rotation : s.localRotation;
            d.localScale = s.localScale;
            foreach (Component c in src.comps)
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = Engine.Attach(dst, (Component)Activator.CreateInstance(c.GetType(), true));
                    originals.Add(c);
                }
            foreach (Transform ch in s.children) CloneTree(ch.go, d, map, originals);
            return dst;
        }

        // Engine types copy their whole state; script types copy what Unity serializes.
        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (engine) f.SetValue(dst, Graph(f.GetValue(src), map));
                    else if (Serialized(f)) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, true);
        }

        static bool CanSerialize(Type t, bool top)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return top && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return top && CanSerialize(t.GetGenericArguments()[0], false);
            if (t.Namespace == "UnityEngine") return true;
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object o, Dictionary<object, object> map)
        {
            object c;
            return o != null && map.TryGetValue(o, out c) ? c : o;
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // A serialized value: references into the copied hierarchy are remapped, [Serializable] classes,
        // arrays and lists are copied anew (null ones come out empty / as new instances, null strings as "").
        static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return Remap(v, map);
            if (t == typeof(string)) return v ?? "";
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array a = v as Array;
                Array r = Array.CreateInstance(e, a == null ? 0 : a.Length);
                for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                IList r = (IList)Activator.CreateInstance(t);
                if (v != null) foreach (object x in (IList)v) r.Add(Copy(x, e, map, depth));
                return r;
            }
            if (t.Namespace == "UnityEngine") return Graph(v, map);
            if (t.IsValueType)
            {
                object box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, t, null, map, depth);
                return box;
            }
            // Unity's serializer allows ten levels of nested serialized classes; here the copy
            // gives up sooner, so a [Serializable] object nested deeper than seven levels comes
            // out null.
            if (depth >= 7) return null;
            object inst = Create(t);
            CopyFields(v ?? Create(t), inst, t, null, map, depth + 1);
            return inst;
        }

        static bool Plain(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

        // A deep copy of an engine type's private state; Unity Objects are remapped, not copied.
        static object Graph(object v, Dictionary<object, object> map)
        {
            if (v == null || v is Object) return Remap(v, map);
            Type t = v.GetType();
            if (Plain(t) || v is Type || v is Delegate || v is MemberInfo) return v;
            object done;
            if (!t.IsValueType && map.TryGetValue(v, out done)) return done;
            if (t.IsArray)
            {
                Array a = (Array)v, r = (Array)a.Clone();
                map[v] = r;
                if (a.Rank == 1 && !Plain(t.GetElementType()))
                    for (int i = 0; i < a.Length; i++) r.SetValue(Graph(a.GetValue(i), map), i);
                return r;
            }
            if ((t.Namespace ?? "").StartsWith("System"))
            {
                IDictionary d = v as IDictionary;
                if (d != null)
                {
                    IDictionary r;
                    try { r = (IDictionary)Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(v)); }
                    catch (Exception) { r = (IDictionary)Activator.CreateInstance(t); }
                    map[v] = r;
                    foreach (DictionaryEntry e in d) r[Graph(e.Key, map)] = Graph(e.Value, map);
                    return r;
                }
                IList l = v as IList;
                if (l != null && t.IsGenericType)
                {
                    IList r = (IList)Activator.CreateInstance(t);
                    map[v] = r;
                    foreach (object x in l) r.Add(Graph(x, map));
                    return r;
                }
                return v;
            }
            object c = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : memberwise.Invoke(v, null);
            if (!t.IsValueType) map[v] = c;
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Fields))
                    if (!Plain(f.FieldType)) f.SetValue(c, Graph(f.GetValue(v), map));
            return c;
        }
    }
}
