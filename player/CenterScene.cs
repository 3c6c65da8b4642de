using UnityEngine;

public static partial class Scenes
{
    static void RegisterCenter()
    {
        EngineHost.scenes["RocketCenterScene"] = () => { Make.Camera(5); Make.Managers(); Make.Fade(Make.Canvas()); };
    }
}
