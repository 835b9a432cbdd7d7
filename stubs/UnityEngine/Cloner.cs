// Stand-in for the Unity engine (not the engine itself): Object.Instantiate's copy of an object
// tree with its components' serialized fields, references inside the tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject source = (original as GameObject) ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a component, such as a ScriptableObject
            // or a material, comes back as itself here, unlike Unity, whose Instantiate returns a
            // new copy of it.
            if (source == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            t.localScale = source.transform.lossyScale;
            EngineLoop.WakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name)
            {
                layer = source.layer, tag = source.tag, isPlaceholder = source.isPlaceholder, activeSelfFlag = source.activeSelfFlag
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            CopyEngineFields(source.transform, copy.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component componentCopy = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(componentCopy);
                map[c] = componentCopy;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                CopyEngineFields(child, childCopy.transform);
            }
            return copy;
        }

        private static void CopyEngineFields(Transform from, Transform to)
        {
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            // Only sizeDelta of a RectTransform's own layout is copied, not its anchors or pivot,
            // unlike Unity, which copies the whole RectTransform.
            if (from is RectTransform a && to is RectTransform b) { b.sizeDelta = a.sizeDelta; }
        }

        /// <summary>The fields the engine serializes: public or [SerializeField] ones for game scripts; all of an
        /// engine component's own state.</summary>
        private static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type x = t; x != null && x != typeof(Component) && x != typeof(Object); x = x.BaseType)
            {
                bool engine = x.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && !engine) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (f.DeclaringType == typeof(MonoBehaviour) || !engine && !Saved(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
            }
        }

        /// <summary>What the engine saves of a game script's field: engine objects, strings, numbers, enums, the
        /// engine's structs, arrays and lists of those, and the game's own [Serializable] classes.</summary>
        private static bool Saved(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // A game's own [Serializable] struct is not copied here, unlike Unity, which saves
            // such structs as it does serializable classes.
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly;
            if (t.IsArray) return Saved(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Saved(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, bool engine)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            // A null field of a game's [Serializable] class type stays null in the copy, while
            // Unity fills such a field with a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (engine) return Activator.CreateInstance(v.GetType());
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, false), i);
                return copy;
            }
            if (v is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(CopyValue(e, map, false));
                return copy;
            }
            object c = Activator.CreateInstance(v.GetType(), true);
            foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(c, CopyValue(f.GetValue(v), map, false));
            return c;
        }
    }
}
