using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

/// <summary>
/// Issue 4: boosts and rewards (rocket, five-times profit, lucky wheel, reward panel, floating treasure,
/// free diamonds), one test a job, played in the host; a new save has one level-1 fish (1.33/S).
/// </summary>
public class BoostTests
{
    const string Coins = "AnimInfosRoot/JinBiInfo/Text";
    const string Diamonds = "AnimInfosRoot/DiamondInfo/Text";
    const string Profit = "JinBiInfo/Text/profitText";
    const string Rocket = "root/freeQucikenTimer";
    const string Five = "root/FiveMultipleProfitTimer";
    const string Tip = "TipsPanel/Text";
    const string Wheel = "LuckyTurntablePanel/root/turntablePanel/";
    const string Reward = "CommonRewardPanel/root/rewardItem";
    const string FreeDiamond = "FreeDiamondBtn/Anim/SkeletonRoot/root/shou/Text";
    const string Treasure = "FloatingTreasure/FloatingTreasureBtn";

    static string Now(double offset = 0) => (Utils.GetCurTimeStamp() + offset).ToString("0.0", CultureInfo.InvariantCulture);

    /// <summary>Seconds left on an "mm:ss" timer.</summary>
    static int Secs(string t) => int.Parse(t.Substring(0, 2)) * 60 + int.Parse(t.Substring(3, 2));

