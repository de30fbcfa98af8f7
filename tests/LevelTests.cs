using System.Linq;
using System.Reflection;
using DORLAVEL;
using GS2;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The launch from scene Game, a level's rules, the results, the lucky slot and the rewarded ads.</summary>
public class LevelTests : ServerTest
{
    /// <summary>
    /// Unit name of the level's wall as the level data spells it.
    /// </summary>
    const string WallName = "3255bde4-b2f4-4113-b5dd-01bf50dc1587";

    public LevelTests()
    {
        // Ads start ready and finishing, so ad-gated paths grant their rewards unless a test
        // changes these.
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
    }

    static Unit Find(string pName) => FieldManager.Instance.units.First(u => u.unitPName == pName);

    /// <summary>Scene Game until the level panel is up; then the menu's start button and the countdown.</summary>
    static GamingUI Gaming()
    {
        Launch(1.1f);
        At<Button>("MainUI(Clone)", "SelectLevelUI/StartBtn").Press();
        // 2.1 s covers the countdown; the start-button test sees the clock still off at 1 s and
        // running at 2.1 s.
        EngineLoop.Run(2.1f);
        return GamingUI.Instance;
    }

    /// <summary>A run that reaches the level's end in the given time, until its results screen is up; the level's gold rates are set first if given.</summary>
    static SuccessUI Results(float time, string goldRates = null)
    {
        GamingUI ui = Gaming();
        // The rates are set after the level is built and before the results are worked out.
        if (goldRates != null) LevelDataMgr.instance.GetCurentLevelCsvData().GoldRates = goldRates;
        Find(GS2Tests.PlayerPName).transform.position = LevelDataMgr.instance.GetCurrentLevelEndPos();
        EngineLoop.Frames(1);
        // Reaching the end stops the clock in that frame, so the time set here is the one the
        // results use 2.1 s later.
        ui.timeSpend = time;
        EngineLoop.Run(2.1f);
        return SuccessUI.Instance;
    }

    [Fact]
    public void LaunchFromSceneGameLoadsTablesLogsInAndBuildsTheCurrentLevel()
    {
        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 2;
        Launch(2.1f);

        Assert.NotNull(GS2GameLauncher.Instance);
        Assert.True(GS2System.IsInitial());
        Assert.NotEmpty(Tables.ModelManager.Instance.getModels<Tables.SlotItemModel>("SlotItem"));
        // A token in the globals is the sign that the login went through.
        Assert.False(string.IsNullOrEmpty((string)Global("token")));
        Assert.Equal(2, LevelDataMgr.instance.GetCurentLevelCsvData().ID);
        Assert.Equal("Level2", ((UnitConfigData)ConfigDataManager.Instance.GetUnitData(WallName)).modelName);
        Assert.Equal(3, FieldManager.Instance.units.Count(u => u.unitPName == "bcdcce96-c825-49b2-b6fa-330bdb5e0e7a"));
        Assert.NotNull(Find(GS2Tests.PlayerPName).GetAffect<PlayerCtrlAffect>());
        Assert.True(SelectLevelUI.Instance.isActiveAndEnabled);
        // Unity's == treats a destroyed object as null, which Assert.Null would not see.
        Assert.True(LoadingUI.Instance == null);
    }

    [Fact]
    public void TheStartButtonOpensTheBattleWindowWhoseCountdownStartsTheClockAndTheStickLaunchesThePlayer()
    {
        Launch(1.1f);
        Unit player = Find(GS2Tests.PlayerPName);
        IMover mover = (IMover)player.GetAffet(typeof(IMover));
        At<Button>("MainUI(Clone)", "SelectLevelUI/StartBtn").Press();

        GamingUI ui = GamingUI.Instance;
        // The battle window hangs under the page root and the menu is hidden.
        Assert.Same(UI2D.Instance.pageRoot, ui.transform.parent);
        Assert.False(MainUI.Instance.GetActiveState());
        EngineLoop.Run(1);
        Assert.False(ui.timeSwitch);
        EngineLoop.Run(1.1f);
        Assert.True(ui.timeSwitch);

        VariableJoystick stick = UI2D.Instance.game3DRoot.GetChild(0).GetComponent<VariableJoystick>();
        // The stick is at full scale during a run; reaching the end shrinks it to zero.
        Assert.Equal(Vector3.one, stick.transform.localScale);
        stick.OnPointerDown(InputTests.At(-30, 30));
        EngineLoop.Frames(2);
        // A pull along x alone: the stick, not the axis, holds the vertical adapter that the launch reads.
        stick.OnDrag(InputTests.At(40, 0));
        EngineLoop.Frames(2);
        // Nothing moves while the stick is held; the launch comes on release.
        Assert.Equal(Vector3.zero, mover.speedMover);
        stick.OnPointerUp(InputTests.At(0, 0));
        EngineLoop.Frames(2);
        // The result matches the drag point (40, 0) as is, not its offset from the press at (-30,
        // 30).
        Assert.Equal(new Vector3(40, 0, 0), mover.speedMover);
    }

