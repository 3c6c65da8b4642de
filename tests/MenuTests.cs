/*
 * Starts the menu on a fresh save and checks what the player sees and hears there and in the
 * finish scene. Sounds and host-app messages are read from console text captured by Play.Printed,
 * and a restart on the same save shows which settings persist.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuPlaysMusicZoomsOutAndSavesTheControlType()
    {
        Play.Start();
        Play.Run("wait 1");
        var music = SimpleAudioManager.ShareManager.musicSource;
        Assert.True(music.isPlaying && music.clip.name == "Musics/Funny Swing");
        // After one second the menu camera's orthographic size must be exactly 5.
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.Equal(0, Play.Find<StateButtonManager>("RotateButton").getState());
        Play.Run("click ControlSlider", "wait 0.5");
        Assert.Equal(GameDataManager.ControlType.Gravity, GameDataManager.ShareManager.getControlType());
        // Choosing gravity control swaps the two state buttons, and a restart on the same save
        // keeps the swap.
        Assert.Equal((1, 0), (Play.Find<StateButtonManager>("RotateButton").getState(), Play.Find<StateButtonManager>("GravityButton").getState()));
        Play.Start(freshSave: false);
        Assert.Equal(1, Play.Find<StateButtonManager>("RotateButton").getState());
    }

    [Fact]
    public void StartButtonStopsTheMusicAndLoadsTheGameAfterTheFade()
    {
        Play.Start();
        string printed = Play.Printed("click StartButton");
        Assert.Contains("sound: Sounds/click", printed);
        Assert.False(SimpleAudioManager.ShareManager.musicSource.isPlaying);
        // The scene must still be the menu half a second after the click, and GameScene half a
        // second later, once the fade is over.
        Play.Run("wait 0.5");
        Assert.Equal("MenuScene", EngineHost.loadedLevelName);
        Play.Run("wait 0.5");
        Assert.Equal("GameScene", EngineHost.loadedLevelName);
    }

    [Fact]
    public void FadeInShowsTheHelpTextAndCallsBackAfterItEnds()
    {
        Play.Start();
        Play.Run("wait 1");
        Assert.Null(GameObject.Find("HelpText"));
        bool called = false;
        FadeManager.ShareManager.onFadeEnd = () => called = true;
        FadeManager.ShareManager.FadeIn();
        // HelpText appears within 0.55 seconds, but the onFadeEnd callback fires only between 0.55
        // and 0.75 seconds.
        Play.Run("wait 0.55");
        Assert.NotNull(GameObject.Find("HelpText"));
        Assert.False(called);
        Play.Run("wait 0.2");
        Assert.True(called);
    }

    [Fact]
    public void FinishSceneTellsThePhoneAppAndATapReturnsToTheMenu()
    {
        Play.Start();
        var deliver = DeliverManager.ShareManager;
        Application.LoadLevel("FinishScene");
        string printed = Play.Printed("wait 1");
        Assert.Contains("app: onUnitySendMsg 5", printed);
        Assert.Contains("sound: Musics/Funny Swing", printed);
        // The same DeliverManager instance must survive the scene load.
        Assert.Same(deliver, DeliverManager.ShareManager);
        Assert.Contains("app: onUnitySend 2", Play.Printed(() => DeliverManager.ShareManager.Send(2)));
        Play.Run("click FinishLayer", "wait 1");
        Assert.Equal("MenuScene", EngineHost.loadedLevelName);
    }
}
