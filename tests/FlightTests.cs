/*
 * Drives GameScene with Play's scripted commands (waits, taps, drags, key and tilt input) and
 * checks the rocket, the HUD texts and the save after each step. Play.Start on a fresh save points
 * the game at a new data folder. Starting again with freshSave false reopens that folder, so
 * whatever the game stored carries over. Play.Printed captures the console lines written while
 * commands run, and the tests find sounds and messages to the host app in that text by count and
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The flight, through GameScene as the player builds it.</summary>
public class FlightTests
{
    /// <summary>
    /// Read on each access, so after a later Play.Start it returns the rocket of the newly loaded
    /// scene.
    /// </summary>
    static Rocket R => Rocket.ShareRocket;
    static string Text(string name) => Play.Find<Text>(name).text;
    /// <summary>
    /// Counts non-overlapping occurrences by splitting: "x a x" split on "x" gives three pieces, so
    /// the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    // A first game: the help layer, closed with two taps, then the countdown and lift-off.
    static void Launch()
    {
        Play.Start("GameScene");
        // The 4 second wait covers the three countdown ticks and lift-off, which the first test
        // checks step by step.
        Play.Run("wait 1", "click UIHelpLayer", "click UIHelpLayer", "wait 4");
    }

    [Fact]
    public void FirstGameShowsHelpThenCountsDownAndLiftsOff()
    {
        Play.Start("GameScene");
        // After one tap the layer must still be open, time held at 0.05 and the rocket still at
        // height 0.
        Play.Run("wait 1", "click UIHelpLayer", "wait 1");
        Assert.NotNull(GameObject.Find("UIHelpLayer"));
        Assert.Equal(0.05f, Time.timeScale);
        Assert.Equal(0, R.FlyHeight);
        string printed = Play.Printed("click UIHelpLayer", "wait 4");
        Assert.Null(GameObject.Find("UIHelpLayer"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, Count(printed, "sound: Sounds/time"));
        int music = printed.IndexOf("sound: Musics/GameBackground");
        // The music must come after the last countdown tick: IndexOf finds the first music line
        // and LastIndexOf finds the third tick.
        Assert.True(music > printed.LastIndexOf("sound: Sounds/time"));
        Assert.Contains("app: onUnitySendMsg " + Msg.PlayGame, printed);
        Assert.True(R.FlyHeight > 3);
        Assert.Null(GameObject.Find("Countdown"));

        // Reopening on the same save must skip the help layer and run at full speed.
        Play.Start("GameScene", freshSave: false);
        Play.Run("wait 1.5");
        Assert.Null(GameObject.Find("UIHelpLayer"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ThrustFollowsTouchAndSpaceAndHudShowsTheFlight()
    {
        Launch();
        var body = R.GetComponent<Rigidbody2D>();
        var mark = Play.Find<RectTransform>("RocketMark");
        Play.Run("press ThrustArea", "wait 2");
        float markY = mark.anchoredPosition.y, fuel = float.Parse(Text("Fuel"));
        Assert.True(body.velocity.y > 5);
        Play.Run("release", "wait 3");
        Assert.True(body.velocity.y < 0);
        // Without thrust, the fuel reading may fall by at most 1 from the value read while
        // thrusting.
        Assert.InRange(float.Parse(Text("Fuel")), fuel - 1, fuel);
        Play.Run("key space down", "wait 3");
        Assert.True(body.velocity.y > 5);
        Assert.True(float.Parse(Text("Fuel")) < fuel);
        Assert.True(mark.anchoredPosition.y > markY);
        // The HUD bar maps height linearly, 10000 to 800 UI units, so height 2500 puts the mark at
        // 200; the comparison is to one decimal place.
        Assert.Equal(R.FlyHeight / 10000 * 800, mark.anchoredPosition.y, 1);
        Assert.Equal(((int)R.FlyHeight).ToString(), Text("Height"));
        // The clock reads mm:ss. By now 8 seconds of waits have passed since Launch, and the
        // pattern accepts 06 to 09.
        Assert.Matches(@"^00:0[6-9]$", Text("Time"));
        Play.Run("key space up", "wait 3");
        Assert.True(body.velocity.y < 0);
    }

    [Fact]
    public void WheelTurnsTheRocketAndLettingGoRightsIt()
    {
        Launch();
        var rotator = Play.Find<RectTransform>("Rotator");
        // The wheel's centre is at screen (160, 190): a drag to its left turns the wheel, and the rocket, left.
        Play.Run("press RotateWheel", "drag 60 190", "wait 1");
        float turned = R.transform.eulerAngles.z;
        // The drag ends 100 units left of the wheel's centre and level with it, a quarter turn, so
        // the wheel reads 90. The rocket follows more slowly and sits between 20 and 90 degrees
        // after one second.
        Assert.Equal(90, rotator.eulerAngles.z, 1);
        Assert.InRange(turned, 20, 90);
        Play.Run("release", "wait 3");
        // After release both ease back toward upright without reaching it: the rocket must lose at
        // least 15 degrees.
        Assert.InRange(R.transform.eulerAngles.z, 0.1f, turned - 15);
        Assert.InRange(rotator.eulerAngles.z, 0.1f, 30);
    }

    [Fact]
    public void TiltTurnsTheRocketWhenChosen()
    {
        Play.Start();
        // The prefs are written on a fresh save, and GameScene then opens on that same save and
        // reads them; with this control type no wheel is shown.
        PlayerPrefs.SetInt("ControlType", 1);
        PlayerPrefs.SetInt("ShowUIHelp", 1);
        Play.Start("GameScene", freshSave: false);
        Play.Run("wait 5");
        Assert.Null(GameObject.Find("RotateWheel"));
        Play.Run("tilt 0.5", "wait 1.5");
        // eulerAngles.z lies in 0 to 360, so a right turn of 10 to 90 degrees reads as 270 to 350.
        Assert.InRange(R.transform.eulerAngles.z, 270, 350);
        Play.Run("tilt -0.5", "wait 3");
        Assert.InRange(R.transform.eulerAngles.z, 10, 90);
    }

    [Fact]
    public void StagesDropThenTheRobotFliesUntilTheResultPaysIntoTheSave()
    {
        Launch();
        var tail = GameObject.Find("rocket_tail_1");
        int coins = GameDataManager.ShareManager.getCoin(), diamonds = GameDataManager.ShareManager.getDiamond();
        // Ten coin calls and one diamond ensure the result shows at least 10 coins and 1 diamond.
        for (int i = 0; i < 10; i++) R.GetCoinCall();
        MainUIManager.ShareInstance.AddDiamond();
        string printed = Play.Printed("wait 12");
        Assert.Contains("sound: Sounds/dropout", printed);
        // A dropped stage is unparented, made a trigger so it no longer collides, and falls; by
        // now it is more than 20 units below the rocket.
        Assert.Null(tail.transform.parent);
        Assert.True(tail.GetComponent<Collider2D>().isTrigger);
        Assert.True(tail.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.True(tail.transform.position.y < R.transform.position.y - 20);
        Assert.True(MainUIManager.ShareInstance.coin >= 10);

        var robotFuel = new List<float>();
        // Samples once a second, for up to 200 seconds, until the result layer appears. Fuel is
        // recorded only while the robot is the shown part and the rocket is active.
        for (int i = 0; i < 200 && GameObject.Find("ResultLayer") == null; i++)
        {
            printed += Play.Printed("wait 1");
            if (R.getShowRocket()?.itemType == RocketItemType.Robot && R.isActive) robotFuel.Add(Play.Find<Slider>("FuelBar").value);
        }
        Assert.Contains(robotFuel, f => f < 0.2f);
        // Some sample must exceed the one before it by more than 0.1, that is, a refill. With no
        // samples, the line above fails first.
        Assert.Contains(Enumerable.Range(1, robotFuel.Count - 1), i => robotFuel[i] > robotFuel[i - 1] + 0.1f);
        Assert.True(printed.IndexOf("sound: Sounds/dead") < printed.IndexOf("sound: Sounds/bomb"));
        Assert.False(float.IsNaN(Camera.main.transform.position.y));

        // "02:05" gives 2 * 60 + 5 = 125 seconds.
        int seconds = int.Parse(Text("ResultTime")[..2]) * 60 + int.Parse(Text("ResultTime")[3..]);
        int coin = int.Parse(Text("ResultCoins")), diamond = int.Parse(Text("ResultDiamonds")), total = int.Parse(Text("ResultTotal"));
        int best = GameDataManager.ShareManager.getMaxHeight();
        Assert.True(coin >= 10 && diamond >= 1);
        Assert.Equal((best / 100).ToString(), Text("ResultHeight"));
        // With integer division, 12 coins, best 2550, 125 seconds and 1 diamond give 12 + 25 + 125
        // + 100 = 262.
        Assert.Equal(coin + best / 100 + seconds + diamond * 100, total);
        Assert.InRange(seconds, 60, 200);
        Assert.InRange(best, 300, 9000);
        Assert.Equal(coins + total, GameDataManager.ShareManager.getCoin());
        Assert.Equal(diamonds + diamond, GameDataManager.ShareManager.getDiamond());
        Play.Run("click OKButton", "wait 1");
        Assert.Equal("RocketCenterScene", EngineHost.loadedLevelName);

        Play.Start("GameScene", freshSave: false);
        Play.Run("wait 1");
        // A new game on the same save draws the best line at world y equal to the best, and puts
        // the best mark on the same scale as the rocket mark: 2500 gives 200.
        Assert.Equal(best, GameObject.Find("MaxHeightLine").transform.position.y);
        Assert.Equal(best / 10000f * 800, Play.Find<RectTransform>("BestMark").anchoredPosition.y, 1);
    }

    [Fact]
    public void PauseStopsTimeAndItsSlidersSaveTheSettings()
    {
        Launch();
        var music = SimpleAudioManager.ShareManager.musicSource;
        // Sending the game to the background must pause it: a second later time stands at 0, the
        // rocket has not moved and the music is stopped.
        Play.Run("background", "wait 1");
        float y = R.transform.position.y;
        Play.Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(y, R.transform.position.y);
        Assert.False(music.isPlaying);
        Play.Run("click MusicSlider", "wait 0.5");
        Assert.False(GameDataManager.ShareManager.isMusicOpen());
        Assert.Equal(1, Play.Find<StateButtonManager>("MusicOn").getState());
        Assert.Equal(0, music.volume);
        Play.Run("click ReturnButton", "wait 1");
        Assert.Null(GameObject.Find("PauseLayer"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.NotEqual(y, R.transform.position.y);

        Play.Run("click SoundButton");
        Assert.True(GameDataManager.ShareManager.isMusicOpen());
        Assert.False(GameDataManager.ShareManager.isSoundOpen());
        Assert.Equal(0, SimpleAudioManager.ShareManager.soundSource.volume);

        // Leaving to the menu from the pause layer must put the time scale back to 1 after the
        // pause set it to 0.
        Play.Run("click PauseButton", "wait 0.5", "click MenuButton", "wait 0.5");
        Assert.Equal("MenuScene", EngineHost.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AboveTheTopTheRocketIsShieldedFliesStraightUpAndTheGameEnds()
    {
        Launch();
        PlayerPrefs.SetInt("MaxHeight", 500);
        // Height 10000 is the top of the HUD scale, where 10000 maps to 800. The 30 degree tilt is
        // there to be straightened.
        R.transform.position = new Vector3(0, 10000, 0);
        R.transform.eulerAngles = new Vector3(0, 0, 30);
        Play.Run("press ThrustArea", "release", "wait 1.5");
        Assert.True(R.IsProtecting);
        Assert.Equal(0, R.transform.eulerAngles.z);
        Assert.All(R.GetComponentsInChildren<Collider2D>(), c => Assert.True(c.isTrigger));
        // The drag that turns the rocket in the wheel test must leave it upright here.
        Play.Run("press RotateWheel", "drag 60 190", "wait 1", "release");
        Assert.Equal(0, R.transform.eulerAngles.z);
        Assert.True(R.GetComponent<Rigidbody2D>().velocity.y > 5);
        Play.Run("wait 10");
        Assert.Equal("FinishScene", EngineHost.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("MaxHeight"));
    }
}
