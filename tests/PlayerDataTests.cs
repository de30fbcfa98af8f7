using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Player progress, the side rank panel, the full rank list and the rename window.</summary>
public class PlayerDataTests : ServerTest
{
    /// <summary>Builds an inactive object with the children that the paths name.</summary>
    static GameObject Ui(string name, params string[] paths)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        foreach (string path in paths) Node(root, path);
        return root;
    }

    static T Add<T>(GameObject root, string path) where T : Component => root.transform.Find(path).gameObject.AddComponent<T>();
    static void Texts(GameObject root, params string[] paths) { foreach (string p in paths) Add<Text>(root, p); }
    static string Text(Component root, string path) => root.transform.Find(path).GetComponent<Text>().text;
    static void NoBadges(Component c) => c.GetType().GetField("gos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, new GameObject[0]);

    static ListFrame SidePanel()
    {
        string[] rows = Enumerable.Range(0, 3).SelectMany(i => new[] { $"List/{i}/Rank", $"List/{i}/Name", $"List/{i}/Time" }).ToArray();
        var go = Ui("ListFrame", new[] { "Button", "paihangbang", "shuxingshuaxin", "Text (1)" }.Concat(rows).ToArray());
        Add<Button>(go, "Button");
        go.transform.Find("paihangbang").gameObject.SetActive(false);
        Texts(go, rows);
        for (int i = 0; i < 3; i++) Add<ListFrameItem>(go, "List/" + i);
        var lf = go.AddComponent<ListFrame>();
        go.SetActive(true);
        return lf;
    }

    /// <summary>The full rank list, as RankListMgr finds it, with its row prefab.</summary>
    static RankList RankListWindow()
    {
        var item = Ui("RankItem", "Rank/Text", "Name", "Time");
        Texts(item, "Rank/Text", "Name", "Time");
        ((RectTransform)item.transform).sizeDelta = new Vector2(100, 40);
        NoBadges(item.AddComponent<RankListItem>());
        EngineLoop.RegisterAsset("AssetLib/RankList/RankItem", item);

        var go = Ui("RankList(Clone)", "RankBg/Button", "UIShopMsgHint/Text", "MyRank/Rank/Text", "MyRank/Name", "MyRank/Time", "Scroll View/Content");
        Add<Button>(go, "RankBg/Button");
        Texts(go, "UIShopMsgHint/Text", "MyRank/Rank/Text", "MyRank/Name", "MyRank/Time");
        Add<UIShopMsgHint>(go, "UIShopMsgHint");
        Add<Button>(go, "MyRank");
        NoBadges(Add<MyRank>(go, "MyRank"));
        Add<VerticalLoopListRenderer>(go, "Scroll View/Content");
        var list = go.AddComponent<RankList>();
        go.SetActive(true);
        return list;
    }

    static UpNameData RenameWindow()
    {
        var go = Ui("UpNameData(Clone)", "InputBg/Button", "InputBg/InputField/Placeholder", "UIShopMsgHint/Text", "Close");
        Add<Button>(go, "InputBg/Button");
        Add<InputField>(go, "InputBg/InputField");
        Texts(go, "InputBg/InputField/Placeholder", "UIShopMsgHint/Text");
        Add<UIShopMsgHint>(go, "UIShopMsgHint");
        var up = go.AddComponent<UpNameData>();
        up.closeBtn = Add<Button>(go, "Close");
        go.SetActive(true);
        return up;
    }

    static void Rename(UpNameData window, string name)
    {
        window.transform.Find("InputBg/InputField").GetComponent<InputField>().text = name;
        window.transform.Find("InputBg/Button").GetComponent<Button>().Press();
        EngineLoop.Frames(2);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        var info = GamePlayerInfo.Instance;
        info.Gold = "500";
        info.MaxLevel = 4;
        info.SetLastTimeToLevel(2, 12.5);
        info.AddCrownLevelToList(2);
        info.AddCrownLevelToList(2);
        info.SetUserItemBuyNum(21, 3);
        info.InitShopBuyNumListData();
        info.ModifyShopBuyNumDataById(30, 2);

        // A restart: a fresh world, whose player info reads PlayerPrefs again.
        EngineLoop.Reset();

        info = GamePlayerInfo.Instance;
        Assert.Equal("500", info.Gold);
        Assert.Equal(4, info.MaxLevel);
        Assert.Equal(12.5, info.GetLastTimeToLevel(2));
        Assert.Equal(9999, info.GetLastTimeToLevel(3));
        Assert.Equal(new[] { 2 }, info.GetCrownLevelList());
        Assert.Equal(3, info.GetUserItemBuyNum(21));
        Assert.Equal(2, info.GetShopBuyNumDataById(30));
    }

    [Fact]
    public void SidePanelShowsNearRanksKeepsTheBestRankAndFallsBackToItsCache()
    {
        PostTime("device-b", 3, 20.25);
        PostTime("device-c", 3, 40);
        PostTime("device-a", 3, 30.5);
        var lf = SidePanel();
        lf.GetListFarme(3);
        EngineLoop.Frames(2);

        Assert.Equal(new[] { "1", "2", "3" }, new[] { 0, 1, 2 }.Select(i => Text(lf, $"List/{i}/Rank")));
        Assert.Equal((string)Global("nickName"), Text(lf, "List/1/Name"));
        Assert.Equal("00'30'50", Text(lf, "List/1/Time"));
        Assert.Equal(2, GamePlayerInfo.Instance.GetLevelLastRank(3));
        Assert.True(lf.transform.Find("paihangbang").gameObject.activeSelf);
        Assert.Contains("\"myRank\":2", PlayerPrefs.GetString("Player.ListFrame3"));

        // With no session the server says so, and the panel shows the cached ranks.
        SetGlobal("token", "stale");
        lf.transform.Find("List/1/Name").GetComponent<Text>().text = "";
        lf.GetListFarme(3);
        EngineLoop.Frames(2);
        Assert.Equal((string)Global("nickName"), Text(lf, "List/1/Name"));
    }

    [Fact]
    public void ANewPlayerRenamesBeforeTheFullRankList()
    {
        PostTime("device-b", 3, 20.25);
        PostTime("device-c", 3, 40);
        PostTime("device-a", 3, 30.5);
        GameGlobal.CurrentLevelID = 3;
        var lf = SidePanel();
        var select = Ui("SelectLevelUI").AddComponent<SelectLevelUI>();
        select.LF = lf;
        SelectLevelUI.Instance = select;
        lf.GetListFarme(3);
        EngineLoop.Frames(2);
        RankList list = RankListWindow();
        UpNameData window = RenameWindow();

        lf.transform.Find("Button").GetComponent<Button>().Press();
        Rename(window, "Ada");
        EngineLoop.Frames(2);

        Assert.True(window == null);
        Assert.Equal("Ada", Text(lf, "List/1/Name"));
        var rows = list.GetComponentsInChildren<RankListItem>();
        Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => Text(r, "Rank/Text")));
        Assert.Equal("Ada", Text(rows[1], "Name"));
        Assert.Equal("2", Text(list, "MyRank/Rank/Text"));
        Assert.Equal("00'30'50", Text(list, "MyRank/Time"));

        // The new name is the account's at the next login.
        Login("device-a");
        Assert.Equal("Ada", Global("nickName"));
        Assert.True(GameGlobal.isUpName);
    }

    [Fact]
    public void AnUnrankedPlayerShowsAsUnrankedAndIsNotStoredAsABetterRank()
    {
        PostTime("device-b", 3, 20.25);
        PostTime("device-c", 3, 40);
        Login("device-a");
        var lf = SidePanel();
        lf.GetListFarme(3);
        EngineLoop.Frames(2);

        Assert.Equal("100+", Text(lf, "List/2/Rank"));
        Assert.Equal(99999, GamePlayerInfo.Instance.GetLevelLastRank(3));
        Assert.False(lf.transform.Find("paihangbang").gameObject.activeSelf);

        RankList list = RankListWindow();
        list.GetRankList(3);
        EngineLoop.Frames(2);
        Assert.Equal("未上榜", Text(list, "MyRank/Rank/Text"));
        list.transform.Find("MyRank").GetComponent<Button>().Press();
        Assert.Equal("未上榜", Text(list, "UIShopMsgHint/Text"));
    }

    [Fact]
    public void ARenameTheServerRefusesShowsItsErrorAndKeepsTheWindow()
    {
        SetGlobal("token", "stale");
        UpNameData window = RenameWindow();
        window.Initial();
        Rename(window, "Bob");

        Assert.True(window != null);
        Assert.Equal(GameServerStub.GameServer.NoSessionErr, Text(window, "UIShopMsgHint/Text"));
    }
}
