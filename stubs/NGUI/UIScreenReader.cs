// Not part of NGUI: the stand-in's screen reader, for the start program and the tests. Describe
// lists what the screen shows (one line per active object that shows text, an input, a toggle or
// can be tapped); Tap and Type give input the way NGUI's camera would; a scene object with a
// collider is tapped by touching the screen over it, as a finger would. As NGUI's camera sends a
// tap to what is in front, an object cannot be tapped while a cover is in front of it: an active,
// enabled BoxCollider as large as the screen (ScreenWidth x ScreenHeight) under a panel of higher
// depth (an object's depth is that of its nearest UIPanel, 0 without one).
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class UIScreenReader
{
    /// <summary>The size of the stand-in's screen, in the units of NGUI's colliders.</summary>
    public const float ScreenWidth = 1280f;
    public const float ScreenHeight = 720f;

    private static List<GameObject> sCovers = new List<GameObject>();

    /// <summary>One line per active object worth showing, root by root, depth first:
    /// its path, then "text" for a label, [input] "value", [toggle on|off], [sprite name] for a
    /// sprite that can be tapped, and [tap] when it can be tapped.</summary>
    public static List<string> Describe()
    {
        List<string> lines = new List<string>();
        FindCovers();
        foreach (GameObject root in Engine.RootObjects())
        {
            Walk(root, lines);
        }
        return lines;
    }

    /// <summary>Taps the object at the path: it gets OnPress(true), OnPress(false) and OnClick,
    /// as from NGUI's camera. False when there is no such object or it cannot be tapped.</summary>
    public static bool Tap(string path)
    {
        GameObject go = Engine.FindByPath(path);
        FindCovers();
        if (go != null && !CanTap(go) && CanTouch(go))
        {
            Touch(go);
            return true;
        }
        if (go == null || !CanTap(go))
        {
            return false;
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    /// <summary>Types the text into the input at the path and submits it (onChange runs if the
    /// value changes). False when there is no active input there.</summary>
    public static bool Type(string path, string text)
    {
        GameObject go = Engine.FindByPath(path);
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            return false;
        }
        input.Type(text);
        return true;
    }

    private static void Walk(GameObject go, List<string> lines)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        string line = DescribeOne(go);
        if (line != null)
        {
            lines.Add(line);
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i).gameObject, lines);
        }
    }

    private static string DescribeOne(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        bool tappable = CanTap(go);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && label.enabled && label.text.Length > 0)
        {
            sb.Append(" ").Append(Quote(label.text));
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input != null && input.enabled)
        {
            sb.Append(" [input] ").Append(Quote(input.value));
        }
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null)
        {
            sb.Append(toggle.value ? " [toggle on]" : " [toggle off]");
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (tappable && sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
        {
            sb.Append(" [sprite ").Append(sprite.spriteName).Append("]");
        }
        if (tappable || CanTouch(go))
        {
            sb.Append(" [tap]");
        }
        if (sb.Length == 0)
        {
            return null;
        }
        return Engine.PathOf(go) + sb.ToString();
    }

    private static string Quote(string text)
    {
        return "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
    }

    /// <summary>Active, its collider (if any) on, and something answers a tap: a listener with an
    /// onClick or onPress, or another enabled component with an OnClick method.</summary>
    private static bool CanTap(GameObject go)
    {
        if (!go.activeInHierarchy || Covered(go))
        {
            return false;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            return false;
        }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            UIEventListener listener = mb as UIEventListener;
            if (listener != null)
            {
                if (listener.onClick != null || listener.onPress != null)
                {
                    return true;
                }
                continue;
            }
            if (mb.enabled && HasOnClick(mb))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>A scene object (no script on it, nothing of the UI above it) with an enabled box
    /// collider, seen by a main camera: the game picks it by a ray from where a finger touches the
    /// screen.</summary>
    private static bool CanTouch(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (!go.activeInHierarchy || collider == null || !collider.enabled || Camera.main == null || go.GetComponents<MonoBehaviour>().Length != 0)
        {
            return false;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<UIPanel>() != null || t.GetComponent<UIWidget>() != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>A finger goes down on the object's place on the screen for a frame and is lifted.</summary>
    private static void Touch(GameObject go)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
        Input.SetPointer(point, true);
        Engine.Step(Engine.FrameTime);
        Input.SetPointer(point, false);
        Engine.Step(Engine.FrameTime);
    }

    private static bool HasOnClick(MonoBehaviour mb)
    {
        MethodInfo m = Engine.FindMethod(mb.GetType(), "OnClick");
        return m != null && m.GetParameters().Length == 0;
    }

    /// <summary>Collects the active screen-sized colliders (the covers) of the screen as it is now.</summary>
    private static void FindCovers()
    {
        sCovers.Clear();
        foreach (GameObject root in Engine.RootObjects())
        {
            foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
            {
                if (box.enabled && box.gameObject.activeInHierarchy && box.size.x >= ScreenWidth && box.size.y >= ScreenHeight)
                {
                    sCovers.Add(box.gameObject);
                }
            }
        }
    }

    /// <summary>Whether a cover under a panel of higher depth is in front of the object.</summary>
    private static bool Covered(GameObject go)
    {
        int depth = PanelDepth(go);
        for (int i = 0; i < sCovers.Count; i++)
        {
            GameObject cover = sCovers[i];
            if (cover != go && cover.activeInHierarchy && PanelDepth(cover) > depth)
            {
                return true;
            }
        }
        return false;
    }

    private static int PanelDepth(GameObject go)
    {
        UIPanel panel = go.GetComponentInParent<UIPanel>();
        return panel != null ? panel.depth : 0;
    }
}