    [Fact]
    public void AWallHitCostsAHeartAndAddsThreeSeconds()
    {
        GamingUI ui = Gaming();
        Unit player = Find(GS2Tests.PlayerPName);
        AttrVHAffect hp = player.GetAffect<AttrVHAffect>();
        // With the clock stopped, the penalty is the only change to timeSpend.
        ui.timeSwitch = false;
        float time = ui.timeSpend;
        // The level's wall stands at x 7.5 to 8.5.
        player.transform.position = new Vector3(7.2f, 0, 15);
        // 0.2 s at the wall lets the hit register. The 0.4 s away lets the contact end before the
        // checks.
        EngineLoop.Run(0.2f);
        player.transform.position = new Vector3(0, 0, 20);
        EngineLoop.Run(0.4f);

        // One hit takes one heart, from 3 to 2.
        Assert.Equal(2, hp.cur);
        Assert.Equal(time + 3, ui.timeSpend);
    }

    /// <summary>Three hits of the level's wall, the last of the player's hearts; gives the revive prompt.</summary>
    static AdActivateUI Die()
    {
        Unit player = Find(GS2Tests.PlayerPName);
        // Each pass leaves the wall before touching it again, so every touch counts as a new hit.
        for (int hit = 0; hit < 3; hit++)
        {
            player.transform.position = new Vector3(0, 0, 20);
            EngineLoop.Run(0.4f);
            player.transform.position = new Vector3(7.2f, 0, 15);
            EngineLoop.Run(0.2f);
        }
        return GameObject.Find("AdActivateUI(Clone)").GetComponent<AdActivateUI>();
    }

    [Fact]
    public void TheLastHeartStopsTheRunAndAFinishedReviveAdGivesOnePlayerWhereItDiedWithFullHearts()
    {
        GamingUI ui = Gaming();
        int deaths = GameGlobal.DeadNum;
        AdActivateUI revive = Die();
        Assert.False(ui.timeSwitch);
        Assert.DoesNotContain(FieldManager.Instance.units, u => u.unitPName == GS2Tests.PlayerPName);
        Assert.Equal(deaths + 1, GameGlobal.DeadNum);
        // DeadLevel records the level the player died on.
        Assert.Equal(1, GameGlobal.DeadLevel);

        revive.ADBtn.Press();
        EngineLoop.Frames(3);
        Unit player = Assert.Single(FieldManager.Instance.units, u => u.unitPName == GS2Tests.PlayerPName);
        Assert.Equal(GamePlayerInfo.Instance.PlayerDeadPos, player.transform.position);
        // The death position differs from level 1's start at the origin, so this proves the revive
        // did not restart the level.
        Assert.NotEqual(Vector3.zero, player.transform.position);
        AttrVHAffect hp = player.GetAffect<AttrVHAffect>();
        Assert.Equal(hp.max, hp.cur);
        Assert.True(ui.timeSwitch);
        // The prompt closes itself on a finished ad.
        Assert.True(revive == null);
    }

    [Fact]
    public void TheRevivePromptsReturnLeadsBackToTheMenuAndForgetsWhereThePlayerDied()
    {
        Gaming();
        Die().ReturnBtn.Press();
        EngineLoop.Frames(1);
        Assert.True(MainUI.Instance.GetActiveState());
        // Returning clears the saved death position back to zero.
        Assert.Equal(Vector3.zero, GamePlayerInfo.Instance.PlayerDeadPos);
    }

    [Fact]
    public void EachVirusHitCountsTowardTheLevelsGoalChainsPerfectGoldAndTheLastPassesTheLevel()
    {
        GamingUI ui = Gaming();
        Unit player = Find(GS2Tests.PlayerPName);
        // Three virus hits at rising z, two frames each. Two of the three count as perfect.
        foreach (float z in new[] { 4f, 8, 14 })
        {
            player.transform.position = new Vector3(0, 0, z);
            EngineLoop.Frames(2);
        }

        Assert.Equal(3, GameGlobal.BoomNum);
        Assert.Equal(2, GameGlobal.PlayerPerfectNum);
        Assert.Equal(150, GameGlobal.LevelGoldReward);
        Assert.Equal("消灭病毒数:  3/3", ui.EliminateNumText.text);
        Assert.True(ui.isPass);
    }

