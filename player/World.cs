/*
 * Builds the world's prefabs and places a copy of them for each flight. RegisterWorld assembles
 * the prizes, airships, stones, clouds, thunder cloud, accelerator, hole and award layer through
 * local helpers, then hangs them all on one CreatorManager kept in the static world field. World
 * instantiates that manager for GameScene and gives it three empty scenery layers, which it also
 * returns for the camera.
 */
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>CreatorManager as a prefab holding the world's prefabs; World() places a copy.</summary>
    static CreatorManager world;

    /// <summary>Builds the world's prefabs once, as assets.</summary>
    static void RegisterWorld() => EngineHost.BuildAssets(() =>
    {
        // A blank sprite with a box collider: a trigger for what the rocket picks up or passes into.
        GameObject Thing(string name, float w, float h, bool trigger, Transform parent = null, float x = 0, float y = 0)
        {
            var g = Make.Obj(name, parent, x, y);
            // The collider takes the sprite's size, w by h in world units; non-triggers such as
            // airships and stones get a solid one.
            Make.Sprite(g, w, h, collider: true, trigger);
            return g;
        }
        // Airships and stones drift: heavy bodies without gravity.
        GameObject Drift(GameObject g)
        {
            var b = g.AddComponent<Rigidbody2D>();
            (b.mass, b.drag, b.gravityScale) = (1000, 1, 0);
            return g;
        }
        GameObject Group(string name, int count, Action<Transform, int> add)
        {
            var g = Make.Obj(name);
            // add runs once per index while the group is built, so it sees the caller's current
            // values.
            for (int i = 0; i < count; i++) add(g.transform, i);
            return g;
        }
        GameObject Prize<T>(string name, Action<T> set) where T : Prize
        {
            // Every prize is a 1 by 1 trigger, and set fills that prize type's own value.
            var g = Thing(name, 1, 1, true);
            set(g.AddComponent<T>());
            return g;
        }
        // prizePrefabs below uses coins of 1, 2 and 10, oil of 30 and 60, and fixes of 20 and 50.
        GameObject Coin(float v) => Prize<CoinPrize>("CoinPrize", p => p.coin = v);
        GameObject Oil(float v) => Prize<OilPrize>("OilPrize", p => p.oil = v);
        GameObject Fix(float v) => Prize<FixPrize>("FixPrize", p => p.fixValue = v);
        CrossAirShip Cross(string name, float w, float h, float speed)
        {
            var ship = Drift(Thing(name, w, h, false)).AddComponent<CrossAirShip>();
            ship.speedScale = speed;
            return ship;
        }
        UpAirShip Up(Transform parent = null, float x = 0, float y = 0) => Drift(Thing("UpAirShip", 3, 4, false, parent, x, y)).AddComponent<UpAirShip>();
        // Three clouds at x -25, 0 and 25, with y -10, 10 and -10.
        GameObject Clouds(string name) => Group(name, 3, (t, k) => Make.Sprite(Make.Obj("Cloud", t, 25 * k - 25, 20 * (k % 2) - 10), 10, 5));
        // Stones spread over x = 70k / count - 30 and y = 20(k % 3 - 1): for three stones, x is
        // -30, about -6.7 and about 16.7, with y -20, 0 and 20.
        GameObject Stones(int count) => Group("Stones", count, (t, k) =>
            Drift(Thing("Stone", 3, 3, false, t, 70f * k / count - 30, 20 * (k % 3 - 1))).AddComponent<Stone>());

        var circle = Make.Obj("ProtectCircle");
        Make.Sprite(circle, 4, 4);
        // The accelerator and ProtectPrize below share this circle.
        circle.AddComponent<ProtectCircle>().protectTime = 2;

        var box = Make.Canvas("AwardLayer").gameObject;
        var award = box.AddComponent<AwardLayerManager>();
        award.light = Make.Image("AwardLight", box.transform, 0, 100, 500, 500).rectTransform;
        award.image = Make.Image("AwardImage", box.transform, 0, 100, 100, 100);
        award.techSprites = new Sprite[9];
        // Nine tech sprites, tech_1 to tech_9, one for each upgrade.
        for (int i = 0; i < 9; i++) award.techSprites[i] = Make.Blank("tech_" + (i + 1));
        Make.Text("AwardText", box.transform, 0, 400, "A gift box: take it for 500 coins?");
        Make.Button("AwardYes", box.transform, -150, -300, award.clickYes);
        Make.Button("AwardNo", box.transform, 150, -300, award.clickNo);

        // The drifting body is the outer object, and the UFO child carries the collider, the
        // UFOAirShip script and its animator.
        var ufo = Drift(Make.Obj("UFOAirShip"));
        var ufoShip = Thing("UFO", 3, 2, false, ufo.transform).AddComponent<UFOAirShip>();
        ufoShip.shipAnimator = Make.Animator(ufoShip.gameObject, Make.Clip("UFOFly", 1));

        var groups = new GameObject[4];
        for (int i = 0; i < 4; i++)
            groups[i] = Group("AirShipGroup", 5, (t, k) => Up(t, 17 * k + 4 * i - 34, 6 * (k % 2)).working = false);

        var cloud = Thing("ThunderCloud", 8, 4, true);
        // ThunderShow calls onAnimationStart at 0.1 and onAnimationEnd at 0.9 of its one second.
        Make.Animator(cloud, Make.Clip("Idle", 1), Make.Clip("ThunderShow", 1, (0.1f, "onAnimationStart"), (0.9f, "onAnimationEnd")));
        cloud.AddComponent<ThunderCloud>();

        var accelerator = Thing("Accelerator", 2, 2, true).AddComponent<AcceleratorManager>();
        var particle = Make.Obj("Particle", accelerator.transform);
        particle.AddComponent<Renderer>();
        accelerator.particle = particle.AddComponent<ParticleSystem>();
        // The accelerator's circle is the same prefab that ProtectPrize gets.
        accelerator.protectCirclePrefabs = circle;

        var hole = Thing("Hole", 4, 4, true);
        Make.Animator(hole, Make.Clip("HoleTurn", 1));
        var h = hole.AddComponent<Hole>();
        (h.holeBlueSprite, h.holeYellowSprite) = (Make.Blank("HoleBlue"), Make.Blank("HoleYellow"));

        // The manager and every prefab below are built in the asset build; World() copies the
        // manager for each flight.
        world = Make.Obj("CreatorManager").AddComponent<CreatorManager>();
        world.creatorZonePrefab = Make.Obj("CreateZone");
        world.creatorZonePrefab.AddComponent<CreateZone>();
        world.preloadPrefab = Make.Obj("PreLoad");
        world.preloadPrefab.AddComponent<PreLoadManager>().detectCameraDistance = 20;
        world.airShipGroups = groups;
        // Ten prizes, handed to CreatorManager in this order.
        world.prizePrefabs = new[] {
            Coin(1), Oil(30), Coin(2), Fix(20), Prize<ProtectPrize>("ProtectPrize", p => p.protectCirclePrefabs = circle), Coin(10), Oil(60),
            Prize<DiamondPrize>("DiamondPrize", p => p.diamond = 1), Fix(50), Prize<GivePrize>("GivePrize", p => p.awardLayerPrefab = box) };
        // Four airships: a small and a big crossing ship, where the big one has half the speed
        // scale, plus an up-airship and the UFO.
        world.airShipsPrefabs = new[] { Cross("CrossAirShip", 6, 2, 1).gameObject, Up().gameObject, ufo, Cross("BigAirShip", 9, 3, 0.5f).gameObject };
        world.thunderCloudPrefab = cloud;
        world.acceleratorPrefab = accelerator.gameObject;
        world.spacePrefabs = new[] { Make.Sprite(Make.Obj("Planets"), 85, 85).gameObject, Make.Sprite(Make.Obj("Stars"), 85, 85).gameObject };
        world.stonesPrefabs = new[] { Stones(3), Stones(6) };
        world.holePrefab = hole;
        world.closeCloudsPrefab = Clouds("CloseClouds");
        world.farCloudsPrefab = Clouds("FarClouds");
    });

    /// <summary>
    /// Builds GameScene's world: CreatorManager with its prefabs, and the far, middle and close
    /// scenery layers, which it returns for GameCameraManager.distanViews.
    /// </summary>
    static DistantViewManager[] World()
    {
        var creator = UnityEngine.Object.Instantiate(world.gameObject).GetComponent<CreatorManager>();
        DistantViewManager Layer(string name, float distant)
        {
            var view = Make.Obj(name).AddComponent<DistantViewManager>();
            view.distant = distant;
            return view;
        }
        // The middle layer, where the rocket meets things, stays put; the far one lags, the close one leads.
        var views = new[] { Layer("FarView", 0.5f), Layer("MiddleView", 0), Layer("CloseView", -0.5f) };
        (creator.farView, creator.middleView, creator.closeView) = (views[0].transform, views[1].transform, views[2].transform);
        return views;
    }
}
