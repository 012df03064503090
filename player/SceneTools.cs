using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the editor does for a scene file: objects in a hierarchy, and every serialized field of
/// the game's components pointed at an object of the scene. A field of a manager's or panel's type
/// points at that one object; any other reference gets a child object of its own, named after its
/// class (a game component) or after the field, and arrays get as many children as the code pages.
/// </summary>
public class SceneTools
{
    readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    readonly Dictionary<string, int> sizes;
    readonly HashSet<string> unset;
    static readonly Assembly game = typeof(GameManager).Assembly;

    public SceneTools(Dictionary<string, int> sizes, HashSet<string> unset)
    {
        this.sizes = sizes;
        this.unset = unset;
    }

    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>An object named after the component's class, the one every field of that type points at.</summary>
    public T Shared<T>(Transform parent, bool active = true) where T : Component
    {
        var c = Obj(typeof(T).Name, parent, active).AddComponent<T>();
        shared[typeof(T)] = c;
        return c;
    }

    public T Share<T>(T component) where T : Component
    {
        shared[component.GetType()] = component;
        return component;
    }

    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (var t = type; t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
            }
        }
    }

    /// <summary>Fills every serialized field of the game's components on the object and below it that is still empty.</summary>
    public void WireTree(GameObject root)
    {
        foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).ToList())
            if (c.GetType().Assembly == game) Wire(c);
    }

    public void Wire(Component c)
    {
        foreach (var f in Fields(c.GetType()))
        {
            if (unset.Contains(c.GetType().Name + "." + f.Name)) continue;
            object value = f.GetValue(c);
            int size = Size(c, f);
            bool empty = value == null || value is UnityEngine.Object o && !o || value is IList l && l.Count == 0 && size > 0;
            if (!empty) continue;
            f.SetValue(c, Make(c, f.Name, f.FieldType, size));
        }
    }

    int Size(Component c, FieldInfo f)
    {
        return sizes.TryGetValue(c.GetType().Name + "." + f.Name, out var n) || sizes.TryGetValue(f.Name, out n) ? n : 0;
    }

    object Make(Component owner, string name, Type type, int size)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray && type.GetArrayRank() > 1) return null;
        if (type.IsArray)
        {
            var e = type.GetElementType();
            var arr = Array.CreateInstance(e, size);
            for (int i = 0; i < size; i++) arr.SetValue(Element(owner, name, e, i), i);
            return arr;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var e = type.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < size; i++) list.Add(Element(owner, name, e, i));
            return list;
        }
        if (type == typeof(GameObject)) return Obj(name, owner.transform).gameObject;
        if (typeof(Transform).IsAssignableFrom(type)) return Obj(name, owner.transform).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (shared.TryGetValue(type, out var s)) return s;
            var child = Obj(type.Assembly == game ? type.Name : name, owner.transform);
            var c = child.AddComponent(type);
            if (type.Assembly == game) Wire(c);
            return c;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return null;
        if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            return Activator.CreateInstance(type);
        return null;
    }

    object Element(Component owner, string name, Type e, int i)
    {
        if (e == typeof(GameObject)) return Obj(name + i, owner.transform, true);
        if (typeof(Transform).IsAssignableFrom(e)) return Obj(name + i, owner.transform).transform;
        if (typeof(Component).IsAssignableFrom(e))
        {
            var c = Obj((e.Assembly == game ? e.Name : name) + i, owner.transform).AddComponent(e);
            if (e.Assembly == game) Wire(c);
            return c;
        }
        return Make(owner, name + i, e, 0);
    }
}
