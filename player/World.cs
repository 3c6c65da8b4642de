using UnityEngine;

public static partial class Scenes
{
    /// <summary>Builds the world's prefabs once, as assets.</summary>
    static void RegisterWorld()
    {
    }

    /// <summary>
    /// Builds GameScene's world: CreatorManager with its prefabs, and the far, middle and close
    /// scenery layers, which it returns for GameCameraManager.distanViews.
    /// </summary>
    static DistantViewManager[] World()
    {
        var far = Make.Obj("FarView").AddComponent<DistantViewManager>();
        var middle = Make.Obj("MiddleView").AddComponent<DistantViewManager>();
        var close = Make.Obj("CloseView").AddComponent<DistantViewManager>();
        return new[] { far, middle, close };
    }
}
