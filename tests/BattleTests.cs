using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;
using static HostRun;

/// <summary>
/// The battle, played in the host: enter, matchmaking, play, pick-ups, the end and the way home. Where
/// chance would decide the outcome, the map (Resources/FightMap.txt) is changed so that it cannot:
/// the player's ring covers the arena (or has the size given), rivals' rings are tiny, food fish without
/// their tag are not eaten, spawn anchors may all be moved to one point.
/// </summary>
public class BattleTests
{
    const string Fight = "click MainPanel/root/Buttons/FightBtn", NoAd = "click GetInitFishsFtPanel/root/startBtn";

    static HostRun Map(string playerRing = "600,600", bool food = true, string anchors = null) => new HostRun().WithAssets(a =>
    {
        string f = Path.Combine(a, "Resources", "FightMap.txt"), s = File.ReadAllText(f);
        s = Regex.Replace(s, "(Player/Fish/quan .*)size=10,10", "${1}size=" + playerRing);
        s = Regex.Replace(s, "(Enemy/Fish/quan .*)size=10,10", "${1}size=0.01,0.01");
        if (!food) s = s.Replace("#FoodFish FoodFish", "FoodFish");
        if (anchors != null) s = Regex.Replace(s, "(fishInitPosParent/\\d+ +pos=)\\S+", "${1}" + anchors);
        File.WriteAllText(f, s);
    });

    [Fact]
    public void FightButtonEntersWithTheAdsFishOrWithNone()
    {
        const string school = "tree PlayerParent/Player/smallFishParent";
        string ad = new HostRun().Play("wait 3", Fight, "click GetInitFishsFtPanel/root/watchADBtn", "wait 0.3", school);
        Assert.Contains("[android] showAd(0, -1)", ad);
        // one food fish at most has come near the player yet
        Assert.InRange(Count(After(ad, school), "smallFishPrefab"), 5, 6);
        // A school of 5 and nothing eaten: two level-ups in one frame, and the ring grows 0.3/18 for each.
        string two = Map("0.01,0.01", food: false).Play("wait 3", Fight, "click GetInitFishsFtPanel/root/watchADBtn", "wait 2",
            "show PlayerParent/Player/Fish/quan");
        Assert.Equal("(0.33, 0.33, 0.33)", Shows(two, "Player/Fish/quan", "scale")[0]);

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
        Assert.Equal(1, game.TaskCount("AchievementTaskInfo", 1)); // 进入战斗
    }

    [Fact]
    public void SteeredPlayerEatsGrowsItsSchoolAndLevelAndEarnsCoins()
    {
        const string fish = "PlayerParent/Player/Fish", school = "tree PlayerParent/Player/smallFishParent";
        string o = Map().Play("wait 3", Fight, NoAd, "wait 10", "show " + fish, "stick 0.4 0.4", "wait 1", "show " + fish,
            "stick 1 0", "wait 2", "show " + fish, school, "show infoUIparent/infoUI/levelText", "show CoinsCount/countText");
        // The fish waits for the first push over half an axis, then swims along it.
        string[] pos = Shows(o, fish, "pos");
        Assert.Equal(pos[0], pos[1]);
        float X(int i) => float.Parse(pos[i].Trim('(').Split(',')[0], CultureInfo.InvariantCulture);
        Assert.True(X(2) > X(1) + 2);
        int n = Count(After(o, school), "smallFishPrefab");
        Assert.True(n > 0);
        Assert.Equal(1 + n / 2 + "级", Text(o, "infoUI(Clone)/levelText"));
        Assert.NotEqual("0", Text(o, "CoinsCount/countText"));

        // A level-5 fish (FishData additional 30) adds one to its school every 30 s by itself; here nothing is eaten.
        var lone = Map("0.01,0.01", food: false);
        lone.EditPlayer(p => p["selectFishLevel"] = 5);
        o = lone.Play("wait 3", Fight, NoAd, "wait 12", school, "wait 30", school);
        int later = Count(After(o, school), "smallFishPrefab");
        Assert.Equal(0, Count(o, "smallFishPrefab") - later);
        Assert.Equal(1, later);
    }

