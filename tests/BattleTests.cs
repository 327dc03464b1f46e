using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;
using static HostRun;

/// <summary>
/// The battle, played in the host: enter, matchmaking, play, pick-ups, the end and the way home. Where
/// chance would decide the outcome, the map (Resources/FightMap.txt) is changed so that it cannot:
/// the player's ring covers the arena, rivals' rings are tiny, food fish without their tag are not eaten.
/// </summary>
public class BattleTests
{
    const string Fight = "click MainPanel/root/Buttons/FightBtn", NoAd = "click GetInitFishsFtPanel/root/startBtn";

    static HostRun Map(bool bigPlayer, bool food = true) => new HostRun().WithAssets(a =>
    {
        string f = Path.Combine(a, "Resources", "FightMap.txt"), s = File.ReadAllText(f);
        if (bigPlayer) s = Regex.Replace(s, "(Player/Fish/quan .*)size=10,10", "${1}size=600,600");
        s = Regex.Replace(s, "(Enemy/Fish/quan .*)size=10,10", "${1}size=0.01,0.01");
        if (!food) s = s.Replace("#FoodFish FoodFish", "FoodFish");
        File.WriteAllText(f, s);
    });

    // What a command printed, up to the next command.
    static string After(string output, string command)
    {
        int i = output.LastIndexOf("> " + command + "\n");
        int j = output.IndexOf("\n> ", i + 1);
        return output.Substring(i, (j < 0 ? output.Length : j) - i);
    }

    static bool Active(string output, string path) => After(output, "show " + path).Contains(" active=true ");

    static float X(string output, string path) =>
        float.Parse(Regex.Match(After(output, "show " + path), @"pos=\(([-\d.]+),").Groups[1].Value, CultureInfo.InvariantCulture);

    static int TaskCount(HostRun game, int conditionType)
    {
        JsonData tasks = JsonMapper.ToObject(File.ReadAllText(Path.Combine(game.SaveDir, "data", "AchievementTaskInfo.json")));
        return Enumerable.Range(0, tasks.Count).Where(i => (int)tasks[i]["conditionType"] == conditionType)
            .Select(i => (int)tasks[i]["curCount"]).First();
    }

    [Fact]
    public void FightButtonEntersWithTheAdsFishOrWithNone()
    {
        const string school = "tree PlayerParent/Player/smallFishParent";
        string ad = new HostRun().Play("wait 3", Fight, "click GetInitFishsFtPanel/root/watchADBtn", "wait 0.3", school);
        Assert.Contains("[android] showAd(0, -1)", ad);
        // one food fish at most has come near the player yet
        Assert.InRange(Count(After(ad, school), "smallFishPrefab"), 5, 6);

        string none = new HostRun().Play("wait 3", Fight, NoAd, "wait 0.3", school);
        Assert.DoesNotContain("showAd(0", none);
        Assert.InRange(Count(After(none, school), "smallFishPrefab"), 0, 1);
    }

    [Fact]
    public void MatchmakingRevealsTenPlayersThenTheCountdownStartsTheTimer()
    {
        var game = new HostRun();
        const string stick = "show EasyTouchControlsCanvas/New Joystick", timer = "show CountDown/countDownText";
        string o = game.Play("wait 3", Fight, NoAd, "wait 0.5", "tree FindPlayersPanel/root/PlayerInfoGroup",
            "wait 5", "show FindPlayersPanel", "show FightPanel/root/countDown", stick,
            "wait 4", "show FightPanel/root/countDown", stick, "wait 1.1", timer, "wait 1", timer);
        string rows = After(o, "tree FindPlayersPanel/root/PlayerInfoGroup");
        Assert.Equal(10, Count(rows, "infoItem(Clone)"));
        Assert.Equal(9, Count(rows, "WaitObj")); // only the player's own row is found at once
        Assert.Contains("FindPlayersPanel(Clone) active=false", o);
        Assert.Contains("countDown active=true", o);
        Assert.Contains("New Joystick active=false", o);
        Assert.Contains("countDown active=false", o);
        Assert.Contains("New Joystick active=true", o);
        Assert.Contains("text=\"00:59\"", o);
        Assert.Contains("text=\"00:58\"", o);
        Assert.Equal(1, TaskCount(game, 1)); // 进入战斗
    }