    [Fact]
    public void ReachingTheEndPointCompletesTheLevelAndOpensTheNext()
    {
        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 1;
        GameGlobal.isOpenNewLevel = false;
        GamingUI ui = Gaming();
        // Half a unit off the end point along x still counts as reaching it.
        Find(GS2Tests.PlayerPName).transform.position = LevelDataMgr.instance.GetCurrentLevelEndPos() + new Vector3(0.5f, 0, 0);
        EngineLoop.Frames(1);

        Assert.False(ui.timeSwitch);
        Assert.Equal(Vector3.zero, UI2D.Instance.game3DRoot.GetChild(0).localScale);
        // The max level is raised only when the results come up after the delay, not in the frame
        // the end is reached.
        Assert.Equal(1, GamePlayerInfo.Instance.PlayerMaxCanPlayLevel);
        EngineLoop.Run(2.1f);
        Assert.Equal(2, GamePlayerInfo.Instance.PlayerMaxCanPlayLevel);
        Assert.True(GameGlobal.isOpenNewLevel);
        Assert.NotNull(GameObject.Find("UISuccess(Clone)"));
    }

    [Fact]
    public void ResultsGradeTheTimeCreditTheGoldShownKeepTheBestTimeSendTheRankAndLeadBackToAFreshMenu()
    {
        // Set far enough back that an interstitial plays with these results; the lucky-slot test
        // sets 0 and sees none.
        GameGlobal.LastPlayADTime = -301;
        // A reward that the count-up (steps of 161 / 50 = 3) does not land on.
        SuccessUI results = Results(30, "500,161,300,200,100");
        EngineLoop.Run(6);

        Assert.True(results.SSObj.activeSelf);
        // The count-up must finish on the exact reward even when its steps overshoot.
        Assert.Equal("161", results.RewardNumText.text);
        Assert.Contains(Logs, l => l.text.Contains("\"cmd\":10060") && l.text.Contains("\"levelId\":1") && l.text.Contains("\"star\":4"));
        Assert.Contains(Logs, l => l.text == "Ad InterstitialVideo: Finished");
        // The run's time is kept as the level's best time.
        Assert.Equal(30, GamePlayerInfo.Instance.GetLastTimeToLevel(1));
        Assert.Equal(1, GamePlayerInfo.Instance.SuccessNum);
        // One finish of every three fills a third of the slider. The lucky button shows only on
        // the third.
        Assert.Equal(1f / 3, results.transform.Find("SlotSlider/Image").GetComponent<Image>().fillAmount, 3);
        Assert.False(results.LuckyButton.gameObject.activeSelf);
        GameObject oldWindow = GamingUI.Instance.gameObject;
        results.GetBtn.Press();
        // Gold is kept as a string and is paid on the claim press.
        Assert.Equal("161", GamePlayerInfo.Instance.Gold);

        // The way back: a fresh menu with its level panel, and a fresh battle window for the next run.
        EngineLoop.Frames(1);
        Assert.True(oldWindow == null);
        Assert.True(MainUI.Instance.GetActiveState());
        Assert.True(SelectLevelUI.Instance.isActiveAndEnabled);
        At<Button>("MainUI(Clone)", "SelectLevelUI/StartBtn").Press();
        Assert.NotNull(GamingUI.Instance);
        // Where(t => t) drops transforms that Unity already counts as destroyed, so exactly one
        // live battle window remains.
        Assert.Equal(new[] { GamingUI.Instance.transform }, UI2D.Instance.pageRoot.Cast<Transform>().Where(t => t));
    }

    [Fact]
    public void AGoldRewardBeyondTheIntRangeCountsUpAndUnlocksTheClaim()
    {
        // 3,000,000,000 is above int.MaxValue (2,147,483,647). It must still count up and be shown
        // as 30.00 of the 亿 unit.
        SuccessUI results = Results(30, "500,3000000000,300,200,100");
        EngineLoop.Run(6);
        Assert.Equal("30.00 亿", results.RewardNumText.text);
        Assert.True(results.GetBtn.interactable);
    }

