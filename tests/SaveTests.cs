/*
 * Checks the save kept in the test's data folder (game.db) through GameDataManager: coins,
 * diamonds, owned and used parts, upgrade levels, best height and settings. Each test starts on a
 * fresh save. Some then restart with freshSave false to see that values come back from disk, and a
 * plain Play.Start makes a new folder, so everything returns to the bundled starting rows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Read on each access, so it follows the manager of the latest Play.Start.
    /// </summary>
    static GameDataManager Data => GameDataManager.ShareManager;

    /// <summary>
    /// Writes each part as type name plus id, such as "Robot1", sorted, so the order of rows in the
    /// save does not matter.
    /// </summary>
    static string Parts(System.Collections.Generic.List<RocketItemInfo> items) =>
        string.Join(" ", items.Select(i => i.itemType + "" + i.id).OrderBy(s => s));

    static RocketItemInfo Part(RocketItemType type, int id) => new RocketItemInfo { itemType = type, id = id };

    [Fact]
    public void SaveStartsFromTheBundledRowsAndKeepsAPurchaseAcrossStarts()
    {
        Play.Start();
        Assert.True(File.Exists(Path.Combine(Play.Folder, "game.db")));
        Assert.Equal("Body1 Head1 Robot1 Tail1", Parts(Data.getUsingRocktItems()));
        Assert.Equal((0, 0), (Data.getCoin(), Data.getDiamond()));
        // A negative payment adds: -500 then 200 leaves 300.
        Data.payCoin(-500);
        Data.payCoin(200);
        Data.AddRocketItem(Part(RocketItemType.Pusher, 2));
        Data.UsingRocketItem(Part(RocketItemType.Pusher, 2));
        Data.levelUpTechItem(3);
        Play.Start(freshSave: false);
        Assert.Equal(300, Data.getCoin());
        Assert.Equal("Body1 Head1 Pusher2 Robot1 Tail1", Parts(Data.getHasRocketItems()));
        Assert.Equal("Body1 Head1 Pusher2 Robot1 Tail1", Parts(Data.getUsingRocktItems()));
        // Upgrade ids run 1 to 9 in list order, so index 2 holds id 3.
        Assert.Equal(1, Data.getTechItemInfos()[2].level);
        // A fresh Play.Start uses a new folder, so the purchase and coins are gone.
        Play.Start();
        Assert.Equal(0, Data.getCoin());
        Assert.Equal("Body1 Head1 Robot1 Tail1", Parts(Data.getHasRocketItems()));
    }

    [Fact]
    public void PayingMoreThanTheBalanceLeavesZeroAndANegativeAmountAdds()
    {
        Play.Start();
        Data.payCoin(-40);
        Data.payDiamond(-7);
        Assert.Equal((40, 7), (Data.getCoin(), Data.getDiamond()));
        Data.payDiamond(3);
        Data.payCoin(50);
        // Paying 3 of 7 diamonds leaves 4; paying 50 coins with 40 leaves 0, not -10.
        Assert.Equal((0, 4), (Data.getCoin(), Data.getDiamond()));
        Data.payDiamond(10);
        // Paying 10 diamonds with 4 also stops at 0.
        Assert.Equal(0, Data.getDiamond());
    }

    [Fact]
    public void UsingAPartReplacesOnlyThePartOfItsType()
    {
        Play.Start();
        Data.AddRocketItem(Part(RocketItemType.Head, 3));
        Assert.Equal("Body1 Head1 Head3 Robot1 Tail1", Parts(Data.getHasRocketItems()));
        Data.UsingRocketItem(Part(RocketItemType.Head, 3));
        // Head3 replaces Head1 in use while both stay owned. No Empennage part was in use, so
        // Empennage4 joins, and Tail1 remains as a different type.
        Data.UsingRocketItem(Part(RocketItemType.Empennage, 4));
        Assert.Equal("Body1 Empennage4 Head3 Robot1 Tail1", Parts(Data.getUsingRocktItems()));
    }

    [Fact]
    public void LevellingUpRaisesOneUpgradeByOne()
    {
        Play.Start();
        Data.levelUpTechItem(4);
        Data.levelUpTechItem(4);
        var levels = Data.getTechItemInfos().Select(t => t.id + ":" + t.level);
        Assert.Equal("1:0 2:0 3:0 4:2 5:0 6:0 7:0 8:0 9:0", string.Join(" ", levels));
    }

    [Fact]
    public void BestHeightIsKeptOnlyWhenHigherUntilReset()
    {
        Play.Start();
        Data.setMaxHeight(500);
        Data.setMaxHeight(300);
        Assert.Equal(500, Data.getMaxHeight());
        Data.setMaxHeight(800);
        Play.Start(freshSave: false);
        Assert.Equal(800, Data.getMaxHeight());
        Data.resetMaxHeight();
        Assert.Equal(0, Data.getMaxHeight());
    }

    [Fact]
    public void ControlTypeMusicAndSoundAreKeptToTheNextStart()
    {
        Play.Start();
        Assert.Equal((GameDataManager.ControlType.Rotate, true, true), (Data.getControlType(), Data.isMusicOpen(), Data.isSoundOpen()));
        Data.SetControlType(GameDataManager.ControlType.Gravity);
        Data.setMusicState(false);
        Data.setSoundState(false);
        Play.Start(freshSave: false);
        Assert.Equal((GameDataManager.ControlType.Gravity, false, false), (Data.getControlType(), Data.isMusicOpen(), Data.isSoundOpen()));
        var audio = SimpleAudioManager.ShareManager;
        Assert.Equal((0f, 0f), (audio.musicSource.volume, audio.soundSource.volume));
        Data.setSoundState(true);
        Play.Start(freshSave: false);
        Assert.Equal((false, true), (Data.isMusicOpen(), Data.isSoundOpen()));
    }
}
