/*
 * Turns each console line into simulated player input. Do splits the line on whitespace, picks a
 * case by the first word and reports unreadable arguments instead of throwing. World coordinates
 * pass through the main camera to become screen points. Each mouse, touch or key change is
 * followed by UnityPlayer.Frame so the game sees it on a frame of its own. Press and Show look
 * objects up by name. The constructor registers scenes every time but adds message listeners only
 * once per process.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs frames and turns typed commands into the player's input: wait, click, drag, touch, press, key, load, show.
/// </summary>
public class Host
{
    /// <summary>
    /// Static, so repeated Host construction does not add the message listeners a second time.
    /// </summary>
    static bool wired;

    public Host()
    {
        Scenes.Register();
        if (wired) return;
        wired = true;
        // where a level hands over: printed as it goes
        foreach (string msg in new[] { "SHOW_PROGRESS", "PLAY_GAMEOVER_ANIM", "ShowGameOverEffect" })
            MessageCenter.AddMsgListener(msg, e => Debug.Log("[message] " + msg + (e == null ? "" : " " + e.Key)));
    }

    public bool Quit => UnityPlayer.QuitRequested;

    public void Start(string scene)
    {
        UnityPlayer.LoadScene(scene);
        UnityPlayer.Frame();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale; a malformed number throws
    /// FormatException, which Do catches.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Vector3 ToScreen(float x, float y)
    {
        var cam = Camera.main;
        // Without a main camera the world point is used unchanged as the screen point.
        return cam == null ? new Vector3(x, y) : cam.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    public void Do(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of blanks,
        // so "click  1   2" gives three words.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (w[0])
            {
                case "wait": UnityPlayer.Run(F(w[1])); break;
                case "click": Click(ToScreen(F(w[1]), F(w[2]))); break;
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? F(w[5]) : 0.5f); break;
                case "touch":
                    // Number pairs become touches: five words give (5 - 1) / 2 = 2 touches, an odd
                    // trailing number is dropped, and no numbers gives an empty set.
                    Input.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => (Vector2)ToScreen(F(w[1 + 2 * i]), F(w[2 + 2 * i]))));
                    UnityPlayer.Frame();
                    break;
                case "press": Press(string.Join(" ", w.Skip(1))); break;
                case "key": Input.SetKey(Input.ParseKey(w[1])); UnityPlayer.Frame(); break;
                case "load": UnityPlayer.LoadScene(string.Join(" ", w.Skip(1))); break;
                case "show": Show(string.Join(" ", w.Skip(1))); break;
                default: Console.WriteLine("commands: wait S | click X Y | drag X1 Y1 X2 Y2 [S] | touch X Y [X Y ...] | press NAME | key KEY | load SCENE | show NAME"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // A missing argument shows up here as IndexOutOfRangeException from w[n], a bad number
            // as FormatException; any other exception reaches the caller.
            Console.WriteLine("cannot read the command: " + e.Message);
        }
    }

    static void Click(Vector3 screen)
    {
        // Button down on one frame and up on the next, so press and release are seen separately.
        Input.SetMouse(screen, true);
        UnityPlayer.Frame();
        Input.SetMouse(screen, false);
        UnityPlayer.Frame();
    }

    static void Drag(float x1, float y1, float x2, float y2, float seconds)
    {
        Vector3 a = ToScreen(x1, y1), b = ToScreen(x2, y2);
        Input.SetMouse(a, true);
        UnityPlayer.Frame();
        // 0.5 s at a 0.02 s step gives 25 moves; at least one move is made even for 0 seconds.
        int frames = Math.Max(1, (int)Math.Round(seconds / UnityPlayer.Step));
        for (int i = 1; i <= frames; i++)
        {
            // Move i lands at i / frames of the way, so the last move reaches b exactly before
            // release.
            Input.SetMouse(Vector3.Lerp(a, b, (float)i / frames), null);
            UnityPlayer.Frame();
        }
        Input.SetMouse(b, false);
        UnityPlayer.Frame();
    }

    /// <summary>
    /// FindObjectsOfTypeAll includes inactive objects; ordering by !activeInHierarchy sorts false
    /// first, so an active match wins over an inactive one.
    /// </summary>
    static GameObject FindAny(string name)
        => Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

    static void Press(string name)
    {
        // Only active objects, as FindObjectsOfType returns, carrying a Graphic, a Selectable or
        // an event handler.
        var go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .FirstOrDefault(g => g.name == name && (g.GetComponent<Graphic>() != null || g.GetComponent<Selectable>() != null
                                                    || g.GetComponent<UnityEngine.EventSystems.IEventSystemHandler>() != null));
        if (go == null) { Console.WriteLine("no active UI element named " + name); return; }
        Rect r = Pointer.ScreenRect((RectTransform)go.transform);
        Pointer.Forced = go;
        Click(new Vector3(r.x + r.width / 2, r.y + r.height / 2));
    }

    static void Show(string name)
    {
        var go = FindAny(name);
        if (go == null) { Console.WriteLine(name + ": not in the scene"); return; }
        var text = go.GetComponent<Text>();
        // Prints the name, its active state, its world position and, for a Text, its string.
        Console.WriteLine($"{name}: {(go.activeInHierarchy ? "active" : "inactive")} at {go.transform.position}" + (text != null ? $" text \"{text.text}\"" : ""));
    }
}
