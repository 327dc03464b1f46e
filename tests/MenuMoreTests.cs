/*
 * Plays scripted sessions through HostRun to check four menu panels: choosing a fish, the fish
 * encyclopedia, the daily sign-in, and the money-mode dividend and withdrawal panels. Each test
 * seeds the saved player with EditPlayer, then passes Play a sequence of wait, click, scroll and
 * show commands. It checks the output text Play returns and the state left in game.Player.
 * NoonDaysAgo builds the sign-in and login timestamps, so the day counted back does not depend on
 * the hour the test runs.
 */
using System.IO;
using Xunit;

/// <summary>Issue 5, jobs 4-7: the fish choice, the encyclopedia, the sign-in and the money-mode panels.</summary>
public class MenuMoreTests
{
    // Noon of the calendar day (as Utils.isSameDay counts days) that is daysAgo before today.
    static double NoonDaysAgo(int daysAgo)
    {
        double now = Utils.GetCurTimeStamp();
        // (now + 28800) % 86400 is the time elapsed since the counted day began, so subtracting it
        // gives that day's start. Going back daysAgo whole days and forward 43200 seconds lands at
        // the middle of the target day, well clear of either boundary. For example, daysAgo 1
        // always gives yesterday's midpoint and never a stamp in today.
        return now - (now + 28800) % 86400 - 86400 * daysAgo + 43200;
    }

    [Fact]
    public void SwipeCentresAFishAndChoosingAnUnlockedOneMakesItCurrent()
    {
        var game = new HostRun();
        // With maxFishLv 5, levels 1 to 5 count as reached, and selectFishLevel 3 makes the picker
        // open on Lv.3, which the first show checks.
        game.EditPlayer(p => { p["maxFishLv"] = 5; p["selectFishLevel"] = 3; });
        // Scrolling to 0.31 centres Lv.10, which is above maxFishLv, so its choose button is
        // refused. Scrolling to 0.14 centres level 5, which is reached, so choosing it succeeds.
        string output = game.Play("wait 3", "click CurrentFish/SwitchFishBtn", "wait 1",
            "show SelectFishPanel/root/levelText",
            "scroll SelectFishPanel/root/fishScroll 0.31", "show SelectFishPanel/root/levelText",
            "click SelectFishPanel/root/chooseBtn",
            "scroll SelectFishPanel/root/fishScroll 0.14", "show SelectFishPanel/root/nameText",
            "click SelectFishPanel/root/chooseBtn", "wait 1", "show CurrentFish/FishIcon");
        Assert.Contains("levelText active=true pos=(0.00, 0.00, 0.00) text=\"Lv.3\"", output);
        Assert.Contains("text=\"Lv.10\"", output);
        Assert.Contains("refused: SelectFishPanel/root/chooseBtn (raycastTarget off)", output);
        Assert.Equal("蝴蝶鱼", HostRun.Text(output, "SelectFishPanel(Clone)/root/nameText"));
        // Sprites are indexed from zero, so level 5's icon is fishSprites[4].
        Assert.Contains("FishIcon active=false pos=(0.00, 0.00, 0.00) sprite=fishSprites[4]", output);
        Assert.Equal(5, (int)game.Player["selectFishLevel"]);
    }

    [Fact]
    public void EncyclopediaShowsTheSelectedReachedFishOnly()
    {
        var game = new HostRun();
        // Entry 6 is above maxFishLv 5, so its click is refused and the info area keeps showing
        // entry 5.
        game.EditPlayer(p => p["maxFishLv"] = 5);
        string output = game.Play("wait 3", "click MenuBtn", "click TuJianBtn", "wait 1",
            "click TuJianPanel/root/Content/6", "click TuJianPanel/root/Content/5",
            "show TuJianPanel/root/info/nameText", "show TuJianPanel/root/info/describeText",
            "show TuJianPanel/root/info/icon", "show TuJianPanel/root/Content/6/icon");
        Assert.Contains("refused: TuJianPanel/root/Content/6 (not interactable)", output);
        Assert.Equal("蝴蝶鱼", HostRun.Text(output, "info/nameText"));
        Assert.Equal("5级鱼：蝴蝶鱼", HostRun.Text(output, "info/describeText"));
        Assert.Contains("info/icon active=true pos=(0.00, 0.00, 0.00) sprite=fishSprites[4]", output);
        // The unreached entry still shows its own sprite, but tinted to opaque black (0,0,0,1).
        Assert.Contains("Content/6/icon active=true pos=(0.00, 0.00, 0.00) sprite=fishSprites[5] fillAmount=1 color=0,0,0,1", output);
    }

