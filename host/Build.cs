// Helpers the scene builders use to make objects the way a scene file would hold them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Creates a bare object with an optional tag. Parenting happens before the position is set, so
    /// x and y become the local position and act as offsets from the parent when one is given. z is
    /// always 0.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, string tag = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Adds a RectTransform for UI use. Unlike Obj, it sets no position.
    /// </summary>
    public static GameObject Ui(string name, Transform parent, string tag = null)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// The text defaults to "". Program.Visible skips empty texts, so a label reports nothing until
    /// something writes into it.
    /// </summary>
    public static Text Label(string name, Transform parent, string text = "", string tag = null)
    {
        var t = Ui(name, parent, tag).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose click calls the given method, as wired in a scene.</summary>
    public static Button Btn(string name, Transform parent, object target = null, string method = null, params object[] args)
    {
        // Every button gets an Image and a child label named "Text" that shows the button's own
        // name. A click listener is added only when a target is given. Callers can add more
        // listeners to the returned button; they run in the order added.
        var g = Ui(name, parent);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        Label("Text", g.transform, name);
        if (target != null) b.onClick.AddPersistentListener(target, method, args);
        return b;
    }

    public static Slider MakeSlider(string name, Transform parent, string tag, float min, float max)
    {
        var s = Ui(name, parent, tag).AddComponent<Slider>();
        s.minValue = min; s.maxValue = max;
        return s;
    }

    public static Toggle MakeToggle(string name, Transform parent, string tag)
    {
        return Ui(name, parent, tag).AddComponent<Toggle>();
    }

    /// <summary>
    /// Adds the component and runs the setter at once, before returning. Fields assigned in a
    /// builder lambda are therefore set by the time the next line runs.
    /// </summary>
    public static T With<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Mass and kinematic flag are the only body settings; every other setting keeps the engine's
    /// default.
    /// </summary>
    public static Rigidbody2D Body(GameObject g, float mass = 1, bool kinematic = false)
    {
        var rb = g.AddComponent<Rigidbody2D>();
        rb.mass = mass; rb.isKinematic = kinematic;
        return rb;
    }

    public static AudioClip Clip(string name) { return new AudioClip(name); }
}
