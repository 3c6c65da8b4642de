/*
 * Drives the rocket centre scene through Play with steps such as "click Name" and "wait seconds".
 * It then checks the "app:" lines that the stub PhoneActivity prints, the state numbers of
 * StateButtonManager buttons and the text of named Text objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CenterTests
{
    /// <summary>Opens the rocket centre on a fresh save holding these coins and diamonds.</summary>
    static void Center(int coins, int diamonds = 0, Action setup = null)
    {
        Play.Start("RocketCenterScene");
        // payCoin takes coins away, so a negative amount adds them: the 600 given in the first
        // test becomes the 00400 asserted there after a 200-coin head.
        GameDataManager.ShareManager.payCoin(-coins);
        GameDataManager.ShareManager.payDiamond(-diamonds);
        setup?.Invoke();
        // Opening again without a fresh save shows the amounts, and any setup changes, that were
        // just written.
        Play.Start("RocketCenterScene", freshSave: false);
    }

    static int State(string name) => Play.Find<StateButtonManager>(name).getState();
    static string Text(string name) => Play.Find<Text>(name).text;
    static int[] Heads() => new[] { State("Head1"), State("Head2"), State("Head3") };

    [Fact]
    public void BuyingAPartPaysAndUsesItAndUsingAnOwnedOneSwapsBack()
    {
        Center(coins: 600);
        Assert.Equal(new[] { 2, 0, 3 }, Heads()); // in use, for sale, locked past the next id though affordable
        // The message carries the price, 200; after the purchase Head1 is owned (1), Head2 is in
        // use (2) and Head3 is for sale (0).
        string printed = Play.Printed("click Head2", "wait 0.3");
        Assert.Contains("app: onUnitySendMsg 7 Head/200", printed);
        Assert.Equal(new[] { 1, 2, 0 }, Heads());
        Assert.Equal(("00400", "1250"), (Text("Coins"), Text("Mass")));
        Play.Run("click Head1", "wait 0.3");
        Assert.Equal(new[] { 2, 1, 0 }, Heads());
        Assert.Equal(("00400", "1200"), (Text("Coins"), Text("Mass")));
        GameDataManager.ShareManager.payCoin(300);
        Play.Start("RocketCenterScene", freshSave: false);
        Assert.Equal(new[] { 2, 1, 3 }, Heads()); // now too dear
        Assert.Equal(("00100", "1200"), (Text("Coins"), Text("Mass")));
    }

    [Fact]
    public void UpgradeRaisesLevelAndPriceUpToMaxAndTheIconShowsHelpForThreeSeconds()
    {
        // Ten level-ups take tech item 2 to level 10, its maximum, which shows below as state 1
        // and MAX.
        Center(coins: 150, setup: () => { for (int i = 0; i < 10; i++) GameDataManager.ShareManager.levelUpTechItem(2); });
        Play.Run("click CenterSlider", "wait 0.5");
        Assert.True(GameObject.Find("TechItemHelpView") != null || GameObject.Find("TechItemHelpView2") != null);
        Assert.Equal((0, 0), (State("Tech1"), State("Tech3")));
        // Tech2 is at its maximum, so its click sends no upgrade; Tech1's costs 100, leaving 150 -
        // 100 = 50 coins, less than its next price of 200.
        string printed = Play.Printed("click Tech2", "click Tech1", "wait 0.3");
        Assert.Contains("app: onUnitySendMsg 6 1/100", printed);
        Assert.DoesNotContain("app: onUnitySendMsg 6 2/", printed);
        var tech1 = Play.Find<TechViewItem>("Tech1Icon");
        Assert.Equal(("1", "200", "00050"), (tech1.levelValue.text, tech1.coinValue.text, Text("Coins")));
        Assert.Equal((2, 2, 1), (State("Tech1"), State("Tech3"), State("Tech2"))); // unaffordable, unaffordable, max
        Assert.Equal(("10", "MAX"), (Play.Find<TechViewItem>("Tech2Icon").levelValue.text, Text("Max")));

        // The first help view is gone 0.1 + 2.8 = 2.9 s after its click, before three seconds
        // pass, while the second stays until 2.8 + 0.3 = 3.1 s after its own click.
        Play.Run("click Tech1Icon", "wait 0.1");
        Assert.Equal("Hit protection", Text("HelpTitle"));
        Assert.Null(GameObject.Find("TechItemHelpView2"));
        Play.Run("click Tech2Icon", "wait 2.8");
        Assert.Null(GameObject.Find("TechItemHelpView"));
        Assert.Equal("Lighter rocket", Text("HelpTitle"));
        Play.Run("wait 0.3");
        Assert.Null(GameObject.Find("TechItemHelpView2"));
    }

    [Fact]
    public void ExchangeTradesDiamondsForCoinsAndShowsOnlyAffordablePacks()
    {
        // With 6 diamonds Exchange2 shows but Exchange3 does not; Exchange2 turns 5 diamonds into
        // 2500 coins, and the 1 diamond left still shows Exchange1.
        Center(coins: 0, diamonds: 6);
        Play.Run("click BuyButton", "wait 0.2");
        Assert.NotNull(GameObject.Find("Exchange2"));
        Assert.Null(GameObject.Find("Exchange3"));
        Play.Run("click Exchange2", "wait 0.2");
        Assert.Equal(("02500", "00001"), (Text("Coins"), Text("Diamonds")));
        Assert.Null(GameObject.Find("Exchange2"));
        Assert.NotNull(GameObject.Find("Exchange1"));
        Assert.Contains("app: onUnitySendMsg 3 ", Play.Printed("click StoreSlider", "wait 0.5"));
        Assert.NotNull(GameObject.Find("BuyDiamond1"));
        Play.Run("click BackButton", "wait 0.1");
        Assert.Null(GameObject.Find("BuyLayer"));
    }

    [Fact]
    public void OnlyTheTestsOwnCallOnTheStoreMakesAPurchasePaid()
    {
        Center(coins: 0);
        Play.Run("click BuyButton", "wait 0.2", "click StoreSlider", "wait 0.5");
        string printed = Play.Printed("click BuyDiamond3", "wait 0.1");
        Assert.Contains("app: onUnitySend 2", printed);
        Assert.Contains("app: onUnitySendMsg 1 ", printed);
        Assert.NotNull(GameObject.Find("BuyWaitLayer"));
        // The stub store answers "-1" 30 frames after the request, so within a second the wait
        // layer closes and no diamonds are added.
        Play.Run("wait 1");
        Assert.Null(GameObject.Find("BuyWaitLayer"));
        Assert.Equal("00000", Text("Diamonds"));
        // paid is static, so it is reset in finally; left on, it would make every later purchase
        // in the run answer paid.
        PhoneActivity.AnswerPaid(true);
        try
        {
            Assert.Contains("app: onUnitySendMsg 2 3", Play.Printed("click BuyDiamond3", "wait 1"));
            Assert.Null(GameObject.Find("BuyWaitLayer"));
            Assert.Equal("00004", Text("Diamonds"));
            Play.Run("click StoreSlider", "wait 0.5");
            Assert.NotNull(GameObject.Find("Exchange1"));
        }
        finally { PhoneActivity.AnswerPaid(false); }
    }

    [Fact]
    public void StartButtonGoesToTheMenu()
    {
        Play.Start("RocketCenterScene");
        Play.Run("click StartButton", "wait 0.1");
        Assert.Equal("MenuScene", EngineHost.loadedLevelName);
    }
}
