// Stand-in for the Unity player: it makes the first scene (the main camera and the GameObject
// carrying the start component Main), runs frames, and lets a person (or a script) read the
// screen, click, type and choose, as a player would.
using System;
using System.Linq;
using System.Text;
using System.Threading;
using FairyGUI;
using UnityEngine;

public static class Player
{
    /// <summary>The first scene: the main camera and the start object.</summary>
    public static GameObject Start()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        // The scene's objects the battle finds by name: the bullet plane, effects, fish sounds and
        // the fishing background.
        new GameObject("BulletsParent").transform.position = new Vector3(0, 0, 100);
        new GameObject("EffectsParent");
        new GameObject("FishSoundsParent");
        new GameObject("BgFishing");
        // FairyGUI's camera for the UI, which the PvP scene switches off and on.
        new GameObject("Stage Camera").AddComponent<Camera>();
        GameObject main = new GameObject("Main");
        main.AddComponent<Main>();
        return main;
    }

    /// <summary>Runs n frames; each lets the network threads work for a moment.</summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            PlayerLoop.Frame();
            Thread.Sleep(2);
        }
    }

    /// <summary>The tree under GRoot: kind, name, text, and whether hidden or selected.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GObject o in GRoot.inst.children) Print(o, 0, sb);
        return sb.ToString();
    }

    static void Print(GObject o, int depth, StringBuilder sb)
    {
        sb.Append(new string(' ', depth * 2)).Append(o.GetType().Name);
        if (!string.IsNullOrEmpty(o.name)) sb.Append(' ').Append(o.name);
        if (!string.IsNullOrEmpty(o.text)) sb.Append(" \"").Append(o.text.Replace("\n", "\\n")).Append('"');
        if (o is GLoader l && !string.IsNullOrEmpty(l.url)) sb.Append(" <").Append(l.url).Append('>');
        if (o is GProgressBar p) sb.Append(" ").Append(p.value).Append('/').Append(p.max);
        if (o is GButton b && b.selected) sb.Append(" [selected]");
        if (o is GList list && list.selectedIndex >= 0) sb.Append(" [selected ").Append(list.selectedIndex).Append(']');
        if (o is GComboBox c) sb.Append(" [").Append(c.selectedIndex).Append(']');
        if (!o.visible) sb.Append(" [hidden]");
        if (o.grayed) sb.Append(" [grayed]");
        sb.Append('\n');
        if (o.visible && o is GComponent com)
        {
            foreach (GObject child in com.children.ToList()) Print(child, depth + 1, sb);
        }
    }

    /// <summary>
    /// The object at a path of names from GRoot, such as "MainLogin/contentPane/login"; a
    /// window is also found by its class name, and a list item by its index ("list/2").
    /// </summary>
    public static GObject Find(string path)
    {
        GObject current = GRoot.inst;
        foreach (string part in path.Split('/'))
        {
            GComponent com = current as GComponent;
            if (com == null) return null;
            GObject next = com.children.LastOrDefault(c => c.name == part || (c is Window && c.GetType().Name == part));
            if (next == null && int.TryParse(part, out int i) && i < com.children.Count) next = com.children[i];
            if (next == null) return null;
            current = next;
        }
        return current;
    }

    static GObject Get(string path)
    {
        GObject o = Find(path);
        if (o == null) throw new ArgumentException("nothing at " + path);
        return o;
    }

    /// <summary>A tap on the object: its onTouchBegin and onTouchEnd, then the click.</summary>
    public static void Click(string path)
    {
        GObject o = Get(path);
        o.onTouchBegin.Call();
        o.onTouchEnd.Call();
        GButton.Click(o);
    }

    /// <summary>Types into an input: its text is replaced and its onChanged fires.</summary>
    public static void Type(string path, string text)
    {
        GObject o = Get(path);
        o.text = text;
        o.Listener("onChanged").Call();
    }

    /// <summary>
    /// Touches the stage at a screen position (x right, y down, as FairyGUI counts) and holds the
    /// touch for the given frames: the stage's onTouchBegin, then onTouchEnd.
    /// </summary>
    public static void Touch(float x, float y, int frames)
    {
        Stage.inst.touchPosition = new Vector2(x, y);
        Stage.inst.onTouchBegin.Call();
        Frames(frames);
        Stage.inst.onTouchEnd.Call();
    }

    /// <summary>Chooses an entry of a combo box or a page of a list by index.</summary>
    public static void Choose(string path, int index)
    {
        GObject o = Get(path);
        if (o is GComboBox combo)
        {
            combo.selectedIndex = index;
            combo.onChanged.Call();
        }
        else if (o is GList list)
        {
            GButton.Click(list.GetChildAt(index));
        }
    }
}