    [Fact]
    public void RocketByAdTriplesIncomeForTwoMinutesWithFallingCoins()
    {
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0}");
        string output = game.Play("wait 3", "click AccelerateBtn", "click FreeQuickenPanel/root/watchADbtn", "wait 1",
            "show FreeQuickenPanel", "show " + Rocket + "/Text", "show " + Profit, "tree CoinsFalling/coins", "show " + Coins,
            "wait 10", "show " + Coins, "wait 110", "show " + Rocket, "show " + Profit, "wait 4", "tree CoinsFalling/coins");
        Assert.Equal("false", Active(output, "FreeQuickenPanel(Clone)"));
        Assert.InRange(Secs(Texts(output, Rocket + "/Text")[0]), 118, 120);
        Assert.Equal(new[] { "4/S", "1.33/S" }, Texts(output, Profit));
        // The level-1 fish pays 4 every second instead of every three.
        double[] coins = Texts(output, Coins).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        Assert.InRange(coins[1] - coins[0], 36, 44);
        Assert.Equal("false", Active(output, Rocket));
        string[] trees = output.Split("> tree CoinsFalling/coins");
        Assert.True(Count(trees[1], "coin(Clone)") > 0);
        Assert.Equal(0, Count(trees[2], "coin(Clone)"));
        Assert.Equal(1, (int)game.Player["theDayFreeQuickenCount"]);
    }

    [Fact]
    public void RocketAdsStopAtThreeADayAndDiamondsNeedTwoHundred()
    {
        // Two free rockets used today: the third goes, the fourth is refused; 199 diamonds buy nothing.
        var game = new HostRun();
        game.Save("{\"diamondsNum\":199.0,\"theDayFreeQuickenCount\":2,\"lastFreeQuickenTime\":" + Now() + "}");
        string output = game.Play("wait 3", "click AccelerateBtn", "click FreeQuickenPanel/root/watchADbtn", "wait 1",
            "click AccelerateBtn", "click FreeQuickenPanel/root/watchADbtn", "wait 0.5", "show " + Tip, "wait 2",
            "click FreeQuickenPanel/root/costDiamondBtn", "wait 0.5", "show " + Tip, "show " + Diamonds, "show FreeQuickenPanel");
        Assert.Equal(new[] { "今日机会消耗完毕，请明日再来！", "钻石数量不足！" }, Texts(output, Tip));
        Assert.Equal("199", Texts(output, Diamonds).Last());
        Assert.Equal("true", Active(output, "FreeQuickenPanel(Clone)"));
        Assert.Equal(3, (int)game.Player["theDayFreeQuickenCount"]);

        // A new day gives three again; 200 diamonds buy a rocket that adds to the running one.
        var next = new HostRun();
        next.Save("{\"diamondsNum\":200.0,\"theDayFreeQuickenCount\":3,\"lastFreeQuickenTime\":" + Now(-2 * 86400) + "}");
        output = next.Play("wait 3", "click AccelerateBtn", "click FreeQuickenPanel/root/watchADbtn", "wait 1",
            "click AccelerateBtn", "click FreeQuickenPanel/root/costDiamondBtn", "wait 1", "show " + Rocket + "/Text", "show " + Diamonds);
        Assert.InRange(Secs(Texts(output, Rocket + "/Text")[0]), 236, 240);
        Assert.Equal("0.00", Texts(output, Diamonds).Last());
        Assert.Equal(1, (int)next.Player["theDayFreeQuickenCount"]);
    }

    [Fact]
    public void FiveTimesProfitPaysFiveFoldWithItsOwnTimerAndCoins()
    {
        // A five-times boost with 20 s left just now (the wheel's reward, resumed from the save).
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0,\"lastFiveMultipleProfitResidueTimer\":20,\"lastStopFiveMultipleProfitTime\":" + Now() + "}");
        string output = game.Play("wait 1", "show " + Five + "/Text", "show " + Rocket, "show " + Profit, "show " + Coins,
            "tree FiveMultipleCoinsFalling/coins", "wait 9", "show " + Coins, "wait 11", "show " + Five, "show " + Profit);
        Assert.InRange(Secs(Texts(output, Five + "/Text")[0]), 16, 20);
        Assert.Equal("false", Active(output, Rocket));
        Assert.Equal(new[] { "6.67/S", "1.33/S" }, Texts(output, Profit));
        // Every three seconds the fish pays 5 x 4.
        double[] coins = Texts(output, Coins).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        Assert.InRange(coins[1] - coins[0], 40, 80);
        Assert.True(Count(output, "coin(Clone)") > 0);
        Assert.Equal("false", Active(output, Five));
    }

    [Fact]
    public void ABoostResumesAfterARestartLessTheTimeAwayOrEnds()
    {
        var game = new HostRun();
        game.Save("{\"diamondsNum\":200.0}");
        game.Play("wait 3", "click AccelerateBtn", "click FreeQuickenPanel/root/costDiamondBtn", "wait 10");
        Assert.InRange((int)game.Player["lastFreeQuickResidueTimer"], 109, 111);
        // Fifty seconds away: about sixty left.
        game.EditPlayer(p => p["lastStopFreeQuickTime"] = (double)p["lastStopFreeQuickTime"] - 50);
        string output = game.Play("wait 1", "show " + Rocket + "/Text", "show " + Profit);
        Assert.InRange(Secs(Texts(output, Rocket + "/Text")[0]), 55, 60);
        Assert.Equal("4/S", Texts(output, Profit).Last());
        // Longer away than what was left: no timer, normal income.
        game.EditPlayer(p => p["lastStopFreeQuickTime"] = (double)p["lastStopFreeQuickTime"] - 100);
        output = game.Play("wait 1", "show " + Rocket, "show " + Profit);
        Assert.Equal("false", Active(output, Rocket));
        Assert.Equal("1.33/S", Texts(output, Profit).Last());
    }

    [Fact]
    public void TheWheelSpinsForAFreeAdTurnAndPaysWhatItLandsOn()
    {
        // One free spin left today and too few diamonds for a paid one.
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0,\"diamondsNum\":149.0,\"todayFreeTurntableCount\":2,\"lastFreeTurntableTime\":" + Now() + "}");
        string output = game.Play("wait 3", "show ZhuanPanBtn/RedPoint", "click ZhuanPanBtn", "show " + Wheel + "residueText",
            "click " + Wheel + "costDiamondBtn", "wait 0.5", "show " + Tip, "show " + Wheel + "turntable/sector",
            "click " + Wheel + "watchADbtn", "wait 3.5", "show " + Wheel + "turntable/sector", "show CommonRewardPanel/root",
            "wait 1.5", "show " + Wheel + "residueText", "tree " + Reward, "show " + Coins, "click CommonRewardPanel/root/getBtn", "wait 2",
            "show " + Coins, "show " + Diamonds, "show " + Rocket, "show " + Five, "show " + Rocket + "/Text",
            "click " + Wheel + "watchADbtn", "wait 0.5", "show " + Tip, "click " + Wheel + "btnClose", "show ZhuanPanBtn/RedPoint");
        string[] reds = Actives(output, "ZhuanPanBtn/RedPoint");
        Assert.Equal(new[] { "true", "false" }, reds);
        Assert.Equal(new[] { "免费次数：1/3", "免费次数：0/3" }, Texts(output, "residueText"));
        Assert.Equal(new[] { "钻石数量不足！", "今日次数已消耗完，请明日再来！" }, Texts(output, Tip));
        // The sector lights when the wheel stops (3 s) and the reward panel opens 1.5 s later.
        Assert.Equal("true", Active(output, "turntable/sector"));
        Assert.DoesNotContain("CommonRewardPanel(Clone)/root active=true", output);

        int kind = int.Parse(Regex.Match(output, "icon \\[rewardSprites\\[(\\d)\\]\\]").Groups[1].Value);
        string count = Regex.Match(output, "countText \"([^\"]*)\"").Groups[1].Value;
        var p = game.Player;
        switch (kind)
        {
            case 0: // coins: 14400 or 3600 s of 1.33/S
                Assert.Contains(count, new[] { "19.20K", "4.80K" });
                Assert.InRange((double)p["jinBiNum"], count == "4.80K" ? 4800 : 19200, (count == "4.80K" ? 4800 : 19200) + 40);
                break;
            case 1: // diamonds: 4000-4999 or 2000-2999
                Assert.True((double)p["diamondsNum"] >= 2149 && (double)p["diamondsNum"] < 3149 || (double)p["diamondsNum"] >= 4149 && (double)p["diamondsNum"] < 5149);
                break;
            case 2: // 4 or 6 gift bags, queued (the grid takes the first 3 s after the claim)
                Assert.Equal(int.Parse(count), p["giftBagList"].Count);
                break;
            case 3:
                Assert.Equal("true", Active(output, Rocket));
                break;
            case 4:
                Assert.Equal("true", Active(output, Five));
                break;
        }
        Assert.Equal(3, (int)p["todayFreeTurntableCount"]);
    }

    [Fact]
    public void TheWheelGivesThreeFreeSpinsOnANewDayAndAPaidSpinCostsOneHundredFifty()
    {
        var game = new HostRun();
        game.Save("{\"diamondsNum\":150.0,\"todayFreeTurntableCount\":3,\"lastFreeTurntableTime\":" + Now(-2 * 86400) + "}");
        string output = game.Play("wait 3", "show ZhuanPanBtn/RedPoint", "click ZhuanPanBtn", "show " + Wheel + "residueText",
            "click " + Wheel + "costDiamondBtn", "wait 0.5", "show " + Diamonds, "wait 4.5", "show CommonRewardPanel");
        Assert.Equal("true", Active(output, "ZhuanPanBtn/RedPoint"));
        Assert.Equal("免费次数：3/3", Texts(output, "residueText")[0]);
        Assert.Equal("0.00", Texts(output, Diamonds).Last());
        Assert.Equal("true", Active(output, "CommonRewardPanel(Clone)"));
    }

    [Fact]
    public void RewardsAreClaimedOneAfterAnotherAndFlyToTheirCounters()
    {
        // Too few coins to buy: the offer of five minutes' income, then the free diamonds.
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0}");
        string output = game.Play("wait 3", "click BuyFishBtn", "click GetCoinsPanel/root/watchADBtn", "wait 1", "tree " + Reward,
            "show " + Coins, "click CommonRewardPanel/root/getBtn", "show " + Coins, "wait 0.3", "tree AnimInfosRoot/JinBiAnim",
            "wait 2", "tree AnimInfosRoot/JinBiAnim", "show CommonRewardPanel",
            "click FreeDiamondBtn", "wait 1", "show CommonRewardPanel", "click CommonRewardPanel/root/getBtn", "wait 0.3",
            "tree AnimInfosRoot/DiamondAnim", "wait 2", "tree AnimInfosRoot/DiamondAnim", "show CommonRewardPanel");
        Assert.Contains("countText \"400.00\"", output);
        double[] coins = Texts(output, Coins).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(400, coins[1] - coins[0]);
        string[] flights = Regex.Split(output, "> tree AnimInfosRoot/\\w+Anim");
        // Five coins (then diamonds) fly and are gone 2 s later; each claim closes the panel.
        Assert.Equal(5, Regex.Matches(flights[1], "^ +\\d$", RegexOptions.Multiline).Count);
        Assert.Empty(Regex.Matches(flights[2], "^ +\\d$", RegexOptions.Multiline));
        Assert.Equal(5, Regex.Matches(flights[3], "^ +\\d$", RegexOptions.Multiline).Count);
        Assert.Empty(Regex.Matches(flights[4].Split("> show")[0], "^ +\\d$", RegexOptions.Multiline));
        Assert.Equal(new[] { "false", "true", "false" },
            Actives(output, "CommonRewardPanel(Clone)"));
        Assert.InRange((double)game.Player["diamondsNum"], 2100, 3099);
    }

    [Fact]
    public void TheTreasureFloatsEveryThirtySecondsAndPaysCoinsOrDiamondsForAnAd()
    {
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0}");
        string output = game.Play("wait 29", "show " + Treasure, "wait 2", "show " + Treasure, "wait 30", "show " + Treasure,
            "wait 2", "show " + Treasure, "wait 28", "show " + Treasure, "click " + Treasure, "wait 0.5", "show FloatingTreasurePanel/root/rewardCountText",
            "click FloatingTreasurePanel/root/getBtn", "wait 1", "tree " + Reward, "click CommonRewardPanel/root/getBtn", "wait 2",
            "show " + Treasure, "wait 28", "show " + Treasure, "click " + Treasure, "wait 0.5",
            "click FloatingTreasurePanel/root/NoThanksBtn", "show FloatingTreasurePanel", "show CommonRewardPanel");
        // Shown at 30 s, gone at 60 s untouched (its path stopped), back at 90 s; a tap starts the next 30 s.
        Assert.Equal(new[] { "false", "true", "false", "false", "true", "false", "true" },
            Actives(output, Treasure));
        Assert.Equal(Shows(output, Treasure, "pos")[2], Shows(output, Treasure, "pos")[3]);
        string count = Texts(output, "rewardCountText")[0];
        int kind = int.Parse(Regex.Match(output, "icon \\[rewardSprites\\[(\\d)\\]\\]").Groups[1].Value);
        Assert.Contains("countText \"" + count + "\"", output);
        var p = game.Player;
        if (kind == 0)
        {
            // 600 s of income, with the fish's own payouts.
            Assert.Equal("800.00", count);
            Assert.InRange((double)p["jinBiNum"], 800, 1000);
        }
        else
        {
            Assert.Equal(1, kind);
            Assert.InRange((double)p["diamondsNum"], 1100, 2099);
        }
        Assert.Equal("false", Active(output, "FloatingTreasurePanel(Clone)"));
        Assert.Equal("false", Active(output, "CommonRewardPanel(Clone)"));
    }

    [Fact]
    public void FreeDiamondsPayThenWaitTwoMinutesOnTheClock()
    {
        var game = new HostRun();
        string output = game.Play("wait 3", "show " + FreeDiamond, "click FreeDiamondBtn", "wait 1", "show " + FreeDiamond,
            "click CommonRewardPanel/root/getBtn", "wait 2", "click FreeDiamondBtn", "wait 1", "show CommonRewardPanel", "show " + FreeDiamond);
        string[] texts = Texts(output, FreeDiamond);
        Assert.Equal("免费钻石", texts[0]);
        Assert.InRange(Secs(texts[1]), 118, 120);
        Assert.InRange(Secs(texts[2]), 115, 119);
        // The second tap plays no ad and opens no reward.
        Assert.Equal("false", Active(output, "CommonRewardPanel(Clone)"));
        double diamonds = (double)game.Player["diamondsNum"];
        Assert.InRange(diamonds, 2100, 3099);

        // Two minutes and more later by the clock the button is free again and pays again.
        game.EditPlayer(p => p["lastGetDiamondOnShopTime"] = (double)p["lastGetDiamondOnShopTime"] - 121);
        output = game.Play("wait 1", "show " + FreeDiamond, "click FreeDiamondBtn", "wait 1", "show CommonRewardPanel");
        Assert.Equal("免费钻石", Texts(output, FreeDiamond)[0]);
        Assert.Equal("true", Active(output, "CommonRewardPanel(Clone)"));
    }
}
