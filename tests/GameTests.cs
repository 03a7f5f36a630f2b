/*
 * Tests every game feature by driving the host through text commands: Program.Start opens a prefs
 * store, and each line given to Program.Run ("wait", "tap", "type", "show") advances the scenes or
 * presses a named control. Assertions read the static singletons directly, such as
 * GameController.instance and SpinWheel.Instance. They also search whatever the game wrote to
 * Console.Error, where sounds, ads, sharing and notifications appear as lines like "play Click".
 * Each test captures that stream into its own log and restores it afterwards. Most tests begin
 * with StartGame, which skips the first-run spin and opens the game panel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// The engine's state is static, as the scripts' singletons are: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each thing the game offers, run from the start through the host's scenes and typed commands.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty log; only the
    /// Play test clears it partway through.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    public GameTests() => Console.SetError(log);
    public void Dispose() => Console.SetError(stderr);

    /// <summary>
    /// Concatenates the text each command returns, so a test can assert that a whole sequence
    /// printed nothing, as the store test does with "".
    /// </summary>
    static string Run(params string[] lines) => string.Concat(lines.Select(Program.Run));
    /// <summary>
    /// Reads only the first line of "show", drops the "on screen: " prefix and matches whole names
    /// split on ", ", so "Settings" never matches "SettingsPanel".
    /// </summary>
    static bool OnScreen(string name) => Run("show").Split('\n')[0].Substring("on screen: ".Length).Split(", ").Contains(name);
    /// <summary>
    /// Cells are numbered 1 to 80 while the list is zero-based: Face(1) reads AllButtonList[0].
    /// </summary>
    static string Face(int number) => Program.Face(GameController.instance.AllButtonList[number - 1]);
    /// <summary>
    /// Returns matching cell numbers in ascending order, which lets tests compare them with sorted
    /// lists directly.
    /// </summary>
    static int[] Cells(string face) => Enumerable.Range(1, 80).Where(n => Face(n) == face).ToArray();
    static int Credit => int.Parse(GameController.instance.creditText.text);

    /// <summary>A returning player within the hour (no spin on screen), on the game panel.</summary>
    static GameController StartGame(string prefs = null, bool adsBought = false)
    {
        // Passing a file path lets a later Start in the same test read these prefs back; null is
        // used when nothing must outlive the test.
        Program.Start(prefs);
        // These prefs are set before the first wait, so they are in place by the time the scene
        // loads, between 0.45 and 0.55 seconds per the first test.
        PlayerPrefs.SetInt("isFirstTime", 0);
        PlayerPrefs.SetString("LastLogin", DateTime.UtcNow.ToString());
        if (adsBought) PlayerPrefs.SetInt("Ads", 1);
        // One second covers the scene load, and two seconds after Play covers the 1.5 seconds the
        // Play test shows the panel takes to appear.
        Run("wait 1", "tap Play", "wait 2");
        return GameController.instance;
    }

    [Fact]
    public void StartLoadsTheKenoSceneWithANewPlayersBalanceAndFirstSpin()
    {
        Program.Start(null);
        Run("wait 0.45");
        // The game scene has not loaded yet at 0.45 seconds; by 0.55 it has.
        Assert.True(GameController.instance == null);
        Run("wait 0.1");
        Assert.Equal(1000, Credit);
        Assert.True(OnScreen("Home") && OnScreen("SpinScreen"));
    }

    [Fact]
    public void ASecondStartKeepsBalanceBetSpeedAndSoundWithoutASpin()
    {
        string prefs = Path.GetTempFileName();
        StartGame(prefs).SetBalanceAmount(1234);
        // Two Bet taps give "2" and one Speed tap gives 0.75, the first values of the cycles
        // checked in the bet and speed tests.
        Run("tap Bet", "tap Bet", "tap Speed", "tap Settings", "tap SoundOn");
        Program.Start(prefs);
        Run("wait 1");
        Assert.Equal(1234, Credit);
        Assert.Equal("2", GameController.instance.betAmountText.text);
        Assert.Equal(0.75f, GameController.instance.speed);
        Assert.True(SettingManager.instance.soundOffButton.activeSelf);
        Assert.False(OnScreen("SpinScreen"));
        // The temp file is deleted only if every assertion above passed.
        File.Delete(prefs);
    }

    [Fact]
    public void SignInChecksTheFieldsAndOpensTheGamePanel()
    {
        Program.Start(null);
        Run("wait 1", "tap SignIn");
        // The popup texts, including their doubled and edge spaces, must match exactly.
        Assert.Equal("Please Enter Your Username  Password", PopUpManager.popupInstance.PopUpText.text);
        Run("tap PopupOK", "type Password secret", "tap SignIn");
        Assert.Equal("Please Enter Your Username ", PopUpManager.popupInstance.PopUpText.text);
        Run("tap PopupOK");
        Assert.False(OnScreen("PopupPanel"));
        // Among the rejected addresses are a missing "@", an empty name, a space, and one-letter
        // and five-letter endings; the three-letter ending below is accepted.
        foreach (string bad in new[] { "player", "player@", "@mail.com", "pl ayer@mail.com", "player@mail.c", "player@mail.comes" })
        {
            Run("type Email " + bad, "tap SignIn");
            Assert.Equal(" Please Enter Valid Email ", PopUpManager.popupInstance.PopUpText.text);
            Run("tap PopupOK");
        }
        Run("type Email first.last-1@mail.example.org", "tap SignIn");
        Assert.True(OnScreen("Game") && !OnScreen("Home") && !OnScreen("PopupPanel"));
        Assert.Equal("yes", PlayerPrefs.GetString("playerLogedin"));
    }

    [Fact]
    public void PlayShowsTheGamePanelAndAdsUnlessRemoved()
    {
        Program.Start(null);
        Run("wait 1", "tap Play", "wait 1.4");
        Assert.False(OnScreen("Game"));
        Run("wait 0.1");
        Assert.True(OnScreen("Game"));
        foreach (string ad in new[] { "Chartboost: cache", "AdMob: load", "Unity Ads: show", "Chartboost: show", "AdMob: show" })
            Assert.Contains(ad, log.ToString());

        // Clearing the log keeps the first start's ad lines from counting against the ad-free
        // second start.
        log.GetStringBuilder().Clear();
        StartGame(adsBought: true);
        // Twenty seconds is more than the sixteen the Go test needs for a full draw at the default
        // speed.
        Run("tap 1", "tap Go", "wait 20");
        foreach (string ad in new[] { "Chartboost", "Unity Ads", "AdMob: show" })
            Assert.DoesNotContain(ad, log.ToString());
    }

    [Fact]
    public void TheBoardHasEightyNumberedCellsAndTheIdleLoopShowsFacesOnIdleCells()
    {
        var game = StartGame();
        Assert.Equal(8, game.buttonParent.transform.childCount);
        Assert.Equal(Enumerable.Range(1, 80), game.AllButtonList.Select(c => c.GetComponent<Button_Controller>().value));
        // Each cell has six children.
        Assert.All(game.AllButtonList, c => Assert.Equal(6, c.transform.childCount));
        // Ten cells show the "face" state at the start.
        var faces = Cells("face");
        Assert.Equal(10, faces.Length);
        Run("tap 1", "tap 2", "tap 3");
        foreach (int pass in new[] { 1, 2 })
        {
            // Each five-second pass must move the faces to other cells while the three picked
            // cells stay "selected".
            Run("wait 5");
            Assert.NotEqual(faces, Cells("face"));
            faces = Cells("face");
            Assert.Equal(new[] { 1, 2, 3 }, Cells("selected"));
        }
    }

    [Fact]
    public void PicksStopAtTenAndUnpickFrees()
    {
        var game = StartGame();
        Run("tap 5");
        Assert.Equal("selected", Face(5));
        Assert.Contains("play Click", log.ToString());
        Run("tap 5");
        Assert.Equal("idle", Face(5));
        Assert.Empty(game.selectedNumbersList);
        Run("tap 1", "tap 2");
        // With two picks the table pays 10 for two hits; the Go test uses this number for its
        // expected win.
        Assert.Equal("Hits : Win\n2 : 10", WinTableManager.instance.winTableText.text);
        for (int n = 3; n <= 11; n++) Run("tap " + n);
        Assert.Equal(Enumerable.Range(1, 10), game.selectedNumbersList);
        // The eleventh pick is refused and raises the alert, leaving exactly 1 to 10 picked.
        Assert.NotEqual("selected", Face(11));
        Assert.True(OnScreen("Alert"));
        Run("tap AlertOK");
        Assert.False(OnScreen("Alert"));
        // With ten picks, the table lists prizes for 5 to 10 hits.
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, WinTableManager.instance.hitAmountList);
        Assert.True(UIManager.instance.goButton.interactable && UIManager.instance.eraseAllButton.interactable);
        Assert.False(UIManager.instance.randomButton.interactable);
    }

    [Fact]
    public void RandomPicksTenDistinctNumbersAndTheTenPickTable()
    {
        var game = StartGame();
        Run("tap 1", "tap 2", "tap EraseAll", "tap Random");
        Assert.Equal(10, game.selectedNumbersList.Distinct().Count(n => n >= 1 && n <= 80));
        Assert.Equal(game.selectedNumbersList.OrderBy(n => n), Cells("selected"));
        Assert.Equal(new[] { 5, 6, 7, 8, 9, 10 }, WinTableManager.instance.hitAmountList);
        Assert.True(UIManager.instance.goButton.interactable && !UIManager.instance.randomButton.interactable);
    }

    [Fact]
    public void EraseAllClearsTheBoardBeforeAndAfterARound()
    {
        var game = StartGame();
        // The second round taps Speed four times, which reaches the 0f delay in the speed cycle,
        // then plays a round before erasing.
        foreach (string[] round in new[] { new string[0], new[] { "tap Speed", "tap Speed", "tap Speed", "tap Speed", "tap Go", "wait 1" } })
        {
            Run("tap 1", "tap 2");
            Run(round);
            Run("tap EraseAll");
            Assert.Equal(80, Cells("idle").Length);
            Assert.Empty(game.selectedNumbersList);
            Assert.Equal("Win Amount : $ 0", game.winText.text);
            Assert.True(UIManager.instance.betSettingButton.interactable && UIManager.instance.randomButton.interactable);
            Assert.False(UIManager.instance.goButton.interactable || UIManager.instance.eraseAllButton.interactable);
        }
    }

    [Fact]
    public void BetStepsThroughItsValuesAndWraps()
    {
        var game = StartGame();
        // Select is lazy, so the taps run only when string.Join enumerates the sequence, and only
        // once. Seventeen taps show all sixteen bets and then wrap to 1.
        var bets = Enumerable.Range(0, 17).Select(_ => { Run("tap Bet"); return game.betAmountText.text; });
        Assert.Equal("1 2 3 4 5 6 7 8 9 10 25 50 100 250 500 1000 1", string.Join(" ", bets));
        Assert.Equal(1, PlayerPrefs.GetInt("BetAmount"));
    }

    [Fact]
    public void SpeedStepsThroughFiveDelaysWithOneImageShown()
    {
        var game = StartGame();
        var speeds = Enumerable.Range(0, 5).Select(_ =>
        {
            Run("tap Speed");
            Assert.Single(Scenes.taps["Speed"], s => s.button.activeSelf);
            return game.speed;
        });
        Assert.Equal(new[] { 0.75f, 0.5f, 0.25f, 0f, 1f }, speeds);
        Assert.Equal(1f, PlayerPrefs.GetFloat("speed"));
    }

    [Fact]
    public void GoDrawsFifteenNumbersAtTheChosenSpeedAndSettlesTheWin()
    {
        var game = StartGame();
        Run("tap 7", "tap 21", "tap Go");
        // With a bet of 1, Go takes 1 credit at once, and the first number is drawn immediately.
        Assert.Equal(999, Credit);
        Assert.Single(Cells("hit").Concat(Cells("miss")));
        Assert.False(UIManager.instance.betSettingButton.interactable || UIManager.instance.randomButton.interactable
            || UIManager.instance.eraseAllButton.interactable || UIManager.instance.goButton.interactable);
        Run("wait 1");
        Assert.Equal(2, Cells("hit").Length + Cells("miss").Length);
        Run("wait 15");
        var hits = Cells("hit");
        Assert.Equal(15, hits.Length + Cells("miss").Length);
        // Split leaves one more piece than there are "play Bad_Beep" lines, hence the -1. Every
        // draw counts either as a hit or as one beep, fifteen in all.
        Assert.Equal(15, log.ToString().Split("play Bad_Beep").Length - 1 + hits.Length);
        Assert.Empty(hits.Except(new[] { 7, 21 }));
        // Only two hits pay: 10 × bet 1, added to the 999 left after the stake.
        int win = hits.Length == 2 ? 10 : 0;
        Assert.Equal("Win Amount : $ " + win, game.winText.text);
        Assert.Equal(999 + win, PlayerPrefs.GetInt("CreditAmount"));
        Assert.True(UIManager.instance.betSettingButton.interactable && UIManager.instance.randomButton.interactable);

        // With no credit, Go opens the buy alert and takes nothing; after Cancel, Go then Buy
        // leads to the store.
        game.SetBalanceAmount(0);
        Run("tap Go");
        Assert.True(OnScreen("BuyAlert"));
        Assert.Equal(0, Credit);
        Run("tap Cancel", "tap Go", "tap Buy");
        Assert.True(OnScreen("Store") && !OnScreen("BuyAlert"));
    }

    [Fact]
    public void SettingsShowsMinutesLeftSwitchesSoundSharesAndCloses()
    {
        StartGame();
        PlayerPrefs.SetString("LastLogin", DateTime.UtcNow.AddMinutes(-25).ToString());
        Run("tap Settings");
        // A login 25 minutes ago leaves 60 − 25 = 35 minutes, shown as "00.35".
        Assert.Equal("00.35", SettingManager.instance.timeText.text);
        // With sound off, tapping a cell must log no "play Click".
        Run("tap SoundOn", "tap 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(SoundManager.instance.BGSoundManager.GetComponent<AudioSource>().mute);
        Assert.DoesNotContain("play Click", log.ToString());
        Run("tap SoundOff", "tap 2");
        Assert.False(SoundManager.instance.BGSoundManager.GetComponent<AudioSource>().mute);
        Assert.Contains("play Click", log.ToString());
        // The settings panel is still open at 0.4 seconds after Share and closed by 0.5, with its
        // countdown invoke stopped.
        Run("tap Share", "wait 0.4");
        Assert.Contains("Sharing: share", log.ToString());
        Assert.True(OnScreen("SettingsPanel"));
        Run("wait 0.1");
        Assert.False(OnScreen("SettingsPanel") || SettingManager.instance.IsInvoking("DisplayTimeRemaining"));

        PlayerPrefs.SetString("LastLogin", DateTime.UtcNow.AddHours(-2).ToString());
        Run("tap Settings");
        // After more than an hour the countdown shows "00.00".
        Assert.Equal("00.00", SettingManager.instance.timeText.text);
        Run("tap Close");
        Assert.False(OnScreen("SettingsPanel") || SettingManager.instance.IsInvoking("DisplayTimeRemaining"));
    }

    [Fact]
    public void TheWheelSpinsSettlesAndPaysItsPrize()
    {
        StartGame();
        Run("tap Settings", "tap Spin", "wait 0.9");
        // The spin costs 5 because StartGame set LastLogin to now, inside the hour; the wheel
        // starts between 0.9 and 1.1 seconds.
        Assert.Equal(995, Credit);
        Assert.False(SpinWheel.Instance.isBtnClicked);
        Run("wait 0.2");
        Assert.True(SpinWheel.Instance.isBtnClicked);
        Run("wait 13");
        Assert.True(OnScreen("WinPanel"));
        int prize = int.Parse(SpinWheel.Instance.CreditText.text);
        Assert.Contains(prize, new[] { 0, 5, 10, 15, 20, 25 });
        Assert.Equal(995 + prize, Credit);
        Run("tap SpinAgain");
        // SpinAgain charges another 5: 1000 − 5 + prize − 5.
        Assert.Equal(990 + prize, Credit);
        Assert.Contains("Notification: schedule", log.ToString());
        Run("wait 15", "tap SpinPlay");
        Assert.False(OnScreen("SpinScreen"));
    }

    [Fact]
    public void TheSpinIsFreeTheFirstTimeAndOnceAnHourElseCostsFive()
    {
        StartGame();
        foreach (var (lastSpin, cost) in new (TimeSpan? lastSpin, int cost)[] { (null, 0), (TimeSpan.FromHours(1.01), 0), (TimeSpan.FromMinutes(59), 5) })
        {
            // Prefs are reopened before each case, so the null case sets no LastLogin and counts
            // as a first spin.
            PlayerPrefs.Open(null);
            if (lastSpin != null) PlayerPrefs.SetString("LastLogin", (DateTime.UtcNow - lastSpin.Value).ToString());
            GameController.instance.SetBalanceAmount(100);
            SettingManager.instance.OnSpinButtonClicked();
            Assert.Equal(100 - cost, Credit);
            // Every spin, free or paid, resets LastLogin to now.
            Assert.True((DateTime.UtcNow - DateTime.Parse(PlayerPrefs.GetString("LastLogin"))).TotalMinutes < 1);
        }
    }

    [Fact]
    public void TheWheelsPrizeFollowsItsTwelveSegments()
    {
        Program.Start(null);
        Run("wait 2");
        var wheel = SpinWheel.Instance;
        // Index k is the prize for angles 30k to 30k + 30; for example 60.01 degrees falls in
        // segment 2 and pays 20.
        int[] prizes = { 15, 0, 20, 5, 10, 25, 0, 5, 15, 25, 10, 5 };
        for (int segment = 0; segment < 12; segment++)
            foreach (float offset in new[] { 0.01f, 29.99f })
            {
                wheel.BtnClicked();
                wheel.Speed = 0.001f;
                wheel.transform.rotation.eulerAngles = new Vector3(0, 0, segment * 30 + offset);
                Engine.Frame();
                Assert.Equal(prizes[segment], wheel.WinningAmount);
            }
        // Settling in the first segment rests on 0 degrees, not turning on backwards past it.
        wheel.CancelInvoke("DisplayPanel");
        wheel.BtnClicked();
        wheel.Speed = 0.001f;
        // 15.3 degrees lies in the first segment; after 4.9 seconds the wheel must rest within
        // half a degree of 0 on either side.
        wheel.transform.rotation.eulerAngles = new Vector3(0, 0, 15.3f);
        Run("wait 4.9");
        float z = wheel.transform.rotation.eulerAngles.z;
        Assert.True(z < 0.5f || z > 359.5f, "rests at " + z);
    }

    [Fact]
    public void TheStoreCreditsOnlyPaidPurchasesAndPaidOnesRemoveAds()
    {
        var game = StartGame();
        Assert.Contains("Total products = 6", log.ToString());
        Assert.DoesNotContain("Dev - There is some issue", log.ToString());
        game.SetBalanceAmount(0);
        // Unpaid taps, including Restore, print nothing and credit nothing.
        Assert.Equal("", Run("tap 1", "tap Go", "tap Buy", "tap Credits5000", "tap Restore"));
        Assert.Equal(0, Credit);
        Assert.False(PlayerPrefs.HasKey("Ads"));
        int[] credits = { 5000, 11000, 50000, 160000, 400000 };
        for (int i = 0; i < credits.Length; i++)
        {
            NPBinding.Billing.PayNextPurchaseInTest();
            Assert.Equal("", Run("tap Credits" + credits[i]));
            // Credits add up: 5000, then 16000, 66000, 226000, 626000.
            Assert.Equal(credits.Take(i + 1).Sum(), Credit);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
        // The Ads pref is already 1 after the paid credit packs, but the static flag stays false
        // until RemoveAds itself is paid for.
        Assert.False(GameController.adsRemoved);
        NPBinding.Billing.PayNextPurchaseInTest();
        Run("tap RemoveAds");
        Assert.True(GameController.adsRemoved);
    }

    [Fact]
    public void GenerateRandomListGivesDistinctNumbersWithBothEndsIncluded()
    {
        StartGame();
        // Drawing 80 from 1 to 80 must return every number exactly once, so both ends are included
        // and no value repeats.
        Assert.Equal(Enumerable.Range(1, 80), RandomNumberGenerator.instance.GenerateRandomList(1, 80, 80).OrderBy(n => n));
    }
}
