// Helpers for the scene builders: what Unity's editor would have saved in a scene, made in code.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>A GameObject under a parent, with its tag and components.</summary>
    public static GameObject Obj(string name, Transform parent = null, string tag = null, params Type[] components)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    public static GameObject Obj(string name, GameObject parent, string tag = null, params Type[] components)
    {
        return Obj(name, parent == null ? null : parent.transform, tag, components);
    }

    /// <summary>A text label.</summary>
    public static Text Label(string name, GameObject parent, string tag = null, string text = "")
    {
        var t = Obj(name, parent, tag, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose click calls an action.</summary>
    public static Button Button(string name, GameObject parent, Action onClick = null)
    {
        var b = Obj(name, parent, null, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>A window: inactive until opened; its Animator's "Close" clip hides it.</summary>
    public static GameObject Window(string name, GameObject parent)
    {
        var g = Obj(name, parent, null, typeof(Image), typeof(Animator));
        g.GetComponent<Animator>().clips["Close"] = a => a.gameObject.SetActive(false);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Sets each serialized reference that is still empty, as the scene would: a child named after the
    /// field with the component it asks for; blank art for sprites, sounds and fonts; windows for
    /// GameObject fields. Fields named in skip stay empty.
    /// </summary>
    public static T Wire<T>(T c, params string[] skip) where T : Component
    {
        GameObject host = c.gameObject;
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (skip.Contains(f.Name) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
            if (f.GetCustomAttribute<HideInInspector>() != null) continue;
            object v = f.GetValue(c);
            Type t = f.FieldType;
            if (v != null && !(v is UnityEngine.Object o && o == null)) continue;
            object made = Make(t, f.Name, host);
            if (made != null) f.SetValue(c, made);
        }
        return c;
    }

    static object Make(Type t, string name, GameObject host)
    {
        if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Font) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material))
        {
            var o = (UnityEngine.Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        if (t.IsArray && t.GetElementType() == typeof(Sprite))
        {
            var a = new Sprite[12];
            for (int i = 0; i < a.Length; i++) a[i] = new Sprite { name = name + i };
            return a;
        }
        if (t.IsArray && typeof(Component).IsAssignableFrom(t.GetElementType())) return Array.CreateInstance(t.GetElementType(), 0);
        if (t == typeof(GameObject)) return Window(name, host);
        if (t == typeof(Button)) return Button(name, host);
        if (t == typeof(Text) || t == typeof(Image) || t == typeof(InputField) || t == typeof(RawImage) || t == typeof(Scrollbar) || t == typeof(Animator)
            || t == typeof(TMPro.TextMeshProUGUI) || t == typeof(AudioSource) || t == typeof(ScrollRect) || t == typeof(SpriteRenderer))
        {
            var g = Obj(name, host, null, t);
            if (t == typeof(InputField)) g.AddComponent<Image>();
            return g.GetComponent(t);
        }
        return null;
    }
}
