/*
 * Creates the blank objects that every scene and prefab is assembled from: plain objects,
 * world-space sprites, UI elements placed in pixels from their parent's centre, and controls built
 * out of these. Image, Button, StateButton and SliderBar build on Ui and Image, adding components
 * to one object, while Canvas places a screen-sized UI root at the screen's centre. Managers,
 * Fade, Clip and Animator supply each scene's managers and the timed animation events that other
 * scripts answer.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Builds the plain objects that the scenes and prefabs are made of. Art is blank.</summary>
public static class Make
{
    /// <summary>
    /// Without a size, the blank sprite is 100 by 100.
    /// </summary>
    public static Sprite Blank(string name, float width = 100, float height = 100) => new Sprite(name, width, height);

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // x and y, set next as the local position, are measured from the parent, or from the
        // world's origin when parent is null.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>A sprite of a size in world units, with a collider of the same size when asked.</summary>
    public static SpriteRenderer Sprite(GameObject g, float width, float height, bool collider = false, bool trigger = false)
    {
        var r = g.AddComponent<SpriteRenderer>();
        // The sprite is made at 100 units per world unit, so a 20 by 1 tile gets a 2000 by 100
        // blank while its drawn size stays 20 by 1.
        r.sprite = Blank(g.name, width * 100, height * 100);
        r.size = new Vector2(width, height);
        if (collider)
        {
            var c = g.AddComponent<Collider2D>();
            // The collider matches the drawn size; trigger matters only when collider is set.
            c.size = r.size;
            c.isTrigger = trigger;
        }
        return r;
    }

    /// <summary>A UI object at a position in pixels from its parent's centre.</summary>
    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 40)
    {
        var g = new GameObject(name, typeof(RectTransform));
        var t = (RectTransform)g.transform;
        t.SetParent(parent, false);
        // The anchored position is the offset in pixels, and sizeDelta sets the width and height,
        // 100 by 40 unless given.
        t.anchoredPosition = new Vector2(x, y);
        t.sizeDelta = new Vector2(width, height);
        return g;
    }

    /// <summary>The screen-space canvas: its centre is the screen's.</summary>
    public static Transform Canvas(string name = "Canvas") => Ui(name, null, Screen.width / 2, Screen.height / 2, Screen.width, Screen.height).transform;

    public static Text Text(string name, Transform parent, float x = 0, float y = 0, string text = "")
    {
        var t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 40)
    {
        var i = Ui(name, parent, x, y, width, height).AddComponent<Image>();
        i.sprite = Blank(name, width, height);
        return i;
    }

    public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        // A button is a 100 by 40 image with a Button on it; a null onClick leaves the wiring to
        // the caller, as the store's diamond buttons do.
        var b = Image(name, parent, x, y).gameObject.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Slider Slider(string name, Transform parent, float x, float y)
    {
        return Ui(name, parent, x, y, 200, 20).AddComponent<Slider>();
    }

    public static StateButtonManager StateButton(string name, Transform parent, float x, float y, int states)
    {
        var image = Image(name, parent, x, y);
        var m = image.gameObject.AddComponent<StateButtonManager>();
        m.stateSprites = new Sprite[states];
        // One blank sprite per state, named after the button and the index, for example Tech1 0 to
        // Tech1 2 for three states.
        for (int i = 0; i < states; i++) m.stateSprites[i] = Blank(name + " " + i);
        // A tap runs the manager's onClick through a Button on the same image.
        image.gameObject.AddComponent<Button>().onClick.AddListener(m.onClick);
        return m;
    }

    /// <summary>A two-position switch: a tap on it slides the knob to the other side.</summary>
    public static SliderBar SliderBar(string name, Transform parent, float x, float y)
    {
        var g = Image(name, parent, x, y, 120, 40).gameObject;
        var bar = g.AddComponent<SliderBar>();
        // The two ends sit 30 pixels either side of the centre, and the knob starts on the left
        // one.
        bar.leftPoint = (RectTransform)Ui("Left", g.transform, -30, 0).transform;
        bar.rightPoint = (RectTransform)Ui("Right", g.transform, 30, 0).transform;
        bar.slider = Image("Knob", g.transform, -30, 0, 40, 40).rectTransform;
        g.AddComponent<Button>().onClick.AddListener(bar.onTouch);
        return bar;
    }

    public static Camera Camera(float size, float x = 0, float y = 0)
    {
        var g = Obj("Main Camera", null, x, y);
        // Tagged MainCamera so that Camera.main, which Commands.Show prints, finds it.
        g.tag = "MainCamera";
        var c = g.AddComponent<Camera>();
        c.orthographicSize = size;
        return c;
    }

    /// <summary>The managers every scene holds: the save, the sounds, and the bridge to the phone app.</summary>
    public static void Managers()
    {
        Obj("GameDataManager").AddComponent<GameDataManager>();
        var audio = Obj("SimpleAudioManager").AddComponent<SimpleAudioManager>();
        audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
        audio.soundSource = audio.gameObject.AddComponent<AudioSource>();
        // Created only while DeliverManager.ShareManager is null, so a scene adds none while one
        // is set.
        if (DeliverManager.ShareManager == null) Obj("DeliverManager").AddComponent<DeliverManager>();
    }

    /// <summary>The full-screen fade with its help text; each fade's animation ends in OnAnimationEnd.</summary>
    public static FadeManager Fade(Transform canvas)
    {
        var image = Image("Fade", canvas, 0, 0, Screen.width, Screen.height);
        var animator = image.gameObject.AddComponent<Animator>();
        // Each clip lasts 0.5 seconds with its event at 0.5, so OnAnimationEnd fires as either
        // fade finishes.
        animator.clips = new[] { Clip("FadeIn", 0.5f, (0.5f, "OnAnimationEnd")), Clip("FadeOut", 0.5f, (0.5f, "OnAnimationEnd")) };
        var fade = image.gameObject.AddComponent<FadeManager>();
        fade.helpText = Text("HelpText", image.transform, 0, -500, "Loading...");
        return fade;
    }

    /// <summary>
    /// Each event pairs a time in seconds with the name of the method it calls.
    /// </summary>
    public static AnimationClip Clip(string name, float length, params (float, string)[] events) => new AnimationClip(name, length, events);

    public static Animator Animator(GameObject g, params AnimationClip[] clips)
    {
        var a = g.AddComponent<Animator>();
        a.clips = clips;
        return a;
    }
}
