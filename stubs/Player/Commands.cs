// Stand-in for the Unity engine's player (Unity engine): the commands of the README's "Commands"
// (tap, touch, drag, key, wait, screen, quit) driving the stand-in engine (StandIn.Host), and the
// screen printed as text. Public so the tests drive the game the same way.
using System.Collections.Generic;
using System.Text;
using StandIn;
using UnityEngine;

public static class Commands
{
    const int PressFrames = 3;   // a finger rests about 0.1 s on the glass
    const int DragFrames = 10;

    static List<string> shown = new List<string>();

    public static bool Ended { get; private set; }

    // Builds the scene afresh and returns the first screen.
    public static string Start()
    {
        Host.Reset();
        Ended = false;
        shown = new List<string>();
        Host.LoadScene();
        Host.Frame();
        return Changes(false);
    }

    // Runs one command line and returns what it printed.
    public static string Run(string line)
    {
        string[] w = (line ?? "").Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            switch (w[0])
            {
                case "tap":
                    if (w.Length < 2) return "usage: tap NAME\n";
                    string err = Tap(string.Join(" ", w, 1, w.Length - 1));
                    if (err != null) return err + "\n";
                    break;
                case "touch":
                    Vector2 p = Point(w, 1);
                    Press(p.x, p.y);
                    Release(p.x, p.y);
                    break;
                case "drag":
                    Vector2 a = Point(w, 1), b = Point(w, 3);
                    Press(a.x, a.y);
                    for (int i = 1; i <= DragFrames; i++)
                    {
                        Host.MouseMove(a.x + (b.x - a.x) * i / DragFrames, a.y + (b.y - a.y) * i / DragFrames);
                        Host.Frame();
                    }
                    Release(b.x, b.y);
                    break;
                case "key":
                    KeyCode k = (KeyCode)System.Enum.Parse(typeof(KeyCode), w[1], true);
                    Host.KeyDown(k);
                    Frames(PressFrames);
                    string held = Changes(false);   // what shows while the key is held
                    Host.KeyUp(k);
                    Frames(1);
                    return held + Changes(false);
                case "wait":
                    Host.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    return Changes(true);
                case "quit":
                    Host.Quit();
                    break;
                default:
                    return "unknown command: " + w[0] + " (tap NAME, touch X Y, drag X1 Y1 X2 Y2, key K, wait S, screen, quit)\n";
            }
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.ArgumentException || e is System.IndexOutOfRangeException)
        {
            return "bad command: " + line.Trim() + "\n";
        }
        if (Host.QuitRequested) Ended = true;
        return Changes(false);
    }

    static Vector2 Point(string[] w, int i)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        return new Vector2(float.Parse(w[i], inv), float.Parse(w[i + 1], inv));
    }

    static void Frames(int n) { for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame(); }

    // A press and release of the mouse (and so of a finger); a tk2d button whose collider is under
    // the point is pressed too, as 2D Toolkit's hit test would.
    static List<tk2dButton> pressed = new List<tk2dButton>();
    static void Press(float x, float y)
    {
        Host.MousePress(x, y);
        pressed = ButtonsAt(x, y);
        foreach (tk2dButton b in pressed) b.HostPress();
        Frames(PressFrames);
    }
    static void Release(float x, float y)
    {
        Host.MouseRelease(x, y);
        foreach (tk2dButton b in pressed) if (b) b.HostRelease();
        pressed.Clear();
        Frames(PressFrames);
    }

    static List<tk2dButton> ButtonsAt(float x, float y)
    {
        var hits = new List<tk2dButton>();
        foreach (GameObject g in Host.Objects)
        {
            if (!g.active) continue;
            foreach (tk2dButton b in g.GetComponents<tk2dButton>())
            {
                Camera cam = b.viewCamera != null ? b.viewCamera : Camera.main;
                if (!b.enabled || cam == null || b.collider == null) continue;
                RaycastHit hit;
                if (b.collider.Raycast(cam.ScreenPointToRay(new Vector3(x, y, 0f)), out hit, 1e8f)) hits.Add(b);
            }
        }
        return hits;
    }

    // A button the screen prints (enabled, its object shown) on an object named NAME,
    // else one whose messageName is NAME; the newest wins. 2D Toolkit gives no touch to the others.
    static string Tap(string name)
    {
        tk2dButton found = null;
        foreach (GameObject g in Host.Objects)
            if (Shown(g)) foreach (tk2dButton b in g.GetComponents<tk2dButton>()) if (b.enabled && g.name == name) found = b;
        if (found == null)
            foreach (GameObject g in Host.Objects)
                if (Shown(g)) foreach (tk2dButton b in g.GetComponents<tk2dButton>()) if (b.enabled && b.messageName == name) found = b;
        if (found == null) return "no button " + name;
        found.HostPress();
        Frames(PressFrames);
        if (found) found.HostRelease();
        Frames(PressFrames);
        return null;
    }

    // The screen: one line per active object that shows something, then the flow and the ad
    // state. Without `all`, only lines that appeared since the last print, lines gone (with "-"),
    // and the URLs, sounds and errors since then.
    static int errorsShown;
    static string Changes(bool all)
    {
        List<string> now = Screen();
        var sb = new StringBuilder();
        var before = new HashSet<string>(shown);
        var after = new HashSet<string>(now);
        if (!all) foreach (string l in shown) if (!after.Contains(l)) sb.Append("- ").Append(l).Append('\n');
        foreach (string l in now) if (all || !before.Contains(l)) sb.Append(l).Append('\n');
        shown = now;
        foreach (string u in Host.TakeOpened()) sb.Append("open: ").Append(u).Append('\n');
        foreach (string s in Host.TakeSounds()) sb.Append("sound: ").Append(s).Append('\n');
        var errors = new List<string>();   // each distinct error once, with its count
        var counts = new Dictionary<string, int>();
        for (; errorsShown < Host.Errors.Count; errorsShown++)
        {
            string e = Host.Errors[errorsShown].Split('\n')[0];
            if (counts.ContainsKey(e)) counts[e]++; else { counts[e] = 1; errors.Add(e); }
        }
        foreach (string e in errors) sb.Append("error: ").Append(e).Append(counts[e] > 1 ? " (x" + counts[e] + ")" : "").Append('\n');
        if (errorsShown > Host.Errors.Count) errorsShown = Host.Errors.Count;
        return sb.ToString();
    }

    static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (GameObject g in Host.Objects)
        {
            if (!Shown(g)) continue;
            string line = Describe(g);
            if (line != null) lines.Add(line);
        }
        GameManager gm = GameManager.Instance;
        lines.Add("flow: " + (gm ? gm.mFlow.ToString() : "-"));
        lines.Add("ad: " + AdvertisementHandler.State);
        return lines;
    }

    // Printed on the screen: active, its renderer on, and on screen (a unit always).
    static bool Shown(GameObject g)
    {
        Renderer r = g.renderer;
        return g.active && (r == null || r.enabled) && (g.GetComponent<charaStatus>() != null || Visible(g));
    }

    // On screen: no zero scale on it or a parent, and its position inside the main camera's view.
    static bool Visible(GameObject g)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
        Camera cam = Camera.main;
        if (cam == null) return true;
        Vector3 lo = cam.ScreenPointToRay(Vector3.zero).origin;
        Vector3 hi = cam.ScreenPointToRay(new Vector3(cam.GetScreenWidth(), cam.GetScreenHeight(), 0f)).origin;
        Vector3 p = g.transform.position;
        return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y;
    }

    static string Describe(GameObject g)
    {
        var parts = new List<string>();
        foreach (Component c in g.GetComponents<Component>())
        {
            if (c is Behaviour bh && !bh.enabled) continue;
            if (c is tk2dTextMesh tm) parts.Add("text \"" + tm.ShownText.Replace("\n", "\\n") + "\"");
            else if (c is tk2dButton b) parts.Add("button " + b.messageName);
            else if (c is tk2dBaseSprite bs && (bs.scale.x == 0f || bs.scale.y == 0f || bs.color.a == 0f)) continue;   // drawn at no size or clear
            else if (c is tk2dAnimatedSprite an) parts.Add("anim " + an.CurrentClipName);
            else if (c is tk2dBaseSprite sp && sp.CurrentSpriteName != "") parts.Add("sprite " + sp.CurrentSpriteName);
            else if (c is charaStatus u) parts.Add(Unit(u));
            else if (c is AudioSource au && Host.Playing(au) != null) parts.Add("playing " + Host.Playing(au) + (au.mute ? " (muted)" : ""));
        }
        return parts.Count == 0 ? null : g.name + ": " + string.Join(", ", parts);
    }

    static string Unit(charaStatus u)
    {
        Vector3 p = u.transform.position;
        float chip = Niwatower.MapChipSize;
        string cell = (int)(p.x / chip) + "," + (int)(p.y / chip);
        return "unit " + u.s_name + " " + (u.getisEnemy() ? "enemy" : "player") + " cell " + cell + " life " + u.i_life + "/" + u.getLifeMAX();
    }
}
