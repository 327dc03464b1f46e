/*
 * Plays the start of the game and the main screen's economy through HostRun. It covers the
 * new-save screen, fish income, quick buying, the ad offer when coins run short, tips, the sound
 * switch, renaming, saving on quit and the Config.json switches. Tests prepare a run with
 * game.Save or WithAssets before Play. They then read values from the output with Texts, Active
 * and Text, or from the files under game.SaveDir. Some tests call Play twice on one HostRun to
 * check what carries over to the next start.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

/// <summary>
/// Issue 2: the start and the economy of the main screen, one test a job, played in the host.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Assertions match these paths, or a trailing part of them, against the shown output.
    /// </summary>
    const string Coins = "AnimInfosRoot/JinBiInfo/Text";
    const string Price = "Buttons/BuyFishBtn/priceText";
    const string Tip = "TipsPanel/Text";
    const string NameField = "ChangeNamePanel/root/NameInputField";

    /// <summary>
    /// Parses with the invariant culture, so it needs plain numbers like "399.3", not suffixed
    /// texts like "25.22K". That is why the income tests save jinBiNum 0 first.
    /// </summary>
    static double[] Nums(string output, string path) => Texts(output, path).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();

    [Fact]
    public void NewSaveStartsOnTheMainPanel()
    {
        var game = new HostRun();
        string output = game.Play("wait 3", "show Loading", "show " + Coins, "show " + Coins + "/profitText", "show DiamondInfo/Text",
            "show BuyFishBtn/levelText", "show " + Price, "show SegmentBtn/Text", "show SegmentBtn/Star/Text",
            "show FishGrids/1/fishItem/lvImg/Text", "show FishGrids/2/fishItem",
            "show RectGuidance_Panel", "show RectGuidance_Panel/hand",
            "show ADManager/Reporter", "show Buttons/TiXianBtn", "show Buttons/FenHongBtn",
            "click Buttons/BuyFishBtn");
        // The permission and the 1.6 s loading animation have passed: scene 1 replaced scene 0's Loading.
        Assert.Contains("refused: Loading (not found)", output);
        // A new save shows 25.22K coins, 100 diamonds and a 300-coin price for level 1.
        Assert.Equal("25.22K", HostRun.Text(output, Coins));
        Assert.Equal("100", HostRun.Text(output, "DiamondInfo/Text"));
        // One level-1 fish pays 4 coins every 3 s, and 4 / 3 shows as 1.33 per second.
        Assert.Equal("1.33/S", HostRun.Text(output, "profitText"));
        Assert.Equal("LV1", HostRun.Text(output, "BuyFishBtn/levelText"));
        Assert.Equal("300", HostRun.Text(output, Price));
        Assert.Equal("青铜渔童", HostRun.Text(output, "SegmentBtn/Text"));
        Assert.Equal("0", HostRun.Text(output, "SegmentBtn/Star/Text"));
        Assert.Equal("1", HostRun.Text(output, "FishGrids/1/fishItem/lvImg/Text"));
        // NotEqual rather than "false" also accepts a pit item that was never shown.
        Assert.NotEqual("true", Active(output, "FishGrids/2/fishItem"));
        // The guide's mask and hand are up, and a tap on the buy button completes step 1.
        Assert.Equal("true", Active(output, "RectGuidance_Panel(Clone)"));
        Assert.Equal("true", Active(output, "RectGuidance_Panel(Clone)/hand"));
        // guideID 1 records that the buy click finished the guide's first step.
        Assert.Equal(1, (int)game.Player["guideID"]);
        // The shipped Config.json has isDebugMode and isMoneyMode false.
        Assert.Equal("false", Active(output, "ADManager/Reporter"));
        Assert.Equal("false", Active(output, "Buttons/TiXianBtn"));
        Assert.Equal("false", Active(output, "Buttons/FenHongBtn"));
    }

    [Fact]
    public void FishInPitsPayTheirProfitEveryThreeSeconds()
    {
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0}");
        double[] coins = Nums(game.Play("wait 3", "show " + Coins, "wait 9", "show " + Coins), Coins);
        // Nine seconds are three payouts of the level-1 fish's profit (4).
        Assert.Equal(12, coins[1] - coins[0]);

        // A scene without ADManager and SoundManager: Instance makes bare ones, with no Reporter or clips.
        var bare = new HostRun().WithAssets(a => File.WriteAllLines(Path.Combine(a, "Scenes", "0.txt"),
            File.ReadAllLines(Path.Combine(a, "Scenes", "0.txt")).Where(l => !l.StartsWith("ADManager") && !l.StartsWith("SoundManager"))));
        bare.Save("{\"jinBiNum\":0.0}");
        string output = bare.Play("wait 3", "show " + Coins, "wait 9", "show " + Coins);
        // The payouts must still arrive without any exception reaching the output.
        Assert.DoesNotContain("[exception]", output);
        coins = Nums(output, Coins);
        Assert.Equal(12, coins[1] - coins[0]);
    }

    [Fact]
    public void QuickBuyFillsPitsAtRisingPricesUntilFull()
    {
        var game = new HostRun();
        string output = game.Play("wait 3", "click BuyFishBtn", "show " + Price, "click BuyFishBtn", "show " + Price,
            "click BuyFishBtn", "show " + Price, "click BuyFishBtn", "show " + Tip);
        double[] prices = Nums(output, Price);
        // Each buy raises the price by 10%: 300 → 330 → 363 → 399.3. Rounding to two places
        // absorbs floating-point error.
        Assert.Equal(new[] { 330, 363, 399.3 }, prices.Select(p => System.Math.Round(p, 2)));
        Assert.Equal("鱼槽已满！", HostRun.Text(output, Tip));
        // The new save's fish plus three buys fill four pits. The fourth click gets the full tip,
        // and the fifth slot stays 0.
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, Enumerable.Range(0, 5).Select(i => (int)game.Player["curFishsInPit"][i]));
        Assert.Equal(3, (int)game.Player["buyFishCountList"][0]);
    }

    [Fact]
    public void TooFewCoinsOfferFiveMinutesOfIncomeForAnAd()
    {
        var game = new HostRun();
        game.Save("{\"jinBiNum\":0.0}");
        // With 0 coins, the buy opens GetCoinsPanel instead of buying.
        string output = game.Play("wait 3", "click BuyFishBtn", "show GetCoinsPanel/root/coinsText",
            "click GetCoinsPanel/root/watchADBtn", "wait 1", "click CommonRewardPanel/root/getBtn");
        // One level-1 fish: 4 coins every 3 s, 400 in five minutes; the ad pays them.
        Assert.Equal("400.00", HostRun.Text(output, "root/coinsText"));
        Assert.InRange((double)game.Player["jinBiNum"], 403.9, 408.1); // and one or two payouts of 4
    }

    [Fact]
    public void TipsHideAfterAMomentAndDropTipsWhileShowing()
    {
        var game = new HostRun();
        // The delete button's tip is still showing when the four buys come, so their tips are
        // dropped.
        string output = game.Play("wait 3", "click DeleteFishBtn", "click BuyFishBtn", "click BuyFishBtn", "click BuyFishBtn",
            "click BuyFishBtn", "show " + Tip, "wait 2", "show Canvas/TipsPanel", "click BuyFishBtn", "show " + Tip);
        // The fourth buy's tip came while the first showed and was dropped; once hidden, the next shows.
        Assert.Equal(new[] { "把鱼拖到此处即可回收！", "鱼槽已满！" }, Texts(output, Tip));
        // Two seconds later the tips panel is hidden, which lets the last buy's tip show.
        Assert.Equal("false", Active(output, "Canvas/TipsPanel"));
    }

    [Fact]
    public void SoundSwitchFlipsAndStaysFlipped()
    {
        var game = new HostRun();
        string output = game.Play("wait 3", "click Menu/MenuBtn", "click Menu/SoundBtn",
            "show SoundBtn/iconOpen", "show SoundBtn/iconClose");
        Assert.Equal("false", Active(output, "SoundBtn/iconOpen"));
        Assert.Equal("true", Active(output, "SoundBtn/iconClose"));
        // The switch is stored as "sound":1 in PlayerPrefs.json, and the second Play reads it back
        // on start.
        Assert.Contains("\"sound\":1", File.ReadAllText(Path.Combine(game.SaveDir, "PlayerPrefs.json")));
        output = game.Play("wait 3", "show SoundBtn/iconOpen", "show SoundBtn/iconClose");
        Assert.Equal("false", Active(output, "SoundBtn/iconOpen"));
        Assert.Equal("true", Active(output, "SoundBtn/iconClose"));
    }

    [Fact]
    public void ATypedNameReplacesTheOldOneAndAnEmptyFieldKeepsIt()
    {
        var game = new HostRun();
        // The second round types nothing before confirming, so the name must stay the typed one.
        game.Play("wait 3", "click Menu/MenuBtn", "click Menu/GaiMingBtn", "type " + NameField + " Nemo", "click ChangeNamePanel/root/okBtn",
            "click Menu/MenuBtn", "click Menu/GaiMingBtn", "type " + NameField, "click ChangeNamePanel/root/okBtn");
        Assert.Equal("Nemo", (string)game.Player["name"]);
    }

    [Fact]
    public void QuitSavesAndTheNextStartResumes()
    {
        var game = new HostRun();
        // Fish pay without saving, so the coins shown last reach the save only by the quit.
        string first = game.Play("wait 3", "click BuyFishBtn", "wait 6", "show " + Coins);
        // Each of the three save files must exist after the session ends.
        foreach (string f in new[] { "PlayerInfo.json", "DailyTaskInfo.json", "AchievementTaskInfo.json" })
            Assert.True(File.Exists(Path.Combine(game.SaveDir, "data", f)), f);
        string name = (string)game.Player["name"];
        // The coins are read 0.1 s in, before the first 3-second payout can change them.
        string next = game.Play("wait 0.1", "show " + Coins, "show FishGrids/2/fishItem", "show FishGrids/3/fishItem",
            "click Menu/MenuBtn", "click Menu/GaiMingBtn", "show " + NameField + "/Placeholder");
        Assert.Equal(HostRun.Text(first, Coins), HostRun.Text(next, Coins));
        // The bought fish in pit 2 is restored, while pit 3 stays empty.
        Assert.Equal("true", Active(next, "FishGrids/2/fishItem"));
        Assert.NotEqual("true", Active(next, "FishGrids/3/fishItem"));
        // The rename field's placeholder shows the current saved name.
        Assert.Equal(name, HostRun.Text(next, "NameInputField/Placeholder"));
    }

    [Fact]
    public void ConfigShowsTheReporterAndTheMoneyButtons()
    {
        // Both flags are set to true, the opposite of the shipped config that
        // NewSaveStartsOnTheMainPanel checks.
        var game = new HostRun().WithAssets(a => File.WriteAllText(Path.Combine(a, "StreamingAssets", "ExternalData", "Config.json"),
            "{\"isDebugMode\": true, \"isMoneyMode\": true}"));
        string output = game.Play("wait 3", "show ADManager/Reporter", "show Buttons/TiXianBtn", "show Buttons/FenHongBtn");
        Assert.Equal("true", Active(output, "ADManager/Reporter"));
        Assert.Equal("true", Active(output, "Buttons/TiXianBtn"));
        Assert.Equal("true", Active(output, "Buttons/FenHongBtn"));
    }
}
