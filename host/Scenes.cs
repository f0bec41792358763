// The host's scene and resource tables: for each scene, its root objects, the scripts on each,
// and the prefabs and array sizes that the code relies on. Everything else a scene would hold is
// a blank placeholder (see stubs/UnityEngine/Engine.cs).
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
    }

    /// <summary>The object at PATH (made with its parents where missing), with these scripts added.</summary>
    static GameObject Add(string path, params Type[] scripts)
    {
        GameObject g = null;
        string at = null;
        foreach (var name in path.Split('/'))
        {
            at = at == null ? name : at + "/" + name;
            var next = Engine.Find(at);
            if (next == null)
            {
                next = new GameObject(name);
                if (g != null) next.transform.SetParent(g.transform, false);
            }
            g = next;
        }
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    }

    static FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        ?? throw new ArgumentException(target.GetType().Name + " has no field " + name);

    /// <summary>Sets a serialized field, as the scene would (a prefab, a number).</summary>
    static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>Sizes a serialized array; its empty slots become placeholders.</summary>
    static void Size(object target, string field, int length)
    {
        var f = Field(target, field);
        f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), length));
    }
}
