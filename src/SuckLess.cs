/*
 * Extension helpers for hierarchy lookups, measuring, transform and vector tweaks, arrays, time
 * text and delayed actions. Get and Child look only at direct children, while RecChild and
 * FindFirst search the whole hierarchy. Size and ColliderSize walk the hierarchy through Measure,
 * which carries position and scale down from g and widens one shared bounds array through Extend.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers used all over the scripts, mostly as extension methods.
/// </summary>
public static class SuckLess
{
    /// <summary>
    /// Channels are packed alpha, red, green, blue from the top byte down. 0x80FF0000 gives red 1,
    /// green 0, blue 0 and alpha 128/255, about 0.5.
    /// </summary>
    public static Color Color(uint argb)
    {
        return new Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f,
                         (argb & 0xFF) / 255f, ((argb >> 24) & 0xFF) / 255f);
    }

    public static T Get<T>(this GameObject g) where T : Component { return g.GetComponent<T>(); }

    /// <summary>
    /// Direct child by name, or null.
    /// </summary>
    public static GameObject Get(this GameObject g, string name)
    {
        Transform t = g.transform.Find(name);
        return t == null ? null : t.gameObject;
    }

    public static T Get<T>(this GameObject g, string name) where T : Component
    {
        GameObject c = Get(g, name);
        return c == null ? null : c.GetComponent<T>();
    }

    public static GameObject Child(this GameObject g, string name) { return Get(g, name); }
    public static T Child<T>(this Component c, string name) where T : Component { return Get<T>(c.gameObject, name); }
    public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

    /// <summary>
    /// An existing component of type T is returned, so repeated calls never add a second one.
    /// </summary>
    public static T AddSingle<T>(this GameObject g) where T : Component
    {
        T t = g.GetComponent<T>();
        return t != null ? t : g.AddComponent<T>();
    }

    // The searches below go depth-first through the whole hierarchy, g included, inactive objects too.
    public static GameObject RecChild(this GameObject g, string name)
    {
        if (g.name == name) return g;
        foreach (Transform c in g.transform)
        {
            GameObject r = RecChild(c.gameObject, name);
            if (r != null) return r;
        }
        return null;
    }

    public static T FindFirst<T>(this GameObject g) where T : Component { return FindFirst<T>(g, null); }

    public static T FindFirst<T>(this GameObject g, string name) where T : Component
    {
        // With a name, only objects of that name are checked, but the search still descends
        // through every child.
        if (name == null || g.name == name)
        {
            T t = g.GetComponent<T>();
            if (t != null) return t;
        }
        foreach (Transform c in g.transform)
        {
            T r = FindFirst<T>(c.gameObject, name);
            if (r != null) return r;
        }
        return null;
    }

    public static GameObject FindWith<T>(this GameObject g) where T : Component
    {
        T t = FindFirst<T>(g);
        return t == null ? null : t.gameObject;
    }

    public static GameObject WithParent(this GameObject g, GameObject parent)
    {
        g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// Extent in g's own units of the active widgets (NGUI 2: size = localScale, centred) and box
    /// colliders of g and its hierarchy; a widget on g itself is 1x1. With children false only the
    /// direct children are measured. An empty extent is 1, and z is always 1.
    /// </summary>
    public static Vector3 Size(this GameObject g, bool children = true)
    {
        // Bounds start inverted, so an axis that nothing touched gives a negative width and falls
        // back to 1.
        float[] r = { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
        // A depth of -1 never reaches 0, so the whole hierarchy is measured; a depth of 1 stops
        // after g's direct children.
        Measure(g, Vector3.zero, Vector3.one, r, children ? -1 : 1);
        float w = r[2] - r[0], h = r[3] - r[1];
        return new Vector3(w > 0 ? w : 1, h > 0 ? h : 1, 1);
    }

    static void Measure(GameObject g, Vector3 pos, Vector3 scale, float[] r, int depth)
    {
        UIWidget w = g.GetComponent<UIWidget>();
        if (w != null)
        {
            UILabel l = w as UILabel;
            // A label counts its relativeSize scaled by the carried scale, while other widgets
            // count the carried scale alone.
            Extend(r, pos, l != null ? Vector3.Scale(scale, l.relativeSize) : scale);
        }
        BoxCollider b = g.GetComponent<BoxCollider>();
        if (b != null) Extend(r, pos + Vector3.Scale(scale, b.center), Vector3.Scale(scale, b.size));
        if (depth == 0) return;
        // Only children that are active themselves are measured, though g is measured even when
        // inactive. A child at (10, 0) with scale (80, 40) and a widget spans x from -30 to 50 and
        // y from -20 to 20, giving (80, 40, 1).
        foreach (Transform c in g.transform)
            if (c.gameObject.activeSelf)
                Measure(c.gameObject, pos + Vector3.Scale(scale, c.localPosition),
                        Vector3.Scale(scale, c.localScale), r, depth - 1);
    }

    static void Extend(float[] r, Vector3 centre, Vector3 size)
    {
        // Absolute values keep a negative scale from flipping the half extents.
        float hw = Math.Abs(size.x) / 2, hh = Math.Abs(size.y) / 2;
        r[0] = Mathf.Min(r[0], centre.x - hw);
        r[1] = Mathf.Min(r[1], centre.y - hh);
        r[2] = Mathf.Max(r[2], centre.x + hw);
        r[3] = Mathf.Max(r[3], centre.y + hh);
    }

    /// <summary>
    /// The collider and the widgets below it, in the parent's units.
    /// </summary>
    public static Vector3 ColliderSize(this GameObject g)
    {
        // Size leaves out g's own scale, so it is applied here.
        return Vector3.Scale(Size(g), g.transform.localScale);
    }

    public static Vector2 LabelSize(UILabel label)
    {
        return Vector2.Scale(label.relativeSize, label.transform.localScale);
    }

    public static Transform WithScale(this Transform t, Vector2 s)
    {
        t.localScale = new Vector3(s.x, s.y, t.localScale.z);
        return t;
    }

    public static Transform WithH(this Transform t, float h)
    {
        Vector3 s = t.localScale;
        s.y = h;
        t.localScale = s;
        return t;
    }

    public static Transform AtX(this Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
        return t;
    }

    /// <summary>
    /// A zero component gives infinity, as any float division by zero does.
    /// </summary>
    public static Vector3 Inv(this Vector3 v) { return new Vector3(1 / v.x, 1 / v.y, 1 / v.z); }
    public static Vector2 Inverse(this Vector2 v) { return new Vector2(1 / v.x, 1 / v.y); }
    public static Vector3 InvY(this Vector3 v) { return new Vector3(v.x, -v.y, v.z); }
    public static Vector3 WithX(this Vector3 v, float x) { return new Vector3(x, v.y, v.z); }
    public static Vector3 DecY(this Vector3 v, float dy) { return new Vector3(v.x, v.y - dy, v.z); }

    public static B[] Map<A, B>(this A[] xs, Func<A, B> f)
    {
        B[] r = new B[xs.Length];
        for (int i = 0; i < xs.Length; i++) r[i] = f(xs[i]);
        return r;
    }

    public static bool IsEmpty(this string s) { return string.IsNullOrEmpty(s); }

    /// <summary>
    /// "m:ss", e.g. 75.4 gives "1:15"; negative times show as "0:00".
    /// </summary>
    public static string ShowTime(this float seconds)
    {
        // Minutes do not wrap, so 3600 seconds shows as 60:00.
        int s = seconds > 0 ? (int)Mathf.Floor(seconds) : 0;
        return (s / 60) + ":" + (s % 60).ToString("00");
    }

    public static Coroutine DoAfter(this MonoBehaviour m, float delay, Action a)
    {
        // The coroutine runs on m, so the action never runs if m is destroyed or its object is
        // deactivated before the delay ends. The delay counts scaled game time.
        return m.StartCoroutine(After(delay, a));
    }

    static IEnumerator After(float delay, Action a)
    {
        yield return new WaitForSeconds(delay);
        a();
    }
}
