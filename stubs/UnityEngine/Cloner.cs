// Stand-in for Unity's Instantiate: copies a whole hierarchy, each component's serialized fields
// (public or [SerializeField]), with references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceRoot = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copyRoot = CopyObjects(sourceRoot, map);
            copyRoot.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map);
            copyRoot.transform.SetParent(parent, false);
            if (placed)
            {
                copyRoot.transform.position = position;
                copyRoot.transform.rotation = rotation;
            }
            Engine.Refresh(copyRoot);
            return (Object)map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeState = source.activeState };
            copy.isPrefab = true;
            copy.notifiedActive = false;
            map[source] = copy;
            // A RectTransform takes the Transform's place first, so references map to the one kept.
            if (source.transform is RectTransform) copy.AddComponentInternal(typeof(Transform));
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                if (component.destroyed) continue;
                var clone = copy.AddComponentInternal(component.GetType());
                map[component] = clone;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var child in source.transform.children)
                CopyObjects(child.gameObject, map).transform.SetParent(copy.transform, false);
            copy.isPrefab = false;
            return copy;
        }

        private static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute)) && !type.IsValueType && !(value is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