    /// <summary>A pull of the shipped stick straight up and its release.</summary>
    static void Pull()
    {
        VariableJoystick stick = UI2D.Instance.game3DRoot.GetChild(0).GetComponent<VariableJoystick>();
        stick.OnPointerDown(InputTests.At(0, 0));
        stick.OnDrag(InputTests.At(0, 40));
        EngineLoop.Frames(2);
        stick.OnPointerUp(InputTests.At(0, 0));
        EngineLoop.Frames(2);
    }

    [Fact]
    public void ALevelButtonAfterTheResultsRebuildsThatLevelsMapWhoseRunIsRecordedAsThatLevel()
    {
        SuccessUI results = Results(30);
        EngineLoop.Run(6);
        results.GetBtn.Press();
        EngineLoop.Frames(1);
        At<Button>("MainUI(Clone)", "SelectLevelUI/Level2").Press();
        At<Button>("MainUI(Clone)", "SelectLevelUI/StartBtn").Press();
        EngineLoop.Run(2.1f);

        Unit player = Find(GS2Tests.PlayerPName);
        foreach (string pName in new[] { WallName, GS2Tests.PlayerPName, "dbe96ef9-27bd-4e50-9472-6e783dd31d04" })
            Assert.Single(FieldManager.Instance.units, u => u.unitPName == pName);
        LevelDataMgr.instance.GetCurrentLevelSpringPosAndRotateList(out var springs, out _);
        Assert.Equal(springs.Count, FieldManager.Instance.units.Count(u => u.unitPName == "bcdcce96-c825-49b2-b6fa-330bdb5e0e7a"));
        // Only level 2's level actor exists after the rebuild.
        Assert.Equal(new[] { "Level2(Clone)" }, Object.FindObjectsOfType<CommonActor>().Select(a => a.name).Where(n => n.StartsWith("Level")));
        Assert.Equal(LevelDataMgr.instance.GetCurrentLevelStartPos(), player.transform.position);
        Pull();
        Assert.NotEqual(Vector3.zero, ((IMover)player.GetAffet(typeof(IMover))).speedMover);
        player.transform.position = LevelDataMgr.instance.GetCurrentLevelEndPos();
        EngineLoop.Run(2.1f);
        Assert.Equal(Vector3.zero, UI2D.Instance.game3DRoot.GetChild(0).localScale);
        Assert.NotNull(SuccessUI.Instance);
        // The run is recorded as level 2, not the level played before.
        Assert.Contains(Logs, l => l.text.Contains("\"cmd\":10060") && l.text.Contains("\"levelId\":2"));
    }

    [Fact]
    public void ARelaunchPlaysAndRecordsTheSavedMaxLevel()
    {
        // The launch plays the saved max level, so both the rank and the best time go to level 4.
        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 4;
        Results(30);
        EngineLoop.Run(1);
        Assert.Contains(Logs, l => l.text.Contains("\"cmd\":10060") && l.text.Contains("\"levelId\":4"));
        Assert.Equal(30, GamePlayerInfo.Instance.GetLastTimeToLevel(4));
    }

    [Fact]
    public void ARestartPutsTheBallAtRestAtTheStartWithNoKillsAndNoPass()
    {
        GamingUI ui = Gaming();
        Unit player = Find(GS2Tests.PlayerPName);
        // The ball is set moving and three viruses are hit before the restart, so each reset below
        // is observable.
        Pull();
        foreach (float z in new[] { 4f, 8, 14 })
        {
            player.transform.position = new Vector3(0, 0, z);
            EngineLoop.Frames(2);
        }
        ui.PauseBtn.Press();
        ui.RestartBtn.Press();
        EngineLoop.Run(2.1f);

        Assert.Equal(LevelDataMgr.instance.GetCurrentLevelStartPos(), player.transform.position);
        Assert.Equal(0, GameGlobal.BoomNum);
        Assert.False(ui.isPass);
    }