    [Fact]
    public void SteeredPlayerEatsGrowsItsSchoolAndLevelAndEarnsCoins()
    {
        const string fish = "PlayerParent/Player/Fish", school = "tree PlayerParent/Player/smallFishParent";
        string o = Map(bigPlayer: true).Play("wait 3", Fight, NoAd, "wait 10", "show " + fish, "stick 1 0", "wait 2",
            "show " + fish, school, "show infoUIparent/infoUI/levelText", "show CoinsCount/countText");
        int first = o.IndexOf("> show " + fish);
        Assert.True(X(o, fish) > X(o.Substring(0, o.IndexOf("\n> ", first + 1)), fish) + 2);
        int n = Count(After(o, school), "smallFishPrefab");
        Assert.True(n > 0);
        Assert.Equal(1 + n / 2 + "级", HostRun.Text(o, "infoUI(Clone)/levelText"));
        Assert.NotEqual("0", HostRun.Text(o, "CoinsCount/countText"));
    }

    [Fact]
    public void PickUpsShownThirtySecondsInAreTakenAndTheRocketSpeedsFifteenSeconds()
    {
        const string anim = "show PlayerParent/Player/Fish/quan/AddSpeedAnim";
        string o = Map(bigPlayer: true, food: false).Play("wait 3", Fight, NoAd, "wait 45",
            "show map/AddSpeed", "show map/AddInvincibleStar", anim, "wait 15", anim);
        Assert.False(Active(o, "map/AddSpeed"));
        Assert.False(Active(o, "map/AddInvincibleStar"));
        Assert.Contains("AddSpeedAnim active=true", o);
        Assert.Contains("AddSpeedAnim active=false", After(o, anim));
    }

    [Fact]
    public void TimerEndSettlesTenRowsPaysTheAdTripleAndCountsTheStar()
    {
        var game = Map(bigPlayer: true);
        game.EditPlayer(p => p["rankScore"] = 49);
        double before = (double)game.Player["jinBiNum"];
        string o = game.Play("wait 3", Fight, NoAd, "wait 72", "show CountDown/countDownText",
            "tree AliveSettlementPanel/root/ScrollView/Viewport/Content", "show GameOverGetCoinPanel/root/rewardItem/countText",
            "click GameOverGetCoinPanel/root/watchADsGetBtn", "wait 1", "show CommonRewardPanel/root/rewardItem/countText",
            "click CommonRewardPanel/root/getBtn", "wait 1");
        Assert.Equal("00:00", HostRun.Text(o, "CountDown/countDownText"));
        Assert.Equal(10, Count(After(o, "tree AliveSettlementPanel/root/ScrollView/Viewport/Content"), "nameText"));
        double coins = double.Parse(HostRun.Text(o, "GameOverGetCoinPanel(Clone)/root/rewardItem/countText").TrimStart('+'), CultureInfo.InvariantCulture);
        double paid = double.Parse(HostRun.Text(o, "CommonRewardPanel(Clone)/root/rewardItem/countText"), CultureInfo.InvariantCulture);
        Assert.InRange(paid, coins * 3 - 0.1, coins * 3 + 0.1);
        Assert.True((double)game.Player["jinBiNum"] - before >= paid - 0.1);
        Assert.Equal(1, (int)game.Player["rankStarNum"]); // 49 points and any place's score make one star
        Assert.Equal(1, TaskCount(game, 4)); // 段位提升
    }

    [Fact]
    public void ContinueGoesHomeToTheSameAquariumWithTheCoinsPaid()
    {
        var game = Map(bigPlayer: true);
        game.EditPlayer(p => { });
        JsonData start = game.Player;
        string o = game.Play("wait 3", Fight, NoAd, "wait 72", "show GameOverGetCoinPanel/root/rewardItem/countText",
            "click GameOverGetCoinPanel/root/normalGetBtn", "wait 1", "click CommonRewardPanel/root/getBtn", "wait 1",
            "click AliveSettlementPanel/root/continueBtn", "wait 1", "show FightManager", "show MainPanel/root",
            "click MainPanel/root/Buttons/FightBtn", "show GetInitFishsFtPanel");
        double coins = double.Parse(HostRun.Text(o, "GameOverGetCoinPanel(Clone)/root/rewardItem/countText").TrimStart('+'), CultureInfo.InvariantCulture);
        Assert.DoesNotContain("FightManager active", After(o, "show FightManager"));
        Assert.True(Active(o, "MainPanel/root"));
        Assert.True(Active(o, "GetInitFishsFtPanel")); // the main panel takes taps again
        Assert.Equal(start["curFishsInPit"].ToJson(), game.Player["curFishsInPit"].ToJson());
        Assert.True((double)game.Player["jinBiNum"] - (double)start["jinBiNum"] >= coins - 0.01);
    }
}
