using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SliderSwitchesControlTypeAndStartLoadsGame()
    {
        Play.Start();
        Play.Run("wait 1");
        Assert.Equal(0, Play.Find<StateButtonManager>("RotateButton").getState());
        Play.Run("click ControlSlider", "wait 0.5");
        Assert.Equal(GameDataManager.ControlType.Gravity, GameDataManager.ShareManager.getControlType());
        Assert.Equal(1, Play.Find<StateButtonManager>("RotateButton").getState());
        Play.Start(freshSave: false);
        Assert.Equal(1, Play.Find<StateButtonManager>("RotateButton").getState());
        string printed = Play.Printed("click StartButton", "wait 1.5");
        Assert.Contains("sound: Sounds/click", printed);
        Assert.Equal("GameScene", EngineHost.loadedLevelName);
    }
}
