/*
 * Registers every scene and shared asset, and builds the menu and finish scenes. Register stores
 * the music and sound clips, binds the scene names to their builders, then runs the rocket-part,
 * world, flight and centre registrations that the class's other files supply. Each scene builder
 * makes a camera, the managers and a canvas with its own layer, and adds the fade last.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scenes and assets, built in code in their plainest form: only the objects and fields the
/// scripts look up or that a job reaches, wired as the scenes wire them.
/// </summary>
public static partial class Scenes
{
    static readonly string[] clips = {
        "Musics/Funny Swing", "Musics/GameBackground", "Sounds/click", "Sounds/time", "Sounds/dead", "Sounds/bomb",
        "Sounds/dropout", "Sounds/prizeGet", "Sounds/accelerator", "Sounds/thunder", "Sounds/collision" };

    public static void Register()
    {
        // A second call returns at once, so scenes and assets are not registered twice.
        if (EngineHost.scenes.Count > 0) return;
        // Each clip is stored under its own path as a blank AudioClip.
        foreach (var path in clips) EngineHost.resources[path] = new AudioClip(path);
        EngineHost.scenes["MenuScene"] = MenuScene;
        EngineHost.scenes["FinishScene"] = FinishScene;
        RegisterRocketParts();
        RegisterWorld();
        RegisterGame();
        RegisterCenter();
    }

    static void MenuScene()
    {
        Make.Camera(5);
        Make.Managers();
        var canvas = Make.Canvas();
        var menu = Make.Ui("MenuMainLayer", canvas).AddComponent<MenuMainLayerManager>();
        // Two two-state buttons flank the switch at y -200, with the start button lower at -400.
        menu.rotateButton = Make.StateButton("RotateButton", menu.transform, -150, -200, 2);
        menu.gravityButton = Make.StateButton("GravityButton", menu.transform, 150, -200, 2);
        menu.sliderBar = Make.SliderBar("ControlSlider", menu.transform, 0, -200);
        Make.Button("StartButton", menu.transform, 0, -400, menu.onStartGameButtonClick);
        Make.Fade(canvas);
    }

    static void FinishScene()
    {
        Make.Camera(5);
        Make.Managers();
        var canvas = Make.Canvas();
        var finish = Make.Ui("FinishLayer", canvas, 0, 0, Screen.width, Screen.height);
        var manager = finish.AddComponent<FinishSceneManager>();
        // A click anywhere on the full-screen layer goes to FinishSceneManager.onClick.
        finish.AddComponent<EventTrigger>().pointerClick.AddListener(manager.onClick);
        Make.Text("FinishText", finish.transform, 0, 200, "You reached the top!");
        Make.Fade(canvas);
    }
}
