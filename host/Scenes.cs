// The host's scene and resource tables (one file per part of the program, Scenes.*.cs): for each scene, its root objects, the scripts on each,
// and the prefabs and array sizes that the code relies on. Everything else a scene would hold is
// a blank placeholder (see stubs/UnityEngine/Engine.cs).
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Lobby();
        Fish();
        Animal();
        Priravio();
        Shz();
        Ddz();
        Wzq();
        Att();
        Landlord();
    }

    // Each part of the program adds its scenes in a file of its own.
    static partial void Lobby();
    static partial void Fish();
    static partial void Animal();
    static partial void Priravio();
    static partial void Shz();
    static partial void Ddz();
    static partial void Wzq();
    static partial void Att();
    static partial void Landlord();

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

    /// <summary>A prefab whose art is blank placeholders, with these scripts.</summary>
    static GameObject Prefab(string name, string tag, params Type[] scripts) => Engine.Prefab(() =>
    {
        var g = Engine.Placeholder(name, null);
        if (tag != null) g.tag = tag;
        foreach (var t in scripts) g.AddComponent(t);
        return g;
    });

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
