using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed stand-in for the screen and for touch. The screen is the active objects that show text
/// (UILabel) or take taps (a collider, or a script that answers OnClick or OnPress), in the order of
/// the scene tree, one a line: "> path: text" takes taps (with the text shown within it), "  path:
/// text" only shows text. The stand-in's blanks put a widget's parts (the components its scripts'
/// fields name) on children named after those fields; a tap on the widget reaches its parts too, as
/// it would reach them on the one object of the real widget.
/// </summary>
public static class ScreenText
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Dictionary<Type, bool> _handlers = new Dictionary<Type, bool>();

    public static string Read()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in Roots())
        {
            Write(root, root.name, false, text);
        }
        return text.ToString();
    }

    /// <summary>
    /// The first active object, in the order of the scene tree, with that name (a clone's name with
    /// or without "(Clone)"), or whose path ends with it, or that takes taps and shows that text; one
    /// that takes taps comes before one that does not.
    /// </summary>
    public static GameObject Find(string nameOrPath)
    {
        List<KeyValuePair<string, GameObject>> all = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject root in Roots())
        {
            Collect(root.transform, root.name, all);
        }
        List<GameObject> found = all.Where(p => p.Value.name == nameOrPath || p.Value.name == nameOrPath + "(Clone)"
            || p.Key == nameOrPath || p.Key.EndsWith("/" + nameOrPath)).Select(p => p.Value).ToList();
        return found.FirstOrDefault(TakesTaps) ?? found.FirstOrDefault()
            ?? all.Select(p => p.Value).FirstOrDefault(go => TakesTaps(go) && Shown(go) == nameOrPath);
    }

    /// <summary>
    /// A tap on the object and its parts, as UICamera delivers one; false when it can't be hit. Given a place (0 its
    /// left edge, 1 its right), the touch lands that far along the object's widget (its own, else the first within it).
    /// </summary>
    public static bool Tap(GameObject go, float? place = null)
    {
        UIWidget widget = place.HasValue ? go.GetComponentInChildren<UIWidget>() : null;
        Vector3[] corners = widget?.localCorners;
        return TapAt(go, widget == null ? null
            : widget.transform.TransformPoint(((corners[0] + corners[1]) * (1f - place.Value) + (corners[2] + corners[3]) * place.Value) * 0.5f));
    }

    private static bool TapAt(GameObject go, Vector3? at)
    {
        if (!UICamera.Click(go, at))
        {
            return false;
        }
        foreach (GameObject part in Parts(go))
        {
            TapAt(part, at);
        }
        return true;
    }

    private static IEnumerable<GameObject> Roots()
    {
        return EngineLoop.AllObjects.Where(go => go.transform.parent == null && go.activeInHierarchy);
    }

    private static void Collect(Transform t, string path, List<KeyValuePair<string, GameObject>> all)
    {
        all.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                Collect(child, path + "/" + child.name, all);
            }
        }
    }

    private static void Write(GameObject go, string path, bool inTap, StringBuilder text)
    {
        if (TakesTaps(go))
        {
            string shown = Shown(go);
            text.Append("> ").Append(path).Append(shown.Length > 0 ? ": " + shown : "").Append('\n');
            inTap = true;
        }
        else if (!inTap)
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.text.Length > 0)
            {
                text.Append("  ").Append(path).Append(": ").Append(label.text).Append('\n');
            }
        }
        List<GameObject> parts = inTap ? Parts(go).ToList() : new List<GameObject>();
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf && !parts.Contains(child.gameObject))
            {
                Write(child.gameObject, path + "/" + child.name, inTap, text);
            }
        }
    }

    /// <summary>The texts of the labels within the object, in tree order, joined; a slider shows its value first.</summary>
    private static string Shown(GameObject go)
    {
        IEnumerable<string> texts = go.GetComponentsInChildren<UILabel>().Where(l => l.text.Length > 0).Select(l => l.text);
        DiscreteSlider slider = go.GetComponent<DiscreteSlider>();
        return string.Join(" | ", slider != null ? texts.Prepend(slider.value.ToString(CultureInfo.InvariantCulture)) : texts);
    }

    private static bool TakesTaps(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider != null)
        {
            return collider.enabled;
        }
        return go.GetComponents<MonoBehaviour>().Any(s => s.enabled && Handles(s.GetType())) || Parts(go).Any(TakesTaps);
    }

    /// <summary>Whether the script answers the tap messages that UICamera sends.</summary>
    private static bool Handles(Type type)
    {
        bool handles;
        if (!_handlers.TryGetValue(type, out handles))
        {
            handles = false;
            for (Type t = type; t != typeof(MonoBehaviour) && !handles; t = t.BaseType)
            {
                handles = t.GetMethods(Fields).Any(m => m.Name == "OnClick" || m.Name == "OnPress");
            }
            _handlers[type] = handles;
        }
        return handles;
    }

    /// <summary>
    /// The blank parts: the active childless children that hold a script or collider that a script of the object
    /// names in a field of the child's name.
    /// </summary>
    private static IEnumerable<GameObject> Parts(GameObject go)
    {
        List<GameObject> parts = new List<GameObject>();
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Component part = f.GetValue(script) as Component;
                    if ((part is MonoBehaviour || part is Collider) && part && part.gameObject.activeSelf
                        && part.transform.parent == go.transform && part.transform.childCount == 0 && part.name == f.Name
                        && !parts.Contains(part.gameObject))
                    {
                        parts.Add(part.gameObject);
                    }
                }
            }
        }
        return parts;
    }
}
