using UnityEngine;

public static partial class Scenes
{
    static void RegisterGame()
    {
        EngineHost.scenes["GameScene"] = () => { Make.Camera(12); Make.Managers(); Make.Fade(Make.Canvas()); };
    }
}