    [Fact]
    public void PickUpsShownThirtySecondsInAreTakenAndTheRocketSpeedsFifteenSeconds()
    {
        // Everyone starts near (-22, -15); the player's ring (radius 20) takes the rocket shown near there at
        // once, but not the star, which always shows at (14, -15), until the player swims right.
        const string anim = "show PlayerParent/Player/Fish/quan/AddSpeedAnim", star = "show map/AddInvincibleStar";
        string o = Map("133.4,133.4", food: false, anchors: "-22,-15").Play("wait 3", Fight, NoAd, "wait 41",
            "show map/AddSpeed", star, anim, "stick 1 0", "wait 10", star, "wait 8", anim);
        Assert.Equal("false", Active(o, "map/AddSpeed"));
        Assert.Equal(new[] { "true", "false" }, Actives(o, "map/AddInvincibleStar"));
        Assert.Equal(new[] { "true", "false" }, Actives(o, "quan/AddSpeedAnim"));
    }

    [Fact]
    public void TimerEndSettlesTenRowsPaysTheAdTripleAndCountsTheStar()
    {
        var game = Map();
        game.EditPlayer(p => p["rankScore"] = 49);
        double before = (double)game.Player["jinBiNum"];
        string o = game.Play("wait 3", Fight, NoAd, "wait 72", "show CountDown/countDownText",
            "tree AliveSettlementPanel/root/ScrollView/Viewport/Content", "show GameOverGetCoinPanel/root/rewardItem/countText",
            "click GameOverGetCoinPanel/root/watchADsGetBtn", "wait 1", "show CommonRewardPanel/root/rewardItem/countText",
            "click CommonRewardPanel/root/getBtn", "wait 1");
        Assert.Equal("00:00", Text(o, "CountDown/countDownText"));
        Assert.Equal(10, Count(After(o, "tree AliveSettlementPanel/root/ScrollView/Viewport/Content"), "nameText"));
        double coins = double.Parse(Text(o, "GameOverGetCoinPanel(Clone)/root/rewardItem/countText").TrimStart('+'), CultureInfo.InvariantCulture);
        double paid = double.Parse(Text(o, "CommonRewardPanel(Clone)/root/rewardItem/countText"), CultureInfo.InvariantCulture);
        Assert.InRange(paid, coins * 3 - 0.1, coins * 3 + 0.1);
        Assert.True((double)game.Player["jinBiNum"] - before >= paid - 0.1);
        Assert.Equal(1, (int)game.Player["rankStarNum"]); // 49 points and any place's score make one star
        Assert.Equal(1, game.TaskCount("AchievementTaskInfo", 4)); // 段位提升
    }

    [Fact]
    public void ContinueGoesHomeToTheSameAquariumWithTheCoinsPaid()
    {
        var game = Map();
        game.EditPlayer(p => { });
        JsonData start = game.Player;
        string o = game.Play("wait 3", Fight, NoAd, "wait 72", "show GameOverGetCoinPanel/root/rewardItem/countText",
            "click GameOverGetCoinPanel/root/normalGetBtn", "wait 1", "click CommonRewardPanel/root/getBtn", "wait 1",
            "click AliveSettlementPanel/root/continueBtn", "wait 1", "show FightManager", "show MainPanel/root",
            "wait 30", "show FloatingTreasure/FloatingTreasureBtn", "click MainPanel/root/Buttons/FightBtn", "show GetInitFishsFtPanel");
        double coins = double.Parse(Text(o, "GameOverGetCoinPanel(Clone)/root/rewardItem/countText").TrimStart('+'), CultureInfo.InvariantCulture);
        Assert.DoesNotContain("FightManager active", After(o, "show FightManager"));
        Assert.Equal("true", Active(o, "MainPanel(Clone)/root"));
        Assert.Equal("true", Active(o, "GetInitFishsFtPanel(Clone)")); // the main panel takes taps again
        // The treasure's countdown ran out during the battle, with no main panel to show it; it comes back.
        Assert.Equal("true", Active(o, "FloatingTreasure/FloatingTreasureBtn"));
        Assert.Equal(start["curFishsInPit"].ToJson(), game.Player["curFishsInPit"].ToJson());
        Assert.True((double)game.Player["jinBiNum"] - (double)start["jinBiNum"] >= coins - 0.01);
    }
}
