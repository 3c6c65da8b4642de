/*
 * Builds the flight. At registration, the result, pause, coin award, help and explosion objects
 * become prefabs, kept in static fields or in the resources, and GameScene is bound to a builder
 * that lays out the flight each time the scene loads. The builder hands the stored prefabs to the
 * HUD and the rocket, so the fields hold null until the asset lambda has run. It places the camera
 * with its sky colours and scenery layers, the ground, the HUD, the two touch controls, the
 * countdown and the rocket, then the fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    /// <summary>
    /// Set in the asset lambda below and handed to the HUD and the rocket in GameScene.
    /// </summary>
    static GameObject resultLayer, pauseLayer, coinAward, explosion;

    /// <summary>The flight's prefabs, built once as assets, and GameScene.</summary>
    static void RegisterGame()
    {
        EngineHost.BuildAssets(() =>
        {
            // The result texts are stacked 80 pixels apart, from 200 down to -120, with the OK
            // button lower at -300.
            var result = Make.Canvas("ResultLayer");
            var r = result.gameObject.AddComponent<ResultLayerManager>();
            (r.timeValue, r.heightValue, r.getCoinValue) =
                (Make.Text("ResultTime", result, 0, 200), Make.Text("ResultHeight", result, 0, 120), Make.Text("ResultCoins", result, 0, 40));
            (r.diamondValue, r.totoalCoinValue) = (Make.Text("ResultDiamonds", result, 0, -40), Make.Text("ResultTotal", result, 0, -120));
            Make.Button("OKButton", result, 0, -300, r.onButtonClick);
            resultLayer = result.gameObject;

            // Each row is an on button, a switch and an off button at x -200, 0 and 200: music at
            // y 200, sound at y 100.
            var pause = Make.Canvas("PauseLayer");
            var p = pause.gameObject.AddComponent<PauseLayerManager>();
            (p.musicOpenButton, p.musicBar, p.musicCloseButton) =
                (Make.StateButton("MusicOn", pause, -200, 200, 2), Make.SliderBar("MusicSlider", pause, 0, 200), Make.StateButton("MusicOff", pause, 200, 200, 2));
            (p.soundOpenButton, p.soundBar, p.soundCloseButton) =
                (Make.StateButton("SoundOn", pause, -200, 100, 2), Make.SliderBar("SoundSlider", pause, 0, 100), Make.StateButton("SoundOff", pause, 200, 100, 2));
            Make.Button("ReturnButton", pause, 0, -100, p.onReturnGameButton);
            Make.Button("MenuButton", pause, 0, -200, p.onToMenuClick);
            pauseLayer = pause.gameObject;

            var award = Make.Obj("CoinAward").AddComponent<CoinAwakeManager>();
            award.text = Make.Text("CoinAwardValue", award.transform);
            coinAward = award.gameObject;

            var help = Make.Canvas("UIHelpLayer");
            // The trigger's click goes to the UIHelpLayer added to the same object.
            help.gameObject.AddComponent<EventTrigger>().pointerClick.AddListener(help.gameObject.AddComponent<UIHelpLayer>().onClick);
            Make.Text("HelpTip", help, 0, 0, "Hold the right to thrust, turn the wheel to steer. Tap twice to close.");
            // Stored in the resources by path rather than in one of the static fields.
            EngineHost.resources["Prefabs/UI/UIHelpLayer"] = help.gameObject;

            // The explosion ends with its animation; its particles, replayed a frame after it appears, would also remove it.
            explosion = Make.Obj("Explosion");
            explosion.AddComponent<RocketExplode>();
            // The event sits at 1.2 seconds, the clip's full length, so onEnd comes as the
            // animation closes.
            Make.Animator(explosion, Make.Clip("Explode", 1.2f, (1.2f, "onEnd")));
            explosion.AddComponent<ParticleSystem>();
            explosion.AddComponent<CFX_AutoDestructShuriken>();
            explosion.AddComponent<CFX_ShurikenThreadFix>();
        });
        EngineHost.scenes["GameScene"] = GameScene;
    }

    /// <summary>The rocket stands at the origin, so world height is flight height; the camera starts 8 above.</summary>
    static void GameScene()
    {
        Make.Managers();
        // An orthographic camera of size 12 at height 8.
        var cameraManager = Make.Camera(12, 0, 8).gameObject.AddComponent<GameCameraManager>();
        // Three sky colours, going from light blue through dark blue to near black.
        cameraManager.skyColor = new[] { new Color(0.4f, 0.7f, 1), new Color(0.1f, 0.1f, 0.4f), new Color(0, 0, 0.05f) };
        cameraManager.topPositionY = 9500;
        cameraManager.distanViews = World();

        // The ground: three tiles, their top just under the rocket's lowest part (the tail's, at -2.5),
        // so the rocket stands on the pad and lifts off without touching it.
        var ground = Make.Obj("Ground", null, 0, -3.1f).AddComponent<GamePlatformManager>();
        // The tiles are 20 wide at x -20, 0 and 20, so together they span -30 to 30 with no gap.
        // Each is 1 high around the parent's -3.1, so its top lies at -3.1 + 0.5 = -2.6, 0.1 below
        // the tail's -2.5.
        ground.leftPlatform = Make.Sprite(Make.Obj("GroundLeft", ground.transform, -20), 20, 1, collider: true);
        ground.middlePlatform = Make.Sprite(Make.Obj("GroundMiddle", ground.transform), 20, 1, collider: true);
        ground.rightPlatform = Make.Sprite(Make.Obj("GroundRight", ground.transform, 20), 20, 1, collider: true);
        Make.Obj("MaxHeightLine").AddComponent<MaxHeightLine>();

        var canvas = Make.Canvas();
        // The HUD fills the screen and is centred on the canvas, so its children's pixel offsets
        // are measured from the screen's centre.
        var hud = Make.Ui("HUD", canvas, 0, 0, Screen.width, Screen.height).AddComponent<MainUIManager>();
        var h = hud.transform;
        hud.pauseLayerPrefab = pauseLayer;
        hud.pauseButton = Make.Button("PauseButton", h, 200, 580, hud.onPauseButtonClick);
        hud.soundButton = Make.Button("SoundButton", h, 300, 580, hud.onSoundButtonClick);
        (hud.oilBar, hud.oilValue, hud.hpBar) = (Make.Slider("FuelBar", h, -220, 580), Make.Text("Fuel", h, -60, 580), Make.Slider("HPBar", h, -220, 540));
        (hud.heightValue, hud.timeValue, hud.coinValue) = (Make.Text("Height", h, 60, 580, "0"), Make.Text("Time", h, 60, 540, "00:00"), Make.Text("Coins", h, 60, 500, "0"));
        // A 20 by 800 bar at the lower left, with a thin mark for the best height and a thicker
        // one for the rocket.
        hud.heightBar = Make.Image("HeightBar", h, -330, -400, 20, 800).gameObject.AddComponent<HeightBar>();
        hud.heightBar.lastMaxHeight = Make.Image("BestMark", hud.heightBar.transform, 0, 0, 30, 4).rectTransform;
        hud.heightBar.currentHeight = Make.Image("RocketMark", hud.heightBar.transform, 0, 0, 30, 10).rectTransform;

        // The steering wheel sits at the lower left and the thrust area at the lower right, each
        // 250 pixels square, as the help text describes.
        var wheel = Make.Image("RotateWheel", canvas, -200, -450, 250, 250).gameObject.AddComponent<RotaterManager>();
        wheel.rotator = Make.Image("Rotator", wheel.transform, 0, 0, 250, 250).rectTransform;
        var thrust = Make.Image("ThrustArea", canvas, 200, -450, 250, 250).gameObject.AddComponent<ClickViewManager>();

        var count = Make.Text("Countdown", canvas, 0, 200);
        count.gameObject.AddComponent<Countdown>().text = count;
        // A four-second clip that calls countDown at 1, 2 and 3 seconds and onEnd at 4.
        Make.Animator(count.gameObject, Make.Clip("Countdown", 4, (1, "countDown"), (2, "countDown"), (3, "countDown"), (4, "onEnd")));

        var body = Make.Obj("Rocket");
        // The same tag that the part prefabs carry.
        body.tag = "Rocket";
        // The body gets its Rigidbody2D and an empty Main child before Rocket is added; Rocket
        // then receives the camera, both controls and the three prefabs.
        body.AddComponent<Rigidbody2D>();
        Make.Obj("Main", body.transform);
        var rocket = body.AddComponent<Rocket>();
        (rocket.cameraManager, rocket.rotateManager, rocket.clickManager) = (cameraManager, wheel, thrust);
        (rocket.explodePrefab, rocket.resultLayerPrefab, rocket.coinAwardPrefab) = (explosion, resultLayer, coinAward);

        Make.Fade(canvas);
    }
}
