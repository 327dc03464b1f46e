/*
 * Drives the shop, task and rank panels through HostRun scripts and checks the output text, the
 * saved player and the task save file. The statically imported helpers Shows, Active and Text pull
 * the values that show commands reported for a path, in the order they appeared. The task test
 * also rewrites DailyTaskInfo.json in the save folder between two Play calls, so the second
 * session sees its tasks as finished on an earlier day.
 */
using System.IO;
using System.Linq;
using LitJson;
using Xunit;
using static HostRun;

/// <summary>Shop, task and rank panels (issue 5, jobs 1–3), played through the host.</summary>
public class MenuTests
{
    [Fact]
    public void ShopBuysUnlockedLevelsIntoTheFirstEmptyPit()
    {
        var game = new HostRun();
        // With coinUnlockMaxLv 4, levels 1 to 4 sell for coins and levels 5 to 8 (up to maxFishLv)
        // sell for diamonds. Level 9 is not reached yet.
        game.EditPlayer(p => { p["jinBiNum"] = 1000; p["diamondsNum"] = 300; p["pitCount"] = 3; p["maxFishLv"] = 8; p["coinUnlockMaxLv"] = 4; });
        const string row = "ShopPanel/root/Content/";
        // The buys go in this order: level 5 for diamonds succeeds, level 1 for coins succeeds,
        // level 4 for coins lacks coins, and level 1 again finds the pits full. The first pit
        // already holds the new save's level-1 fish.
        string output = game.Play("wait 3", "click ShopBtn", "wait 1",
            "show " + row + "5/noBuyBtn", "click " + row + "5/buyFishByDiamondBtn", "show TipsPanel/Text", "wait 2",
            "click " + row + "1/buyFishByJinBiBtn", "show TipsPanel/Text", "wait 2",
            "click " + row + "4/buyFishByJinBiBtn", "show TipsPanel/Text", "wait 2",
            "click " + row + "1/buyFishByJinBiBtn", "show TipsPanel/Text",
            "show " + row + "1/buyFishByJinBiBtn/JinBiPriceText", "show " + row + "5/fishIcon", "show " + row + "9/fishIcon", "click " + row + "9/buyFishByJinBiBtn");
        Assert.Equal(new[] { "购买成功！", "购买成功！", "金币不足！", "鱼槽已满！" }, Shows(output, "TipsPanel/Text", "text"));
        // One coin purchase of level 1 raises its price from 300 to 330, the same 10% step
        // QuickBuy shows.
        Assert.Equal("330", HostRun.Text(output, "1/buyFishByJinBiBtn/JinBiPriceText"));
        // Level 5 is reached but above the coin unlock: it is sold for diamonds.
        Assert.Equal("false", Active(output, "5/noBuyBtn"));
        // 300 − 14 means level 5 cost 286 diamonds.
        Assert.Equal(14, (double)game.Player["diamondsNum"]);
        Assert.Equal("1,1,1,1", Shows(output, "5/fishIcon", "color")[0]);
        // Unreached level 9 shows a black icon, and its buy button is inactive, so the click after
        // it is refused.
        Assert.Equal("0,0,0,1", Shows(output, "9/fishIcon", "color")[0]);
        Assert.Contains("refused: " + row + "9/buyFishByJinBiBtn (inactive)", output);
        Assert.Equal(1, (int)game.Player["buyFishCountList"][0]);
        // Level 5 went to the second pit and the coin buy to the third. The fourth slot stays 0
        // because pitCount is 3.
        Assert.Equal(new[] { 1, 5, 1, 0 }, game.Player["curFishsInPit"].OfType<JsonData>().Take(4).Select(j => (int)j));
    }

