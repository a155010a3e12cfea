/*
 * Runs the game without a display: each line read from standard input is a command, and its reply
 * is printed. The constructor hands Build to SceneManager.Builder before loading Menu, so every
 * later scene load, including one a game button asks for, calls back into this class and resets
 * boards, slots, overlays and panels. Commands either set Input.Fingers or invoke button and drag
 * callbacks directly, then run a few frames so Start, Update and the tweens can react before the
 * reply. Show reads the active objects back as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scenes Menu, LevelGrid and Game in code, as Unity would load them, starts at
/// Menu, runs frames and answers the typed commands that README.md lists.
/// </summary>
public partial class Host
{
    /// <summary>
    /// World units between two cells of a board, and the size of a piece's square.
    /// </summary>
    const float Spacing = 100;

    /// <summary>
    /// Frames run after each command, enough for a piece's settling turn and a board's start.
    /// </summary>
    const int Settle = 10;

    /// <summary>
    /// Set only while Game is built and null in Menu and LevelGrid, which is why Show and Drag
    /// reach these through ?. ; boards[b] is the (b+3)x(b+3) board.
    /// </summary>
    GrigCell[] boards;
    /// <summary>
    /// The ten tray slots; slot k, named k, sits at index k - 1.
    /// </summary>
    GameObject[] slots;
    /// <summary>
    /// One hint overlay for each board size, in the same order as boards.
    /// </summary>
    GameObject[] overlays;
    /// <summary>
    /// Objects that Show prints as one "panel" line instead of as separate texts.
    /// </summary>
    readonly List<GameObject> panels = new List<GameObject>();

    public static void Main()
    {
        // An exception from a command, such as a missing argument or an unparsable number, is
        // printed as "error: ..." and the loop goes on, so one bad line does not end the run.
        var host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(host.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public Host()
    {
        // Input.Fingers is static, so both fingers are cleared first; Builder has to be set before
        // Load, because Load calls it.
        Input.Fingers[0] = Input.Fingers[1] = null;
        SceneManager.Builder = Build;
        SceneManager.Load("Menu");
        // The Settle frames let each Start and the first Updates run before the first command.
        Frames(Settle);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            SceneManager.Frame();
        }
    }

    public string Run(string line)
    {
        // Repeated spaces give no empty words; an empty line gives no first word, so it falls
        // through to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "show":
                return Show();
            case "tap":
                return Tap(words[1]);
            case "drag":
                return Drag(int.Parse(words[1]));
            case "touch":
                // touch moves finger 1 (index 0) and turn moves finger 2 (index 1); both take
                // screen points.
                return Finger(0, words);
            case "turn":
                return Finger(1, words);
            case "lift2":
                // Only finger 2 is lifted, so a drag held by finger 1 goes on.
                Input.Fingers[1] = null;
                Frames(Settle);
                return "finger 2 up";
            case "lift":
                Input.Fingers[0] = Input.Fingers[1] = null;
                Frames(Settle);
                return "fingers up";
            case "wait":
                Frames(int.Parse(words[1]));
                return "waited " + words[1] + " frames";
        }
        return "commands: show, tap NAME, drag N, touch X Y, turn X Y, lift2, lift, wait N";
    }

    string Tap(string name)
    {
        // Active lists only active objects in scene order, so a hidden button is not found, and
        // among buttons with the same name the first one wins.
        GameObject button = SceneManager.Active().FirstOrDefault(o => o.name == name && o.GetComponent<Button>());
        if (button == null)
        {
            return "no button " + name;
        }
        // ButtonSelect's listener starts a scale tween and acts only when that tween ends. The
        // loop therefore runs frames while the button tweens or a load is pending, up to 600
        // frames (10 s at 1/60 s a frame).
        button.GetComponent<Button>().onClick.Invoke();
        for (int i = 0; i < 600 && (LeanTween.isTweening(button) || SceneManager.Pending); i++)
        {
            SceneManager.Frame();
        }
        Frames(Settle);
        // Current already names the new scene, since Frame carries out a pending load at its end.
        return "tapped " + name + ", scene " + SceneManager.Current;
    }

    string Drag(int number)
    {
        // number is 1-based, so drag 3 reads slots[2]. Outside Game, slots is null and the reply
        // is "no tray slot".
        GameObject slot = slots?[number - 1];
        if (slot == null || !slot.activeInHierarchy)
        {
            return "no tray slot " + number;
        }
        Input.Fingers[0] = new Vector2(slot.transform.position.x, slot.transform.position.y);
        // One frame runs with finger 1 already down, so the frame records it as held before the
        // BeginDrag entries are called.
        SceneManager.Frame();
        // Every BeginDrag entry of the slot's EventTrigger is called with an empty BaseEventData.
        foreach (EventTrigger.Entry entry in slot.GetComponent<EventTrigger>().triggers.Where(e => e.eventID == EventTriggerType.BeginDrag))
        {
            entry.callback.Invoke(new BaseEventData());
        }
        Frames(Settle);
        return "finger 1 drags from tray slot " + number;
    }

    string Finger(int finger, string[] words)
    {
        // InvariantCulture makes "12.5" parse the same on every machine locale.
        Input.Fingers[finger] = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        Frames(Settle);
        return "finger " + (finger + 1) + " at " + words[1] + " " + words[2];
    }

    static bool Under(GameObject o, Func<GameObject, bool> test)
    {
        // The walk starts at the parent, so o is never tested against itself; Under(p, a => a ==
        // o) thus means p lies somewhere below o.
        for (Transform t = o.transform.parent; t != null; t = t.parent)
        {
            if (test(t.gameObject)) return true;
        }
        return false;
    }

    /// <summary>
    /// The active texts and images below o: a text's name and words, an image's name and sprite.
    /// </summary>
    static string Describe(GameObject o, List<GameObject> active)
    {
        var parts = new List<string>();
        foreach (GameObject part in active.Where(p => Under(p, a => a == o)))
        {
            Image image = part.GetComponent<Image>();
            // When an object has both, the Text wins and its Image is left out.
            if (part.GetComponent<Text>()) parts.Add(part.name + " \"" + part.GetComponent<Text>().text + "\"");
            else if (image) parts.Add(part.name + (image.sprite ? "=" + image.sprite.name : ""));
        }
        return string.Join(", ", parts);
    }

    static string Turn(Transform t)
    {
        // Rounding can give 360, for example from 359.6, and % 360 turns that into 0.
        return (Math.Round(t.eulerAngles.z) % 360).ToString();
    }

    string Show()
    {
        var o = new StringBuilder("scene " + SceneManager.Current + "\n");
        List<GameObject> active = SceneManager.Active();
        foreach (GameObject g in active)
        {
            // Each active object gives at most one line. Texts inside a button or a panel are
            // skipped here because their owner's line already describes them.
            if (g.GetComponent<Button>()) o.Append("button " + g.name + ": " + Describe(g, active) + "\n");
            else if (panels.Contains(g)) o.Append("panel " + g.name + ": " + Describe(g, active) + "\n");
            else if (g.GetComponent<Text>() && !Under(g, a => a.GetComponent<Button>() || panels.Contains(a))) o.Append("text " + g.name + ": " + g.GetComponent<Text>().text + "\n");
        }
        GrigCell board = boards?.FirstOrDefault(b => b.gameObject.activeInHierarchy);
        if (board != null)
        {
            // Count is size * size, so the root gives the side length back; for example, 16 gives
            // 4.
            int size = (int)Math.Sqrt(board.Count);
            Vector3 cell0 = board.transform.GetChild(0).position;
            o.Append("board " + size + "x" + size + ", cell 0 at " + cell0.x + " " + cell0.y + ", spacing " + Spacing + " (. free, # locked):");
            for (int i = 0; i < board.Count; i++)
            {
                // A new row starts every size cells, so cell i prints at row i / size.
                o.Append((i % size == 0 ? "\n  " : "") + board.transform.GetChild(i).GetComponent<Image>().sprite.name);
            }
            o.Append("\ntray, rows " + slots[0].transform.parent.GetComponent<GridLayoutGroup>().constraintCount + ":\n");
            foreach (GameObject slot in slots.Where(s => s.activeInHierarchy))
            {
                GameObject piece = slot.transform.GetChild(0).gameObject;
                Color color = slot.GetComponent<Image>().color;
                // The slot's first child is read as its piece, and that piece's first child's
                // sprite names its look. An inactive piece prints as taken.
                o.Append("  " + slot.name + ": " + slot.GetComponent<DragCub>().Cub.name + " " + piece.transform.GetChild(0).GetComponent<Image>().sprite.name
                    + ", turn " + Turn(piece.transform) + ", " + (piece.activeSelf ? "shown" : "taken") + (color.g < 1 ? ", red " + (1 - color.g).ToString("0.00") : "") + "\n");
            }
            foreach (MoveCub piece in active.Select(g => g.GetComponent<MoveCub>()).Where(m => m != null))
            {
                Vector3 at = piece.transform.position;
                // Positions are rounded to whole world units.
                o.Append("piece " + piece.name + " at " + at.x.ToString("0") + " " + at.y.ToString("0") + ", turn " + Turn(piece.transform) + (piece.isDrag ? ", in hand" : "") + "\n");
            }
            // Only enabled cell images of the active overlay count; their red is read from the
            // first lit cell as 1 - g.
            List<Image> lit = overlays.First(v => v.activeInHierarchy).transform.Cast<Transform>().Select(t => t.GetComponent<Image>()).Where(i => i.enabled).ToList();
            o.Append("hint overlay: " + (lit.Count == 0 ? "none" : "cells " + string.Join(" ", lit.Select(i => i.name)) + ", red " + (1 - lit[0].color.g).ToString("0.00")) + "\n");
        }
        // These are the labels from the last frame's OnGUI calls, since Frame clears the list
        // before those calls.
        foreach (string label in GUI.Labels)
        {
            o.Append("label " + label + "\n");
        }
        // TrimEnd drops the newline after the last line.
        return o.ToString().TrimEnd();
    }
}
