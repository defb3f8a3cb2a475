/*
 * Builds game objects in code instead of from loaded assets. Go makes named children, Prefab makes
 * inactive templates registered under a path, and Add and Fill attach a component and then give
 * each of its still-empty serialized reference fields a new placeholder. Fill walks the
 * component's own class chain and asks Placeholder for a value per field. Placeholder in turn
 * calls Go, so every generated object hangs under the filled component's transform.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static GameObject Prefab(string path)
    {
        // The name is the last path segment, so "UI/UIHome" gives "UIHome"; a path without '/'
        // keeps its whole text, since LastIndexOf returns -1 and -1 + 1 = 0.
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        Engine.RegisterResource(path, go);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        var c = go.AddComponent<T>();
        Fill(c);
        return c;
    }

    public static void Fill(Component c, params string[] skip)
    {
        var unity = typeof(GameObject).Assembly;
        // Walks from the concrete type toward its bases and stops at the first class from
        // GameObject's assembly, so only fields declared by the program's own classes are filled.
        for (var t = c.GetType(); t != null && t.Assembly != unity; t = t.BaseType)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var f in t.GetFields(flags))
            {
                var serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), true);
                // Skips fields that already hold a Unity object, fields named in skip and readonly
                // fields, so callers can set fields by hand before calling Fill.
                if (!serialized || f.IsInitOnly || Array.IndexOf(skip, f.Name) >= 0 || f.GetValue(c) as UnityEngine.Object != null)
                {
                    continue;
                }
                var value = Placeholder(f.FieldType, f.Name, c.transform);
                // A null result means the field type has no placeholder (arrays, numbers, other
                // classes), so the field keeps its current value.
                if (value != null)
                {
                    f.SetValue(c, value);
                }
            }
        }
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        var unity = typeof(GameObject).Assembly;
        if (type == typeof(GameObject))
        {
            return Go(name, parent);
        }
        if (typeof(Transform).IsAssignableFrom(type))
        {
            return Go(name, parent).transform;
        }
        if (type == typeof(Sprite) || type == typeof(AudioClip))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        if (!typeof(Component).IsAssignableFrom(type) || type.Assembly != unity)
        {
            return null;
        }
        var concrete = type;
        if (concrete.IsAbstract)
        {
            // Takes the first public non-abstract subtype in that assembly's type list; if there
            // is none, the field stays empty.
            concrete = null;
            foreach (var t in unity.GetTypes())
            {
                if (!t.IsAbstract && t.IsPublic && type.IsAssignableFrom(t))
                {
                    concrete = t;
                    break;
                }
            }
            if (concrete == null)
            {
                return null;
            }
        }
        var go = Go(name, parent);
        var component = go.AddComponent(concrete);
        if (component is Button button)
        {
            button.targetGraphic = go.AddComponent<Image>();
        }
        return component;
    }
}