    [Fact]
    public void SignInTheDayAfterExtendsTheStreakPaysDiamondsAndOnlyOnce()
    {
        var game = new HostRun();
        // The last sign-in was yesterday with a 3-day streak, so today's sign-in continues the
        // streak and makes it 4.
        game.EditPlayer(p => { p["lastSignInTime"] = NoonDaysAgo(1); p["continuityDays"] = 3; });
        // The second signInBtn click comes after the reward is collected, so it must produce the
        // tip instead of a second payout.
        string output = game.Play("wait 3", "click MenuBtn", "click QianDaoBtn", "wait 1",
            "click QianDaoPanel/root/signInBtn", "wait 1", "show QianDaoPanel/root/continuityDaysText",
            "click CommonRewardPanel/root/getBtn", "wait 2",
            "click QianDaoPanel/root/signInBtn", "show TipsPanel/Text");
        Assert.Equal("已连续签到4天", HostRun.Text(output, "continuityDaysText"));
        Assert.Equal("今日已签到，请明日再来！", HostRun.Text(output, "TipsPanel/Text"));
        Assert.Equal(4, (int)game.Player["continuityDays"]);
        // A new save starts with 100 diamonds, so 150 is exactly one 50-diamond payout; a repeated
        // sign-in would have pushed it higher.
        Assert.Equal(150.0, (double)game.Player["diamondsNum"]);
    }

    [Fact]
    public void MoneyModeShowsDividendsAndTiersUnlockedForDiamondsCountAdsAndLoginDays()
    {
        // Rewrites Config.json for this run so money mode is on, which activates FenHongBtn and
        // TiXianBtn.
        var game = new HostRun().WithAssets(a => File.WriteAllText(Path.Combine(a, "StreamingAssets/ExternalData/Config.json"),
            "{\"isDebugMode\": false, \"isMoneyMode\": true}"));
        // The last login was yesterday with tixianLoginDays 1, so this start counts as a new login
        // day and raises it to 2. The 0.5 dividend progress is shown as 50.00%.
        game.EditPlayer(p => { p["diamondsNum"] = 60000.0; p["myFenHongProgress"] = 0.5; p["lastLoginTime"] = NoonDaysAgo(1); p["tixianLoginDays"] = 1; });
        // Tier 2's unlock is refused for lack of diamonds even with 60000, while tier 1 unlocks.
        // After one free-diamond ad, only the unlocked tier 1 counts it (1/20), and tier 2 stays
        // at 0/30.
        string output = game.Play("wait 3", "click FenHongBtn", "wait 1", "show FenHongPanel/root/fenhongJinDu/MyProgressText",
            "click FenHongPanel/root/closeBtn", "wait 1", "click TiXianBtn", "wait 1",
            "show TiXianPanel/root/Content/6/moneyText", "show TiXianPanel/root/Content/1/dayText",
            "click TiXianPanel/root/Content/2/unlockBtn", "show TipsPanel/Text",
            "click TiXianPanel/root/Content/1/unlockBtn", "click TiXianPanel/root/closeBtn", "wait 1",
            "click FreeDiamondBtn", "wait 1", "click CommonRewardPanel/root/getBtn", "wait 2", "click TiXianBtn", "wait 1",
            "show TiXianPanel/root/Content/1/adText", "show TiXianPanel/root/Content/2/adText");
        Assert.Equal("我的分红鱼进度:50.00%", HostRun.Text(output, "MyProgressText"));
        Assert.Equal("100元", HostRun.Text(output, "Content/6/moneyText"));
        Assert.Equal("登录天数:2/3", HostRun.Text(output, "Content/1/dayText"));
        Assert.Equal("钻石数量不足！", HostRun.Text(output, "TipsPanel/Text"));
        Assert.Equal("观看广告:1/20", HostRun.Text(output, "Content/1/adText"));
        Assert.Equal("观看广告:0/30", HostRun.Text(output, "Content/2/adText"));
        Assert.Equal(2, (int)game.Player["tixianLoginDays"]);
        Assert.True((bool)game.Player["moneyWatchAdInfoList"][0]["isUnlock"]);
        Assert.False((bool)game.Player["moneyWatchAdInfoList"][1]["isUnlock"]);
    }

    // The sign-in's other branch: a day missed restarts the streak.
    [Fact]
    public void AMissedDayRestartsTheStreak()
    {
        var game = new HostRun();
        // The sign-in was two days ago, so yesterday was missed and the streak restarts at 1
        // instead of growing to 4.
        game.EditPlayer(p => { p["lastSignInTime"] = NoonDaysAgo(2); p["continuityDays"] = 3; });
        game.Play("wait 3", "click MenuBtn", "click QianDaoBtn", "wait 1", "click QianDaoPanel/root/signInBtn", "wait 1");
        Assert.Equal(1, (int)game.Player["continuityDays"]);
    }
}
