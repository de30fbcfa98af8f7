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
    const string WallName = "3255bde4-b2f4-4113-b5dd-01bf50dc1587";

    public LevelTests()
    {
        CopyShippedCsv();
        LevelDataMgr.inst = null;
        LevelResManager.inst = null;
        ItemPoolManager.Instance = null;
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        // The prefabs that are not shipped: the pool manager, the unit and the models of the map.
        GS2Tests.RegisterPoolAndUnit();
        foreach (string model in new[] { "Level1", "Level2", "Spring", "VariableJoystickAss" }) GS2Tests.RegisterModel(model);
        // The player's model: five parts, each shown by a mesh below it.
        GameObject player = GS2Tests.RegisterModel("Player");
        foreach (string path in new[] { "0/m", "1/m/m", "2/m", "3/m", "4/m" }) Node(player, path, true).AddComponent<MeshRenderer>();
        player.AddComponent<PlayerModelCtrl>();
        player.AddComponent<TrackRecord>();
    }

    /// <summary>
    /// A screen as its prefab holds it: an inactive object with the named children, whose unset
    /// public fields are children named after them, carrying the field's component.
    /// </summary>
    static T Screen<T>(params string[] paths) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        foreach (string path in paths) Node(go, path);
        T screen = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(screen) != null || !typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)) continue;
            GameObject child = Node(go, f.Name);
            if (f.FieldType == typeof(GameObject)) f.SetValue(screen, child);
            else f.SetValue(screen, child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType));
        }
        return screen;
    }

    /// <summary>Scene Game as the start builds it, with a camera, run until the map is loaded.</summary>
    static void Launch()
    {
        EngineLoop.LoadFirstScene("Game");
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<UnityStandardAssets.ImageEffects.DepthOfFieldDeprecated>();
        camera.AddComponent<FastMobileBloom>();
        EngineLoop.Run(0.5f);
    }

    static Unit Find(string pName) => FieldManager.Instance.units.First(u => u.unitPName == pName);

    /// <summary>The in-level screen, with its hearts (child 0 of their root is the template).</summary>
    static GamingUI Gaming()
    {
        GamingUI ui = Screen<GamingUI>();
        ui.Hhu.ItemRoot = ui.Hhu.transform;
        ui.Hhu.ItemObj = Node(ui.Hhu.gameObject, "heart");
        ui.Hhu.ItemObj.AddComponent<Animation>();
        Node(ui.Hhu.ItemObj, "img").AddComponent<Image>();
        Node(ui.ItemObj, "green");
        ui.HeartBeatObj.AddComponent<SoundAutoHelp>();
        ui.EliminateNumText.gameObject.AddComponent<Animation>();
        ui.gameObject.SetActive(true);
        EngineLoop.Run(2.1f);
        return ui;
    }

    /// <summary>The results screen over a finished run of the given time; its grades play a one-second clip.</summary>
    static SuccessUI Results(float time)
    {
        GamingUI ui = Gaming();
        ui.timeSwitch = false;
        ui.timeSpend = time;
        SuccessUI results = Screen<SuccessUI>("newbest", "SlotSlider/Image");
        GameObject reward = Node(results.gameObject, "RewardNum");
        reward.AddComponent<Animation>();
        reward.AddComponent<SoundHelp>();
        Node(results.gameObject, "SlotSlider").AddComponent<SuccessUISlotSlider>();
        Node(results.gameObject, "SlotSlider/Image").AddComponent<Image>();
        foreach (GameObject grade in new[] { results.AObj, results.BObj, results.SObj, results.SSObj, results.SSSObj })
        {
            grade.SetActive(false);
            grade.AddComponent<Animation>().clip = new AnimationClip { name = "show" };
        }
        Node(results.LevelCoinObj, "Text").AddComponent<Text>();
        Node(results.ExtraCoinObj, "Text").AddComponent<Text>();
        results.LuckyButton.gameObject.SetActive(false);
        results.gameObject.SetActive(true);
        return results;
    }

    [Fact]
    public void LaunchFromSceneGameLoadsTablesLogsInAndBuildsTheCurrentLevel()
    {
        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 2;
        Launch();

        Assert.NotNull(GS2GameLauncher.Instance);
        Assert.True(GS2System.IsInitial());
        Assert.NotEmpty(Tables.ModelManager.Instance.getModels<Tables.SlotItemModel>("SlotItem"));
        Assert.False(string.IsNullOrEmpty((string)Global("token")));
        Assert.Equal(2, LevelDataMgr.instance.GetCurentLevelCsvData().ID);
        Assert.Equal("Level2", ((UnitConfigData)ConfigDataManager.Instance.GetUnitData(WallName)).modelName);
        Assert.Equal(3, FieldManager.Instance.units.Count(u => u.unitPName == "bcdcce96-c825-49b2-b6fa-330bdb5e0e7a"));
        Assert.NotNull(Find(GS2Tests.PlayerPName).GetAffect<PlayerCtrlAffect>());
    }

    [Fact]
    public void AWallHitCostsAHeartAndAddsTimeAndARevivedPlayerIsInvincibleForASecond()
    {
        Launch();
        GamingUI ui = Gaming();
        Unit player = Find(GS2Tests.PlayerPName), wall = Find(WallName);
        AttrVHAffect hp = player.GetAffect<AttrVHAffect>();
        ui.timeSwitch = false;
        float time = ui.timeSpend;
        wall.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<SphereCollider>();
        player.transform.position = new Vector3(0, 0, 1.2f);
        EngineLoop.Run(0.2f);
        player.transform.position = new Vector3(0, 0, 20);
        // The hit's own short window passes before the revive.
        EngineLoop.Run(0.4f);

        Assert.Equal(2, hp.cur);
        Assert.Equal(time + 3, ui.timeSpend);

        AdActivateUI revive = Screen<AdActivateUI>();
        revive.gameObject.SetActive(true);
        EngineLoop.Frames(1);
        Assert.False(ui.timeSwitch);
        revive.ADBtn.Press();
        EngineLoop.Frames(2);
        AttackRotateWallAffect walls = wall.GetAffect<AttackRotateWallAffect>();
        Assert.True(walls.isInvincible);
        Assert.True(ui.timeSwitch);
        Assert.Equal(hp.max, hp.cur);
        player.transform.position = new Vector3(0, 0, 1.2f);
        EngineLoop.Run(0.5f);
        Assert.Equal(hp.max, hp.cur);
        EngineLoop.Run(0.6f);
        Assert.False(walls.isInvincible);
    }

    [Fact]
    public void ReachingTheEndPointCompletesTheLevelAndOpensTheNext()
    {
        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 1;
        GameGlobal.isOpenNewLevel = false;
        Launch();
        GamingUI ui = Gaming();
        GameObject bar = new GameObject("CubeBar(Clone)");
        bar.AddComponent<SoundHelp>();
        bar.AddComponent<Animation>();
        Find(GS2Tests.PlayerPName).transform.position = LevelDataMgr.instance.GetCurrentLevelEndPos() + new Vector3(0.5f, 0, 0);
        EngineLoop.Frames(1);

        Assert.False(ui.timeSwitch);
        Assert.Equal(Vector3.zero, GameObject.Find("VariableJoystickAss(Clone)").transform.localScale);
        Assert.Equal(1, GamePlayerInfo.Instance.PlayerMaxCanPlayLevel);
        EngineLoop.Run(2.1f);
        Assert.Equal(2, GamePlayerInfo.Instance.PlayerMaxCanPlayLevel);
        Assert.True(GameGlobal.isOpenNewLevel);
        Assert.NotNull(GameObject.Find("UISuccess(Clone)"));
    }

    [Fact]
    public void ResultsGradeTheTimeCreditTheGoldShownKeepTheBestTimeAndSendTheRank()
    {
        Launch();
        GameGlobal.isOpenNewLevel = false;
        GameGlobal.LastPlayADTime = Time.time - 301;
        // A reward that the count-up (steps of 161 / 50 = 3) does not land on.
        LevelDataMgr.instance.GetCurentLevelCsvData().GoldRates = "500,161,300,200,100";
        SuccessUI results = Results(30);
        EngineLoop.Run(6);

        Assert.True(results.SSObj.activeSelf);
        Assert.Equal("161", results.RewardNumText.text);
        Assert.Contains(Logs, l => l.text.Contains("\"cmd\":10060") && l.text.Contains("\"levelId\":1") && l.text.Contains("\"star\":4"));
        Assert.Contains(Logs, l => l.text == "Ad InterstitialVideo: Finished");
        Assert.Equal(30, GamePlayerInfo.Instance.GetLastTimeToLevel(1));
        Assert.Equal(1, GamePlayerInfo.Instance.SuccessNum);
        Assert.Equal(1f / 3, results.transform.Find("SlotSlider/Image").GetComponent<Image>().fillAmount, 3);
        Assert.False(results.LuckyButton.gameObject.activeSelf);
        results.GetBtn.Press();
        Assert.Equal("161", GamePlayerInfo.Instance.Gold);
    }

    [Fact]
    public void TheLuckySlotAfterEveryThirdFinishMultipliesTheRewardByTheLastReel()
    {
        GameObject reel = EngineLoop.CreatePrefab("SlotScrollView");
        Node(reel, "Content", true).AddComponent<VerticalLayoutGroup>();
        reel.AddComponent<SlotTrigger>();
        EngineLoop.RegisterAsset("AssetLib/TriggerWin/SlotScrollView", reel);
        GameObject cell = EngineLoop.CreatePrefab("SlotItem");
        cell.AddComponent<SlotCell>().image = cell.AddComponent<Image>();
        EngineLoop.RegisterAsset("AssetLib/TriggerWin/SlotItem", cell);
        Launch();
        GameGlobal.isOpenNewLevel = false;
        GameGlobal.LastPlayADTime = Time.time;
        GamePlayerInfo.Instance.SuccessNum = 2;
        LevelDataMgr.instance.GetCurentLevelCsvData().GoldRates = "500,168,300,200,100";
        SuccessUI results = Results(30);
        EngineLoop.Run(6);
        Assert.DoesNotContain(Logs, l => l.text.StartsWith("Ad InterstitialVideo"));
        Assert.Equal(0, GamePlayerInfo.Instance.SuccessNum);
        Assert.True(results.LuckyButton.gameObject.activeSelf);

        // The slot window as it stays in the scene once loaded; its last reel is set to stop on
        // the fourth item (5 times).
        GameObject win = new GameObject("TriggerWin(Clone)");
        foreach (string path in new[] { "drop", "SlotBg/Slot" }) Node(win, path);
        Node(win, "SlotBg/Button").AddComponent<Button>();
        Node(win, "StopBtn").AddComponent<Image>();
        Button stop = Node(win, "StopBtn").AddComponent<Button>();
        for (int i = 0; i < 6; i++) Node(win, "AudidoSound/" + i).AddComponent<SoundHelp>();
        TriggerResultShow shown = Node(win, "SlotBg/Result").AddComponent<TriggerResultShow>();
        shown.gos = Enumerable.Range(0, 11).Select(i => Node(win, "SlotBg/Result/" + i)).ToArray();
        win.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "winBG");
        win.AddComponent<TriggerWin>().resultsIDs = new[] { 0, 0, 3 };
        results.LuckyButton.Press();
        EngineLoop.Run(7);
        stop.Press();
        EngineLoop.Run(14);
        Assert.True(shown.gos[5].activeSelf);
        Assert.Equal("840", results.RewardNumText.text);
        results.GetBtn.Press();
        Assert.Equal("840", GamePlayerInfo.Instance.Gold);
    }

    [Fact]
    public void ARewardedAdGrantsItsRewardOnlyWhenFinishedOrWhenAdsAreOff()
    {
        GameObject hint = EngineLoop.CreatePrefab("HintUI");
        hint.AddComponent<HintUI>();
        Node(hint, "Hint/Text", true).AddComponent<Text>();
        Node(hint, "Hint", true).AddComponent<UIShopMsgHint>();
        EngineLoop.RegisterAsset("AssetLib/HintUI/HintUI", hint);
        Launch();
        GamingUI ui = Gaming();
        AttrVHAffect hp = Find(GS2Tests.PlayerPName).GetAffect<AttrVHAffect>();
        void Watch(ShowResult result, bool ready, bool ads, bool refills)
        {
            hp.cur = 1;
            Advertisement.Result = result;
            Advertisement.Ready = ready;
            GS2GameLauncher.Instance.isAds = ads;
            // The refill is offered once the hearts are down to half and one.
            EngineLoop.Frames(1);
            ui.FullHpAdBtn.Press();
            Assert.Equal(refills ? hp.max : 1, hp.cur);
        }
        Watch(ShowResult.Skipped, true, true, false);
        Watch(ShowResult.Finished, false, true, false);
        Watch(ShowResult.Finished, true, true, true);
        Watch(ShowResult.Failed, false, false, true);
    }

    [Fact]
    public void GradesFollowTheLevelTimeRatesAndAPassRaisesOneStep()
    {
        Launch();
        GamingUI ui = new GameObject("GamingUI").AddComponent<GamingUI>();
        SuccessUI results = Screen<SuccessUI>();
        FieldInfo time = typeof(SuccessUI).GetField("timeSpend", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo grade = typeof(SuccessUI).GetField("pingji", BindingFlags.NonPublic | BindingFlags.Instance);
        string Rate(float t, bool pass)
        {
            time.SetValue(results, t);
            ui.isPass = pass;
            results.RateCal("25,35,45,55,65", "500,400,300,200,100");
            return grade.GetValue(results) + ":" + results.resultGold;
        }
        Assert.Equal("4:400", Rate(10, false));
        Assert.Equal("4:400", Rate(34.9f, false));
        Assert.Equal("3:300", Rate(35, false));
        Assert.Equal("2:200", Rate(54.9f, false));
        Assert.Equal("1:100", Rate(55, false));
        Assert.Equal("2:200", Rate(55, true));
        Assert.Empty(GamePlayerInfo.Instance.GetCrownLevelList());
        Assert.Equal("5:500", Rate(10, true));
        Assert.Equal(new[] { 1 }, GamePlayerInfo.Instance.GetCrownLevelList());
    }

    [Fact]
    public void TheFreeTrialIsFiveLevelsAboveTheHighestPartAndStopsTheClock()
    {
        GamingUI ui = new GameObject("GamingUI").AddComponent<GamingUI>();
        ui.timeSwitch = true;
        GamePlayerInfo.Instance.EffectHpLevel = 2;
        GamePlayerInfo.Instance.EffectRecover = 7;
        GamePlayerInfo.Instance.EffectWidth = 7;
        GamePlayerInfo.Instance.EffectSpeed = 1;
        GamePlayerInfo.Instance.EffectLength = 3;
        SpecialAdUI trial = Screen<SpecialAdUI>();
        trial.gameObject.SetActive(true);
        EngineLoop.Frames(1);

        Assert.Equal("12级免费试用", trial.LevelText.text);
        Assert.False(ui.timeSwitch);
    }
}
