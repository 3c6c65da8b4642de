/*
 * Turns one text line into simulated input: it splits the line on spaces, picks the action by the
 * first word and reads numbers from the words after it. A click goes through Press and Release,
 * which share the held object so that the release reaches the object the pointer went down on.
 * Show prints the active hierarchy, one line for each object with a text, slider, state button,
 * zone or clickable part.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The player's typed commands: touches, keys, tilt, the app's pause, time, and what the screen shows.</summary>
public static class Commands
{
    /// <summary>
    /// Set by Press and cleared by Release; while it is null, a release does nothing.
    /// </summary>
    static GameObject held;

    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces don't shift the words; a missing word
        // makes w[1] or w[2] throw IndexOutOfRangeException, which Program's loop reports.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "click": Press(Find(w[1])); Release(); break;
            case "press": Press(Find(w[1])); break;
            case "release": Release(); break;
            case "drag": Touch(new Vector2(Number(w[1]), Number(w[2]))); break;
            // Only w[2] is read and the space key is the one driven: key space down holds it, and
            // any other third word lets it go.
            case "key": Input.SetKey(KeyCode.Space, w[2] == "down"); break;
            case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
            case "background": EngineHost.ApplicationPause(true); break;
            case "foreground": EngineHost.ApplicationPause(false); break;
            case "wait": EngineHost.Wait(Number(w[1])); break;
            case "show": Show(); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under every locale; a bad number throws
    /// FormatException.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("nothing named " + name);

    static void Touch(Vector2 at)
    {
        Input.touches = new[] { new Touch { fingerId = 0, position = at } };
        Input.mousePosition = at;
    }

    static void Press(GameObject g)
    {
        held = g;
        Touch(g.transform.position);
        var data = new PointerEventData { position = Input.touches[0].position };
        foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
    }

    static void Release()
    {
        if (held == null) return;
        var g = held;
        // The position is read here, before the touches are emptied below.
        var data = new PointerEventData { position = Input.touches[0].position };
        held = null;
        foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        Input.touches = new Touch[0];
        // Only an enabled Button gets a click, after the up handlers have run and the touches are
        // gone; an EventTrigger gets its pointer click as well.
        if (g.GetComponent<Button>() is Button b && b.enabled) b.onClick.Invoke();
        if (g.GetComponent<EventTrigger>() is EventTrigger t) t.pointerClick.Invoke(data);
    }

    /// <summary>The scene's name, then each active object that shows something (and the world's zones), and the camera.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + EngineHost.loadedLevelName);
        foreach (var root in EngineHost.Roots()) Show(root);
        if (Camera.main != null) Console.WriteLine("camera " + Camera.main.transform.position + " size " + Camera.main.orthographicSize.ToString("F1"));
    }

    static void Show(GameObject g)
    {
        // An inactive object hides its whole subtree, so the walk stops here.
        if (!g.activeInHierarchy) return;
        // && binds tighter than ||, so either an enabled Button or any EventTrigger marks the
        // object [button], the same cases Release clicks.
        string what = string.Concat(
            g.GetComponent<Text>() is Text t ? " \"" + t.text + "\"" : "",
            g.GetComponent<Slider>() is Slider s ? " value " + s.value.ToString("F2") : "",
            g.GetComponent<StateButtonManager>() is StateButtonManager m ? " state " + m.getState() : "",
            g.GetComponent<CreateZone>() is CreateZone z ? " zone row " + z.row + " col " + z.col : "",
            g.GetComponent<Button>() is Button b && b.enabled || g.GetComponent<EventTrigger>() != null ? " [button]" : "");
        // An object with nothing to show prints no line, but its children are still walked.
        if (what != "") Console.WriteLine("  " + g.name + what);
        for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject);
    }
}