    [Fact]
    public void TheLuckySlotAfterEveryThirdFinishMultipliesTheRewardByTheLastReel()
    {
        GameGlobal.LastPlayADTime = 0;
        // Two earlier finishes make this one the third. It resets the count to 0, shows the lucky
        // button and plays no interstitial.
        GamePlayerInfo.Instance.SuccessNum = 2;
        SuccessUI results = Results(30, "500,168,300,200,100");
        EngineLoop.Run(6);
        Assert.DoesNotContain(Logs, l => l.text.StartsWith("Ad InterstitialVideo"));
        Assert.Equal(0, GamePlayerInfo.Instance.SuccessNum);
        Assert.True(results.LuckyButton.gameObject.activeSelf);

        results.LuckyButton.Press();
        TriggerWin win = GameObject.Find("TriggerWin(Clone)").GetComponent<TriggerWin>();
        // The last reel is set to stop on the fourth item (5 times).
        win.resultsIDs = new[] { 0, 0, 3 };
        // Seven seconds of spinning before the stop is pressed.
        EngineLoop.Run(7);
        Button stop = win.transform.Find("StopBtn").GetComponent<Button>();
        // A skipped ad on the last stop gives the stop and close buttons back.
        Advertisement.Result = ShowResult.Skipped;
        stop.Press();
        EngineLoop.Frames(1);
        Assert.True(stop.interactable && win.transform.Find("SlotBg/Button").GetComponent<Button>().enabled);
        Advertisement.Result = ShowResult.Finished;
        stop.Press();
        EngineLoop.Run(14);
        Assert.True(win.transform.Find("SlotBg/Result/5").gameObject.activeSelf);
        // 168 times the last reel's 5 gives 840.
        Assert.Equal("840", results.RewardNumText.text);
        results.GetBtn.Press();
        Assert.Equal("840", GamePlayerInfo.Instance.Gold);
    }

    [Fact]
    public void ARewardedAdGrantsItsRewardOnlyWhenFinishedOrWhenAdsAreOff()
    {
        GamingUI ui = Gaming();
        AttrVHAffect hp = Find(GS2Tests.PlayerPName).GetAffect<AttrVHAffect>();
        void Watch(ShowResult result, bool ready, bool ads, bool refills)
        {
            // Each case starts at one heart, low enough for the refill button to work.
            hp.cur = 1;
            Advertisement.Result = result;
            Advertisement.Ready = ready;
            GS2GameLauncher.Instance.isAds = ads;
            // The refill is offered once the hearts are down to half and one.
            EngineLoop.Frames(1);
            ui.FullHpAdBtn.Press();
            EngineLoop.Frames(1);
            Assert.Equal(refills ? hp.max : 1, hp.cur);
        }
        // A skipped ad or an ad that is not ready grants nothing. A finished ready ad refills, and
        // with ads off the refill comes even on a failed, unready ad.
        Watch(ShowResult.Skipped, true, true, false);
        Watch(ShowResult.Finished, false, true, false);
        Watch(ShowResult.Finished, true, true, true);
        Watch(ShowResult.Failed, false, false, true);
    }

    [Fact]
    public void GradesFollowTheLevelTimeRatesAndAPassRaisesOneStep()
    {
        SuccessUI results = Results(30);
        // Private fields read and written by reflection under their names as they stand.
        FieldInfo time = typeof(SuccessUI).GetField("timeSpend", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo grade = typeof(SuccessUI).GetField("pingji", BindingFlags.NonPublic | BindingFlags.Instance);
        string Rate(float t, bool pass)
        {
            time.SetValue(results, t);
            GamingUI.Instance.isPass = pass;
            // Non-pass grades: under 35 s gives 4, 35 to under 45 gives 3, 45 to under 55 gives 2,
            // and 55 or more gives 1. A pass raises one step, so 10 s with a pass gives 5:500.
            results.RateCal("25,35,45,55,65", "500,400,300,200,100");
            return grade.GetValue(results) + ":" + results.resultGold;
        }
        Assert.Equal("4:400", Rate(10, false));
        Assert.Equal("4:400", Rate(34.9f, false));
        Assert.Equal("3:300", Rate(35, false));
        Assert.Equal("2:200", Rate(54.9f, false));
        Assert.Equal("1:100", Rate(55, false));
        Assert.Equal("2:200", Rate(55, true));
        // Only a grade of 5 puts the level into the crown list.
        Assert.Empty(GamePlayerInfo.Instance.GetCrownLevelList());
        Assert.Equal("5:500", Rate(10, true));
        Assert.Equal(new[] { 1 }, GamePlayerInfo.Instance.GetCrownLevelList());
    }

    [Fact]
    public void FractionalTimeRatesGradeAlikeUnderACommaLocale()
    {
        SuccessUI results = Results(36);
        // The German locale writes decimals with a comma, yet "35.5" must still read as 35.5, so
        // 36 s grades 3 and earns 300.
        InGerman(() => results.RateCal("25,35.5,45,55,65", "500,400,300,200,100"));
        Assert.Equal("300", results.resultGold);
    }
}
