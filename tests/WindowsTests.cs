/*
 * Drives the client's UI systems through whole frames of the engine loop. It checks system
 * start-up and singletons, tips that rise, fade and are reused, coins that burst, fly and are
 * pooled, the shop window's open/close cycle, the ad-not-ready hint, and properties saved and read
 * back. RestartClient clears the ClientSysMgr and UI2D singletons so that StartUI builds them as a
 * new process would. The shipped CSVs must be copied before any system starts, because the systems
 * read their data from the persistent folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Vector3 = UnityEngine.Vector3;

public class WindowsTests : WorldTest
{
    /// <summary>A new process: the manager is built again on its next access, and no UI is up.</summary>
    static void RestartClient()
    {
        // Reflection clears the private static field so the next ClientSysMgr.instance access
        // builds a new manager.
        typeof(ClientSysMgr).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UI2D.Instance = null;
    }

    /// <summary>The client's systems started afresh, and its UI2D from the shipped prefab, as the launcher does.</summary>
    static UI2D StartUI()
    {
        CopyShippedCsv();
        RestartClient();
        ClientSysMgr.instance.Init();
        return UI2D.Instance;
    }

    [Fact]
    public void ClientSysMgrStartsEverySystemAndBuildsTheUI()
    {
        RestartClient();
        EngineLoop.LoadFirstScene("Boot");
        EngineLoop.Run(1);

        // sysList is private and read by reflection; each system type must appear exactly once and
        // be the same object its static Instance returns.
        var systems = (List<ISystem>)typeof(ClientSysMgr).GetField("sysList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ClientSysMgr.instance);
        Assert.Same(systems.OfType<WinVHSysMgr>().Single(), WinVHSysMgr.Instance);
        Assert.Same(systems.OfType<FlyCoinSystem>().Single(), FlyCoinSystem.Instance);
        Assert.Same(systems.OfType<TipCCSystem>().Single(), TipCCSystem.Instance);
        // PropertyBarSystem is only counted, since no static Instance is compared for it.
        Assert.Single(systems.OfType<PropertyBarSystem>());
        Assert.Same(systems.OfType<PropertySystem>().Single(), PropertySystem.Instance);
        // The coin key is present only if the property CSV was loaded during start-up.
        Assert.True(PropertySystem.Instance.ContainKey(PropertyNameEnum.coin));
        Assert.NotNull(UI2D.Instance);
        Assert.Same(UI2D.Instance, ClientSysMgr.instance.ui2D);
        Assert.NotEmpty(WinVHPrefabPathHelp.GetWinVHPrefabPath(WinVHName.MainUI));
    }

    [Fact]
    public void TipRisesInItsWindowThenFadesOut()
    {
        UI2D ui = StartUI();
        TipCCSystem tips = TipCCSystem.Instance;

        tips.AddMsg(new Vector3(100, 100, 0), "hello");
        Assert.Same(ui.tipRoot, tips.ui.transform.parent);
        // Tip items are keyed by their text.
        TipCCItem tip = tips.ui.items["hello"];
        Assert.Equal("hello", tip.content.text);

        EngineLoop.Run(1);
        Assert.True(tip.gameObject.activeSelf);
        // One second in, the tip is still shown at local y 130 with full scale.
        Assert.Equal(130, tip.transform.localPosition.y, 2);
        Assert.Equal(1, tip.transform.localScale.x, 2);

        // At 2.5 seconds in total, the tip is hidden and fully faded.
        EngineLoop.Run(1.5f);
        Assert.False(tip.gameObject.activeSelf);
        Assert.Equal(0, tip.GetComponent<CanvasGroup>().alpha, 2);
    }

    [Fact]
    public void SameTipTextReusesItsItemAndRestartsIt()
    {
        StartUI();
        TipCCSystem tips = TipCCSystem.Instance;

        tips.AddMsg(Vector3.zero, "a");
        TipCCItem a = tips.ui.items["a"];
        EngineLoop.Run(1.5f);
        // Re-adding the same text during the fade reuses the item and puts it back at its start.
        tips.AddMsg(Vector3.zero, "a");
        Assert.Same(a, tips.ui.items["a"]);
        Assert.Equal(0, a.transform.localPosition.y, 2);
        EngineLoop.Run(1.5f);
        // The restart was at 1.5s, so 1.5s later the tip is still shown, and after a further
        // second (2.5s since the restart) it is hidden.
        Assert.True(a.gameObject.activeSelf);
        EngineLoop.Run(1);
        Assert.False(a.gameObject.activeSelf);

        tips.AddMsg(Vector3.zero, "b");
        // The hidden "a" item stays in the dictionary, so "b" makes the count two; "b" sits at
        // sibling index 0.
        Assert.Equal(2, tips.ui.items.Count);
        Assert.Equal(0, tips.ui.items["b"].transform.GetSiblingIndex());
    }

    [Fact]
    public void CoinsBurstThenFlyToTheirEndAndArePooled()
    {
        UI2D ui = StartUI();
        FlyCoinSystem.Instance.Fly(0, new Vector3(10, 20, 0), 3);
        FlyCoinWin fw = ui.tipRoot.GetComponentInChildren<FlyCoinWin>();
        FlyCoin fly = fw.goldFly;
        // Inactive children are included, and the coinDemo template is left out so only the three
        // spawned coins are counted.
        FlyCoinItem[] flying = fly.GetComponentsInChildren<FlyCoinItem>(true).Where(c => c.gameObject != fly.coinDemo).ToArray();
        Assert.Equal(3, flying.Length);
        Assert.All(flying, c => Assert.Equal(new Vector3(10, 20, 0), c.startPos));

        EngineLoop.Run(0.3f);
        Assert.All(flying, c => Assert.True(c.gameObject.activeSelf));
        EngineLoop.Run(1.2f);
        Assert.All(flying, c => Assert.False(c.gameObject.activeSelf));
        // By 1.5 seconds every coin is hidden and has reached goldEndPos within 0.01.
        Assert.All(flying, c => Assert.True((c.transform.localPosition - fw.goldEndPos.localPosition).magnitude < 0.01f, c.transform.localPosition.ToString()));

        FlyCoinSystem.Instance.Fly(0, Vector3.zero, 2);
        // Four counts the template plus the three earlier coins, so the two new coins were taken
        // from the pool and none were created.
        Assert.Equal(4, fly.GetComponentsInChildren<FlyCoinItem>(true).Length);
        Assert.Equal(2, flying.Count(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void TheMenuShopButtonOpensTheShopItsCloseButtonHidesItAndItsWalletFollowsTheGold()
    {
        Launch(2.5f);
        Button shop = MainUI.Instance.transform.Find("ShopBtn").GetComponent<Button>();
        Transform pages = UI2D.Instance.pageRoot;

        shop.Press();
        DoozyWinVH win = pages.GetComponentsInChildren<DoozyWinVH>().Single(w => w.winVHName == WinVHName.ShopUI);
        win.transform.Find("CloseBtn").GetComponent<Button>().Press();
        Assert.False(win.gameObject.activeSelf);
        shop.Press();
        Assert.True(win.gameObject.activeSelf);
        // Reopening reactivates the same window: even counting inactive ones, only one ShopUI
        // exists.
        Assert.Single(pages.GetComponentsInChildren<DoozyWinVH>(true), w => w.winVHName == WinVHName.ShopUI);

        GamePlayerInfo.Instance.Gold = "500";
        Assert.Equal("500", win.transform.Find("WealthBar/Gold").GetComponent<Text>().text);
    }

    [Fact]
    public void ARewardedAdThatIsNotReadyShowsAHintForASecond()
    {
        Launch(2.5f);
        Advertisement.Ready = false;
        bool shown = SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(result => { });
        // Ready is restored straight after the call so later code sees ads as available.
        Advertisement.Ready = true;

        Assert.False(shown);
        HintUI hint = GameObject.Find("HintUI(Clone)").GetComponent<HintUI>();
        Assert.Equal("未获取到广告，请稍后重试", hint.transform.Find("Hint/Text").GetComponent<Text>().text);
        EngineLoop.Run(1.1f);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the hint
        // was destroyed within 1.1 seconds.
        Assert.True(hint == null);
    }

    [Fact]
    public void ChangedPropertiesOfBothKindsRaiseOnChangeAndReadBackAfterARestart()
    {
        CopyShippedCsv();
        new PropertySystem().Start();
        object raised = null;
        PropertySystem.Instance.GetProperty(PropertyNameEnum.coin).OnChange += (change, current) => raised = current;

        // 10^20 is beyond the long range, so the coin property has to carry a BigInteger; kill
        // carries a float, covering both kinds.
        PropertySystem.Instance.ChangeProperty(PropertyNameEnum.coin, BigInteger.Parse("100000000000000000000"));
        PropertySystem.Instance.ChangeProperty(PropertyNameEnum.kill, 1.5f);
        Assert.Equal(BigInteger.Parse("100000000000000000000"), raised);

        // A second PropertySystem must read both values back from what the first one saved.
        new PropertySystem().Start();
        Assert.Equal(BigInteger.Parse("100000000000000000000"), PropertySystem.Instance.GetProperty(PropertyNameEnum.coin).Current);
        Assert.Equal(1.5f, PropertySystem.Instance.GetProperty(PropertyNameEnum.kill).Current);
    }

    [Fact]
    public void PropertyOfAnUnknownNumTypeIsLeftOut()
    {
        CopyShippedCsv();
        string csv = Path.Combine(Persistent, PropertySystem.csvName + ".csv");
        string[] lines = File.ReadAllLines(csv);
        for (int i = 0; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(',');
            // The row whose second cell is "kill" gets "double" as its fourth cell, a number type
            // the loader is expected to reject.
            if (cells.Length > 3 && cells[1] == "kill") { cells[3] = "double"; lines[i] = string.Join(",", cells); }
        }
        File.WriteAllLines(csv, lines);

        new PropertySystem().Start();
        Assert.False(PropertySystem.Instance.ContainKey(PropertyNameEnum.kill));
        // Only the bad row is dropped; the other rows still load.
        Assert.True(PropertySystem.Instance.ContainKey(PropertyNameEnum.coin));
    }
}