    [Fact]
    public void TaskRewardIsClaimedOnceAndDailyProgressRestartsNextDay()
    {
        var game = new HostRun();
        // With the guide finished, its mask does not intercept the script's clicks.
        game.EditPlayer(p => p["isFinishGuide"] = true);
        const string daily7 = "TaskPanel/root/DailyContent/7/";
        // A merge to level 2 finishes daily tasks 7 (a new fish) and 5 (a new pit); the main panel
        // shows the red point and, the guide being done, the tip once the new-pit panel closes.
        string output = game.Play("wait 3", "click BuyFishBtn", "wait 2",
            "drag FishGrids/2/fishItem FishGrids/1/fishItem", "wait 3", "click GetNewPitPanel/root/closeBtn", "wait 1",
            "show TaskBtn/tips", "click TaskBtn", "wait 1", "show " + daily7 + "taskSlider/taskProgressText",
            "click " + daily7 + "getBtn", "wait 1", "show CommonRewardPanel/root/rewardItem/countText",
            "click CommonRewardPanel/root/getBtn", "wait 2", "show " + daily7 + "AlreadyGet",
            "click TaskPanel/root/closeBtn", "wait 1", "show TaskBtn/RedPoint", "show TaskBtn/tips");
        Assert.Equal("(2/2)", HostRun.Text(output, "7/taskSlider/taskProgressText"));
        // The 20000-coin reward is shown through ConverNum as 20.00K.
        Assert.Equal("20.00K", HostRun.Text(output, "rewardItem/countText"));
        Assert.Equal("true", Shows(output, "7/AlreadyGet", "active")[0]);
        Assert.Equal("true", Shows(output, "TaskBtn/RedPoint", "active")[0]);
        // The tip is on before the task panel opens and off after it closes.
        Assert.Equal(new[] { "true", "false" }, Shows(output, "TaskBtn/tips", "active"));
        // The bound is 25220 starting coins, minus the 300 buy, plus the 20000 reward. It uses >=
        // because fish payouts during the waits add more.
        Assert.True((double)game.Player["jinBiNum"] >= 25220 - 300 + 20000);

        string file = Path.Combine(game.SaveDir, "data", "DailyTaskInfo.json");
        JsonData tasks = JsonMapper.ToObject(File.ReadAllText(file));
        // Moving every lastFinishTime two days back makes each daily task belong to an earlier day
        // when the next session loads it.
        foreach (JsonData t in tasks) t["lastFinishTime"] = Utils.GetCurTimeStamp() - 2 * 86400;
        File.WriteAllText(file, tasks.ToJson());
        output = game.Play("wait 3", "show TaskBtn/RedPoint", "click TaskBtn", "wait 1",
            "show " + daily7 + "taskSlider/taskProgressText", "show " + daily7 + "AlreadyGet");
        Assert.Equal("false", Shows(output, "TaskBtn/RedPoint", "active")[0]);
        // On the new day, progress falls back to 1 of 2, the claimed mark clears, and the red
        // point stays off.
        Assert.Equal("(1/2)", HostRun.Text(output, "7/taskSlider/taskProgressText"));
        Assert.Equal("false", Shows(output, "7/AlreadyGet", "active")[0]);
    }

    [Fact]
    public void RankPanelOpensAtTheCurrentRankAndTurnsPages()
    {
        var game = new HostRun();
        // 17 stars make the panel open on the page where ToggleGroup/3 is on.
        game.EditPlayer(p => p["rankStarNum"] = 17);
        const string view = "RankPanel/root/ScrollView";
        // Pages sit at n/9 of the scroll range: 3/9 = 0.333, 4/9 = 0.444, 5/9 = 0.556. rightBtn
        // moves one page, a drag to 0.6 settles on 0.556, a drag to 0.57 stays there, and leftBtn
        // returns to 0.444.
        string output = game.Play("wait 3", "click SegmentBtn", "wait 1", "show " + view, "show ToggleGroup/3",
            "click " + view + "/rightBtn", "wait 1", "show " + view, "show ToggleGroup/4",
            "scroll " + view + " 0.6", "wait 1", "show " + view, "show ToggleGroup/5",
            "scroll " + view + " 0.57", "wait 1", "show " + view,
            "click " + view + "/leftBtn", "wait 1", "show " + view, "show ToggleGroup/5");
        Assert.Equal(new[] { "0.333", "0.444", "0.556", "0.556", "0.444" }, Shows(output, "root/ScrollView", "scroll"));
        Assert.Equal(new[] { "true" }, Shows(output, "ToggleGroup/3", "isOn"));
        Assert.Equal(new[] { "true" }, Shows(output, "ToggleGroup/4", "isOn"));
        Assert.Equal(new[] { "true", "false" }, Shows(output, "ToggleGroup/5", "isOn"));
    }
}
