/*
 * Calls Utils, the task classes and ExternalDataManager in-process, without HostRun. The tests pin
 * down number formatting, day counting, star scoring, random draws, fight sorting, rank lookup and
 * task restarts. Utils.CurPlayerInfo is static state, so the star test sets its own PlayerInfo
 * before calling SetStarNum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// In-process tests of the first-commit rules the start and the economy rest on: Utils and the tasks.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// The static constructor runs before any test in the class touches Utils. It only fills
    /// FISH_SAVE_DIR when it is unset, and the GUID gives each run its own temporary folder.
    /// </summary>
    static RulesTests()
    {
        // Utils keeps persistentDataPath from its first use: a save folder of the tests' own, never the repo's.
        if (Environment.GetEnvironmentVariable("FISH_SAVE_DIR") == null)
            Environment.SetEnvironmentVariable("FISH_SAVE_DIR", Path.Combine(Path.GetTempPath(), "fishrules-" + Guid.NewGuid().ToString("N")));
    }

    const double Day = 86400;

    /// <summary>
    /// Each step of ×1000 moves to the next suffix (K, M, B, T, aa, bb, cc), and beyond those the
    /// text is exponent notation. isSub true keeps three significant digits, e.g. 45600 → "45.6K"
    /// and 123.45 → "123".
    /// </summary>
    [Theory]
    [InlineData(250, false, "250")]
    [InlineData(12.5, false, "12.50")]
    [InlineData(123.45, true, "123")]
    [InlineData(1.5, true, "1.5")]
    [InlineData(1000, false, "1.00K")]
    [InlineData(45600, true, "45.6K")]
    [InlineData(1e6, false, "1.00M")]
    [InlineData(1234567, true, "1.23M")]
    [InlineData(1e9, false, "1.00B")]
    [InlineData(1e12, false, "1.00T")]
    [InlineData(1e15, false, "1.00aa")]
    [InlineData(1e18, false, "1.00bb")]
    [InlineData(1e21, false, "1.00cc")]
    [InlineData(1.5e25, false, "1.50E+025")]
    [InlineData(0, false, "0.00")]
    public void ConverNumPicksTheBandOfEachPowerOfAThousand(double number, bool isSub, string text)
    {
        // Forces "." as the decimal separator, so the expected texts hold on any machine culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(text, Utils.ConverNum(number, isSub));
    }

    [Theory]
    [InlineData("12", true, 5, "1")]
    [InlineData("45.60", false, 3, "45.60")]
    public void SubNumStringKeepsTheDigitCount(string numString, bool isSub, int count, string text)
    {
        // With isSub false, "45.60" comes back unchanged.
        Assert.Equal(text, Utils.SubNumString(numString, isSub, count));
    }

    [Fact]
    public void IsSameDayTellsTodayYesterdayAndEarlier()
    {
        double now = Utils.GetCurTimeStamp();
        // This is the start of today as isSameDay counts days, so even the earliest moment of
        // today must give 0.
        double dayStart = now - (now + 28800) % Day;
        Assert.Equal(0, Utils.isSameDay(dayStart));
        Assert.Equal(0, Utils.isSameDay(now + 1000));
        Assert.Equal(1, Utils.isSameDay(now - Day));
        // Three days back gives 2, the same value as any day before yesterday in this test.
        Assert.Equal(2, Utils.isSameDay(now - 3 * Day));
    }

    [Fact]
    public void SetStarNumTurnsEveryFiftyPointsIntoAStar()
    {
        Utils.CurPlayerInfo = new PlayerInfo { rankScore = 49, rankStarNum = 3 };
        // 49 points is below 50, so no star is added and both fields stay as they were.
        Assert.Equal(0, Utils.SetStarNum());
        Assert.Equal((49, 3), (Utils.CurPlayerInfo.rankScore, Utils.CurPlayerInfo.rankStarNum));
        Utils.CurPlayerInfo.rankScore = 130;
        // 130 points make two stars (100) with 30 left over, so the stars go from 3 to 5.
        Assert.Equal(2, Utils.SetStarNum());
        Assert.Equal((30, 5), (Utils.CurPlayerInfo.rankScore, Utils.CurPlayerInfo.rankStarNum));
    }

    [Fact]
    public void GetRandomNumDrawsDistinctNumbersAboveMinOrNullWhenTooFew()
    {
        // Drawing 9 distinct numbers between 0 and 10, both excluded, can only give 1 to 9. Up to
        // 9 leaves just 8 candidates, so the result is null.
        Assert.Equal(Enumerable.Range(1, 9), Utils.GetRandomNum(9, 0, 10).OrderBy(n => n));
        Assert.Null(Utils.GetRandomNum(9, 0, 9));
    }

    [Fact]
    public void FightPlayersSortBySmallFishThenDeathTimeThenRank()
    {
        FightPlayerInfo P(int id, int count, double death, int rank) =>
            new FightPlayerInfo { id = id, smallFishCount = count, deathTime = death, rankDataIndex = rank };
        var list = new List<FightPlayerInfo> { P(1, 5, 0, 0), P(2, 5, 0, 3), P(3, 5, 10, 0), P(4, 7, 0, 0), P(5, 0, 20, 9) };
        // Id 4 comes first with the most small fish. Among the ties at 5, the later deathTime wins
        // (3), then the higher rankDataIndex (2 before 1). Id 5 comes last with 0 fish despite its
        // late death and high rank.
        Assert.Equal(new[] { 4, 3, 2, 1, 5 }, Utils.SortFightPlayerInfoListBySmallFishCount(list).Select(p => p.id));
    }

    [Fact]
    public void GetRankDataClampsTheIndexToTheTable()
    {
        List<RankData> ranks = ExternalDataManager.RankDataInfo;
        // Indexes below zero clamp to the first entry, those past the end clamp to the last, and
        // valid ones return the entry itself.
        Assert.Same(ranks[0], Utils.GetRankData(-3));
        Assert.Same(ranks[4], Utils.GetRankData(4));
        Assert.Same(ranks[ranks.Count - 1], Utils.GetRankData(ranks.Count + 5));
    }

    [Theory]
    [InlineData(3, 4)]
    [InlineData(5, 1)]
    [InlineData(0, 0)]
    public void TaskRestartsByConditionType(int conditionType, int restart)
    {
        var task = new Task { conditionType = conditionType, curCount = 9, isFinish = true, isGetReward = true };
        task.initInfo();
        // Condition type 3 restarts at 4, type 5 at 1 and type 0 at 0, and both flags are cleared.
        Assert.Equal((restart, false, false), (task.curCount, task.isFinish, task.isGetReward));
    }

    [Fact]
    public void AchievementTaskCountsPastItsTarget()
    {
        var task = new AchievementTask { conditionCount = 10 };
        task.updateInfo(6);
        Assert.False(task.isFinish);
        task.updateInfo(6);
        // The count is not capped at the target: 6 + 6 = 12 against 10, and the task becomes
        // finished.
        Assert.Equal((12, true), (task.curCount, task.isFinish));
    }

    [Fact]
    public void DailyTaskRestartsOnANewDayAndCountsWithinOne()
    {
        var task = new DailyTask { conditionCount = 3, curCount = 9, isFinish = true, isGetReward = true, lastFinishTime = Utils.GetCurTimeStamp() - 2 * Day };
        task.updateInfo(1);
        // A stamp from two days back makes the first update reset the task, then add 1. It also
        // moves lastFinishTime to today.
        Assert.Equal((1, false, false), (task.curCount, task.isFinish, task.isGetReward));
        Assert.Equal(0, Utils.isSameDay(task.lastFinishTime));
        task.updateInfo(2);
        task.initInfo();
        // 1 + 2 reaches the target of 3, and initInfo on the same day keeps that progress, unlike
        // Task.initInfo.
        Assert.Equal((3, true), (task.curCount, task.isFinish));
    }
}
