/*
 * Loads GameScene, places single prizes and obstacles from CreatorManager's prefab lists right
 * beside the rocket, and checks their effect on HP, fuel, coins, shield and time. Other tests move
 * the rocket and camera together to set heights and check which zone rows, obstacles and scenery
 * layers exist there. Placed objects that the game removes are checked with Unity's == null, which
 * is true for destroyed objects.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The world of GameScene: each prize and obstacle put beside the rocket, the zones, and the scenery.</summary>
public class WorldTests
{
    static Rocket rocket => Rocket.ShareRocket;
    static CreatorManager world => CreatorManager.ShareManager;

    // GameScene on a save whose help layer was seen, so time runs at full speed.
    static void Start(bool freshSave = true)
    {
        Play.Start("GameScene", freshSave);
        GameDataManager.ShareManager.SetHasShowUIHelp();
    }

    /// <summary>
    /// Clones a prefab at the rocket's position plus an offset, with z at 0. Instantiate returns
    /// Object here, hence the cast.
    /// </summary>
    static GameObject Beside(GameObject prefab, float x = 0, float y = 0) =>
        (GameObject)Object.Instantiate(prefab, rocket.transform.position + new Vector3(x, y), Quaternion.identity);

    // Puts the rocket and the camera at a point, as a flight would.
    static void MoveTo(float x, float y, float wait = 1)
    {
        rocket.transform.position = new Vector3(x, y);
        Camera.main.transform.position = new Vector3(x, y);
        Play.Run("wait " + wait);
    }

    [Fact]
    public void CoinsInReachFlyInAndCountTimesTheUpgradeAndEveryTenthInAStreakPaysABonus()
    {
        Play.Start();
        // Upgrade 6 is raised to level 1 on a fresh save, and GameScene then opens on that save.
        GameDataManager.ShareManager.levelUpTechItem(6);
        Start(freshSave: false);
        var far = Beside(world.prizePrefabs[0], 6);
        Play.Run("wait 1");
        // A coin 6 units away must stay, and not be collected; Assert.NotNull would not see a
        // destroyed object as null.
        Assert.True(far != null);
        Assert.Equal(0, MainUIManager.ShareInstance.coin);

        far.transform.position = rocket.transform.position + new Vector3(3, 0);
        // Nine coins from x -1.2 to 1.2 in steps of 0.3, 2 units above, plus the far coin moved to
        // 3 units, give ten pickups in one second.
        for (int i = 0; i < 9; i++) Beside(world.prizePrefabs[0], i * 0.3f - 1.2f, 2);
        string printed = Play.Printed("wait 1");
        Assert.Equal(10, Regex.Matches(printed, "sound: Sounds/prizeGet").Count);
        Assert.Equal("10", Play.Find<Text>("CoinAwardValue").text);
        // Ten pickups at upgrade level 1 must come to 22 coins, matched to three decimals.
        Assert.Equal(22, MainUIManager.ShareInstance.coin, 3);
        Assert.Equal("22", Play.Find<Text>("Coins").text);
    }

    [Fact]
    public void OilRefuelsFixHealsAndProtectShieldsForFiveSeconds()
    {
        Start();
        var tail = rocket.getShowRocket();
        float full = tail.oil;
        tail.oil -= 50;
        rocket.addHP(-50);
        Beside(world.prizePrefabs[1], 2);
        Beside(world.prizePrefabs[3], -2);
        Beside(world.prizePrefabs[4], 0, 2);
        Play.Run("wait 1");
        // Oil falls to full - 50 and the pickup brings it to full - 20, that is, 30 refuelled. Fix
        // takes HP from 50% to 70%.
        Assert.Equal(full - 20, tail.oil, 3);
        Assert.Equal(0.7f, rocket.HpPercent, 3);
        Assert.True(rocket.IsProtecting);
        Assert.Single(rocket.GetComponentsInChildren<ProtectCircle>());
        // The shield must still hold 4.5 seconds after placement and be gone by 6, with its circle
        // removed.
        Play.Run("wait 3.5");
        Assert.True(rocket.IsProtecting);
        Play.Run("wait 1.5");
        Assert.False(rocket.IsProtecting);
        Assert.Empty(rocket.GetComponentsInChildren<ProtectCircle>());
    }

    [Fact]
    public void DiamondsCountThreeAFlightAtMost()
    {
        Start();
        for (int i = 0; i < 4; i++) Beside(world.prizePrefabs[7], i - 1.5f, 2);
        Play.Run("wait 1");
        Assert.Equal(3, MainUIManager.ShareInstance.diamond);
    }

    [Fact]
    public void TwoGiftsAreShownAFlightAtMost()
    {
        Start();
        // Three gifts sit 4 units right, at heights -3, 0 and 3; only two may remain.
        var gifts = Enumerable.Range(0, 3).Select(i => Beside(world.prizePrefabs[9], 4, 3 * i - 3)).ToArray();
        Play.Run("wait 0.2");
        Assert.Equal(2, gifts.Count(g => g != null));
    }

    [Fact]
    public void TheGiftStopsTimeAndItsBoxSellsTheNextPartForFiveHundredCoins()
    {
        Start();
        GameDataManager.ShareManager.payCoin(-600);
        Beside(world.prizePrefabs[9], 2);
        Assert.Contains("app: onUnitySendMsg 8", Play.Printed("wait 1"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("app: onUnitySendMsg 9", Play.Printed("click AwardYes"));
        Assert.Contains(GameDataManager.ShareManager.getHasRocketItems(), i => i.itemType == RocketItemType.Tail && i.id == 2);
        // The box costs 500 of the 600 coins, leaving 100.
        Assert.Equal(100, GameDataManager.ShareManager.getCoin());
        Assert.NotNull(GameObject.Find("AwardLayer"));
        Play.Run("click AwardNo", "wait 0.1");
        Assert.Null(GameObject.Find("AwardLayer"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EachAirshipHitsForFiveWithARedFlashButNotAShieldedRocket()
    {
        Start();
        // The half-second shield absorbs the first ship. The ship is then destroyed, and the 0.5 s
        // wait lets the shield run out before the unshielded hits.
        rocket.ProtectRocket(0.5f);
        var ship = Beside(world.airShipsPrefabs[0]);
        Play.Run("wait 0.3");
        Object.Destroy(ship);
        Play.Run("wait 0.5");
        Assert.Equal(100, rocket.HP);
        for (int i = 0; i < 4; i++)
        {
            ship = Beside(world.airShipsPrefabs[i]);
            Assert.Contains("sound: Sounds/dropout", Play.Printed("wait 0.1"));
            // Each of the four ship types takes 5: HP goes 95, 90, 85, 80.
            Assert.Equal(95 - 5 * i, rocket.HP);
            // The red flash shows as a green channel below 1 on the shown part's sprite.
            Assert.True(rocket.getShowRocket().GetComponent<SpriteRenderer>().color.g < 1);
            Object.Destroy(ship);
            Play.Run("wait 0.3");
        }
    }

    [Fact]
    public void AUFOFarFromTheCameraIsRemovedWithItsBody()
    {
        Start();
        var ufo = Beside(world.airShipsPrefabs[2], 50);
        Play.Run("wait 0.3");
        // A UFO 50 units off must be destroyed within 0.3 seconds.
        Assert.True(ufo == null);
    }

    [Fact]
    public void AThunderCloudHitsForTenOnlyWhileItFlashes()
    {
        Start();
        Beside(world.thunderCloudPrefab);
        Assert.DoesNotContain("thunder", Play.Printed("wait 1"));
        Assert.Equal(100, rocket.HP);
        // No hit in the first second; within the next three seconds the thunder sounds and takes
        // 10.
        Assert.Contains("sound: Sounds/thunder", Play.Printed("wait 3"));
        Assert.Equal(90, rocket.HP);
    }

    [Fact]
    public void AStoneStripsTheRocketToTheRobot()
    {
        Start();
        var stone = Beside(world.stonesPrefabs[0]).transform.GetChild(0);
        // The stone is first held 5 units off for a 0.1 s step, then moved onto the rocket.
        stone.position = rocket.transform.position + new Vector3(5, 0);
        Play.Run("wait 0.1");
        stone.position = rocket.transform.position;
        Play.Run("wait 0.2");
        Assert.Equal(RocketItemType.Robot, rocket.getShowRocket().itemType);
        Assert.Equal(1, rocket.transform.FindChild("Main").childCount);
        Assert.Equal(0.5f, rocket.HpPercent);
    }

    [Fact]
    public void DamageToExactlyZeroStripsTheRocketThenEndsTheRobotsFlight()
    {
        Start();
        // Damage to exactly 0 strips the rocket to the robot at 50% instead of ending the flight;
        // only a further hit plays the death sound.
        rocket.addHP(-100);
        Assert.Equal(RocketItemType.Robot, rocket.getShowRocket().itemType);
        Assert.Equal(0.5f, rocket.HpPercent);
        Assert.Contains("sound: Sounds/dead", Play.Printed(() => rocket.addHP(-50)));
    }

    [Fact]
    public void AHoleSendsTheRocketUpItsColumnAndAnAcceleratorShieldsIt()
    {
        Start();
        Beside(world.holePrefab);
        var exit = Beside(world.holePrefab, 0, 40);
        // The exit hole, 40 units up, is given row 1, and the rocket must land exactly on its
        // position.
        exit.GetComponent<Hole>().row = 1;
        Play.Run("wait 0.2");
        Assert.Equal(exit.transform.position, rocket.transform.position);
        Assert.True(rocket.IsProtecting);
        Play.Run("wait 2");
        Assert.False(rocket.IsProtecting);

        var accelerator = Beside(world.acceleratorPrefab, 0, 1).GetComponent<AcceleratorManager>();
        Assert.Contains("sound: Sounds/accelerator", Play.Printed("wait 0.2"));
        Assert.True(accelerator.particle.emissionRate > 10);
        Assert.True(rocket.IsProtecting);
        // The accelerator's shield must not add a second circle.
        Assert.Single(rocket.GetComponentsInChildren<ProtectCircle>());
    }

    [Fact]
    public void ZonesAreBuiltAroundTheCameraByHeightAndRemovedWhenLeft()
    {
        Start();
        // Distinct zone rows, sorted.
        int[] Rows() => world.GetComponentsInChildren<CreateZone>().Select(z => z.row).Distinct().OrderBy(r => r).ToArray();
        T[] In<T>(Transform view) => view.GetComponentsInChildren<T>();
        // Nine zones over three rows centred on the camera's row: -1 to 1 at height 0, 35 to 37 at
        // 3060, 81 to 83 at 7000.
        Assert.Equal(new[] { -1, 0, 1 }, Rows());
        Assert.Equal(9, In<CreateZone>(world.transform).Length);
        Assert.Equal(0, world.middleView.childCount);

        MoveTo(0, 3060);
        Assert.Equal(new[] { 35, 36, 37 }, Rows());
        Assert.Equal(9, In<CreateZone>(world.transform).Length);
        Assert.NotNull(GameObject.Find("AirShipGroup"));
        Assert.NotEmpty(In<ThunderCloud>(world.middleView));
        Assert.NotEmpty(In<AcceleratorManager>(world.middleView));
        Assert.NotEmpty(In<PreLoadManager>(world.middleView));
        Assert.NotEmpty(In<PreLoadManager>(world.transform));
        // Whether a prize lay within reach of the camera is chance, so one lying farther off is loaded on purpose.
        In<PreLoadManager>(world.transform)[0].detectCameraDistance = 1000;
        Play.Run("wait 0.2");
        Assert.NotEmpty(In<Prize>(world.transform));
        Assert.True(world.closeView.childCount > 0 && world.farView.childCount > 0);
        Assert.Empty(In<Hole>(world.middleView));

        MoveTo(0, 7000);
        Assert.Equal(new[] { 81, 82, 83 }, Rows());
        // Holes and stones appear only higher up, thunder clouds and the close layer only lower
        // down.
        Assert.NotEmpty(In<Hole>(world.middleView));
        Assert.NotEmpty(In<Stone>(world.middleView));
        Assert.Empty(In<ThunderCloud>(world.middleView));
        Assert.Equal(0, world.closeView.childCount);
        Assert.NotNull(GameObject.Find("Planets"));
        Assert.NotNull(GameObject.Find("Stars"));
    }

    [Fact]
    public void GroundFollowsTheCameraSkyDarkensWithHeightAndLayersMoveByTheirDistance()
    {
        Start();
        var sky = GameCameraManager.ShareManager.skyColor;
        Vector3 start = Camera.main.transform.position;
        Assert.Equal(sky[0].b, Camera.main.backgroundColor.b);
        MoveTo(50, 0, 0.5f);
        Assert.InRange(GameObject.Find("GroundMiddle").transform.position.x, 40, 60);

        MoveTo(50, 3000, 0.5f);
        Assert.InRange(Camera.main.backgroundColor.b, sky[1].b, sky[0].b - 0.1f);
        Vector3 offset = Camera.main.transform.position - start;
        // The far layer moves half the camera's offset, the middle layer stays put, and the close
        // layer moves half the offset the other way: an offset of (50, 3000) puts far at (25,
        // 1500) and close at (-25, -1500).
        Assert.Equal(offset * 0.5f, world.farView.position);
        Assert.Equal(Vector3.zero, world.middleView.position);
        Assert.Equal(offset * -0.5f, world.closeView.position);
    }
}
