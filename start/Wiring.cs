// Builds scene objects and prefabs in code, as the Unity scene and prefab files held them: each
// serialized field the scripts use that the builder leaves unset gets a child object of its own
// (a prefab for a field named ...Prefab), with blank placeholders for art and sound.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Wiring
{
    /// <summary>A new object under a parent (or at the root), with components added in order.</summary>
    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>A prefab (kept out of the scene) holding one component, its unset fields filled.</summary>
    public static T Prefab<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        var go = Engine.Prefab(name);
        return Fill(go.AddComponent<T>(), fields);
    }

    /// <summary>Adds a component to an inactive object, sets the given fields and fills the rest.</summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var active = go.activeSelf;
        go.SetActive(false);
        var component = Fill(go.AddComponent<T>(), fields);
        go.SetActive(active);
        return component;
    }

    /// <summary>Given as a field's value, leaves the field unset: something else sets it at run time.</summary>
    public static readonly object None = new object();

    public static T Fill<T>(T component, params (string field, object value)[] fields) where T : Component
    {
        foreach (var (field, value) in fields.Where(f => f.value != None)) Inspector.Set(component, field, value);
        FillUnset(component, 3, fields.Where(f => f.value == None).Select(f => f.field).ToArray());
        return component;
    }

    private static void FillUnset(Component component, int depth, params string[] skipped)
    {
        if (depth == 0) return;
        for (var t = component.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (skipped.Contains(f.Name) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(component) is object set && !(set is Object o && o == null)) continue;
                var value = Make(component.transform, f.Name, f.FieldType, depth);
                if (value != null) f.SetValue(component, value);
            }
    }

    private static object Make(Transform parent, string name, Type type, int depth)
    {
        var prefab = name.EndsWith("Prefab");
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(GameObject)) return prefab ? Engine.Prefab(name) : Child(parent, name);
        if (type == typeof(Transform)) return Child(parent, name).transform;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition)
        {
            var go = prefab ? Engine.Prefab(name) : Child(parent, name);
            go.SetActive(false);
            var component = go.AddComponent(type);
            FillUnset(component, depth - 1);
            go.SetActive(true);
            return component;
        }
        if (type == typeof(Sprite)) return Sprite.Blank(name);
        if (type == typeof(AudioClip) || type == typeof(Texture) || type == typeof(RuntimeAnimatorController))
        {
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }
        return null;
    }

    /// <summary>The object in the scene whose name or path ends with the given one, the least deep
    /// first; "name#2" is the third such object in the scene's order.</summary>
    public static GameObject Find(string path, bool activeOnly = true)
    {
        var hash = path.LastIndexOf('#');
        var index = hash > 0 && int.TryParse(path.Substring(hash + 1), out var n) ? n : -1;
        var parts = (index < 0 ? path : path.Substring(0, hash)).Split('/');
        var found = Engine.Objects().Where(g => !activeOnly || g.activeInHierarchy).Where(g => Matches(g.transform, parts));
        return index < 0 ? found.OrderBy(g => Depth(g.transform)).FirstOrDefault() : found.Skip(index).FirstOrDefault();
    }

    private static bool Matches(Transform t, string[] parts)
    {
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != parts[i]) return false;
        return true;
    }

    private static int Depth(Transform t)
    {
        int depth = 0;
        for (; t.parent != null; t = t.parent) depth++;
        return depth;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
