using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: objects, panels, texts and buttons, placeholders for
/// art, and the pointer handlers of the hold-to-repeat buttons.
/// </summary>
public static class Kit
{
    /// <summary>Pointer down / up handlers of the hold buttons, by button object.</summary>
    public static readonly Dictionary<GameObject, (Action down, Action up)> Pointers = new Dictionary<GameObject, (Action down, Action up)>();

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static Sprite Sprite(string name) { return new Sprite(name); }
    public static Texture2D Texture(string name, int width = 32, int height = 32) { return new Texture2D(width, height) { name = name }; }
    public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
    public static AnimationClip Anim(string name, float length) { return new AnimationClip(name, length); }

    /// <summary>A UI text object.</summary>
    public static Text Label(GameObject parent, string name, string text = "", bool active = true)
    {
        return Add<Text>(Obj(name, parent, active), t => t.text = text);
    }

    /// <summary>A panel or popup: a direct child of the canvas with an Escape.</summary>
    public static GameObject Panel(GameObject canvas, string name, bool active = false, bool escape = true)
    {
        GameObject panel = Obj(name, canvas, active);
        Add<Image>(panel);
        if (escape) Add<Escape>(panel);
        return panel;
    }

    /// <summary>A plain button whose click runs onClick.</summary>
    public static GameObject Btn(GameObject parent, string name, Action onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Add<Image>(go);
        Button b = Add<Button>(go);
        b.onClick.AddListener(() => onClick());
        return go;
    }

    /// <summary>
    /// A button with a ButtonTransition of the given id (the object is named after it unless a name
    /// is given); its click goes to TransitionManager.Click.
    /// </summary>
    public static GameObject Trans(GameObject parent, TransitionManager tm, string id, GameObject[] deps = null, string name = null, bool active = true)
    {
        GameObject go = null;
        go = Btn(parent, name ?? id, () => tm.Click(go), active);
        ButtonTransition bt = Add<ButtonTransition>(go);
        bt.id = id;
        bt.unpressed = Sprite(id + " unpressed");
        bt.pressed = Sprite(id + " pressed");
        bt.lockedUnpressed = Sprite(id + " locked");
        bt.lockedPressed = Sprite(id + " locked pressed");
        bt.dependencies = deps ?? new GameObject[0];
        go.GetComponent<Image>().sprite = bt.unpressed;
        return go;
    }

    /// <summary>Registers pointer down / up handlers for a hold-to-repeat button.</summary>
    public static void Hold(GameObject button, Action down, Action up)
    {
        Pointers[button] = (down, up);
    }
}
