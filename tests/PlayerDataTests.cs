/*
 * Checks that player progress survives a restart through PlayerPrefs, and drives the level-2 side
 * rank panel, the full rank list and the rename window against the test server. Times are posted
 * for several devices before the panel opens, so the ranking is fixed in advance. PostTime logs
 * each device in, so the last device posted is the one that stays logged in. Setting a stale token
 * makes the server refuse, and the panel answers that by showing its cached ranks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Player progress, the side rank panel, the full rank list and the rename window.</summary>
public class PlayerDataTests : ServerTest
{
    static string Text(Component root, string path) => root.transform.Find(path).GetComponent<Text>().text;
    static void Press(Component root, string path) => root.transform.Find(path).GetComponent<Button>().Press();

    /// <summary>The menu's side rank list after its level button for level 2 is pressed.</summary>
    static ListFrame SidePanel()
    {
        Launch(2.5f);
        Press(SelectLevelUI.Instance, "Level2");
        EngineLoop.Frames(2);
        return SelectLevelUI.Instance.LF;
    }

    /// <summary>The full rank list, opened by the side panel's button.</summary>
    static RankList OpenRankList(ListFrame lf)
    {
        Press(lf, "Button");
        EngineLoop.Frames(2);
        return GameObject.Find("RankList(Clone)").GetComponent<RankList>();
    }

    static void Rename(UpNameData window, string name)
    {
        window.transform.Find("InputBg/InputField").GetComponent<InputField>().text = name;
        Press(window, "InputBg/Button");
        EngineLoop.Frames(2);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        var info = GamePlayerInfo.Instance;
        info.Gold = "500";
        info.MaxLevel = 4;
        info.SetLastTimeToLevel(2, 12.5);
        // Each kind of progress is written through its own setter. Adding the crown for level 2
        // twice checks that the list keeps it only once.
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
        // Level 3 was never timed, and it reads back as 9999.
        Assert.Equal(9999, info.GetLastTimeToLevel(3));
        Assert.Equal(new[] { 2 }, info.GetCrownLevelList());
        Assert.Equal(3, info.GetUserItemBuyNum(21));
        Assert.Equal(2, info.GetShopBuyNumDataById(30));
    }

    [Fact]
    public void SidePanelShowsNearRanksKeepsTheBestRankAndFallsBackToItsCache()
    {
        // Posting order is not rank order. Times of 20.25, 30.5 and 40 put device-a, posted last
        // and so logged in, in second place.
        PostTime("device-b", 2, 20.25);
        PostTime("device-c", 2, 40);
        PostTime("device-a", 2, 30.5);
        var lf = SidePanel();

        Assert.Equal(new[] { "1", "2", "3" }, new[] { 0, 1, 2 }.Select(i => Text(lf, $"List/{i}/Rank")));
        Assert.Equal((string)Global("nickName"), Text(lf, "List/1/Name"));
        // 30.5 seconds is shown as 00'30'50, with the fraction in hundredths.
        Assert.Equal("00'30'50", Text(lf, "List/1/Time"));
        Assert.Equal(2, GamePlayerInfo.Instance.GetLevelLastRank(2));
        Assert.True(lf.transform.Find("paihangbang").gameObject.activeSelf);
        // The panel caches the reply, including the player's rank, under a key for level 2.
        Assert.Contains("\"myRank\":2", PlayerPrefs.GetString("Player.ListFrame2"));

        // With no session the server says so, and the panel shows the cached ranks.
        SetGlobal("token", "stale");
        // Blanking the name first proves that the refreshed text comes from the cache and was not
        // simply left over.
        lf.transform.Find("List/1/Name").GetComponent<Text>().text = "";
        Press(SelectLevelUI.Instance, "Level2");
        EngineLoop.Frames(2);
        Assert.Equal((string)Global("nickName"), Text(lf, "List/1/Name"));
    }

    [Fact]
    public void ANewPlayerRenamesBeforeTheFullRankList()
    {
        PostTime("device-b", 2, 20.25);
        PostTime("device-c", 2, 40);
        PostTime("device-a", 2, 30.5);
        var lf = SidePanel();
        RankList list = OpenRankList(lf);
        // With isUpName false, opening the full list shows the rename window first. The new name
        // then appears both in the side panel row and in the list.
        UpNameData window = GameObject.Find("UpNameData(Clone)").GetComponent<UpNameData>();

        Rename(window, "Ada");
        EngineLoop.Frames(2);

        Assert.True(window == null);
        Assert.Equal("Ada", Text(lf, "List/1/Name"));
        var rows = list.GetComponentsInChildren<RankListItem>();
        Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => Text(r, "Rank/Text")));
        Assert.Equal("Ada", Text(rows[1], "Name"));
        Assert.Equal("2", Text(list, "MyRank/Rank/Text"));
        Assert.Equal("00'30'50", Text(list, "MyRank/Time"));

        // Renamed, the player gets the list at once when it is opened again.
        Press(list, "RankBg/Button");
        // Logs are cleared after the list is closed, so the success message can only come from the
        // reopen, which now skips the rename window.
        Logs.Clear();
        OpenRankList(lf);
        Assert.Null(GameObject.Find("UpNameData(Clone)"));
        Assert.Contains(Logs, l => l.text == "获取排行榜成功");

        // The new name is the account's at the next login.
        Login("device-a");
        // Logging in again fetches the stored name and the renamed flag from the server.
        Assert.Equal("Ada", Global("nickName"));
        Assert.True(GameGlobal.isUpName);
    }

    [Fact]
    public void AnUnrankedPlayerShowsAsUnrankedAndIsNotStoredAsABetterRank()
    {
        PostTime("device-b", 2, 20.25);
        PostTime("device-c", 2, 40);
        Login("device-a");
        var lf = SidePanel();

        // With no time of its own, the player's row is the third one and shows 100+. The stored
        // last rank is 99999 rather than a better rank.
        Assert.Equal("100+", Text(lf, "List/2/Rank"));
        Assert.Equal(99999, GamePlayerInfo.Instance.GetLevelLastRank(2));
        Assert.False(lf.transform.Find("paihangbang").gameObject.activeSelf);

        // A player who has renamed gets the full list at once.
        GameGlobal.isUpName = true;
        RankList list = OpenRankList(lf);
        Assert.Equal("未上榜", Text(list, "MyRank/Rank/Text"));
        list.transform.Find("MyRank").GetComponent<Button>().Press();
        Assert.Equal("未上榜", Text(list, "UIShopMsgHint/Text"));
    }

    [Fact]
    public void ARenameTheServerRefusesShowsItsErrorAndKeepsTheWindowAndTheName()
    {
        Launch(2.5f);
        string name = (string)Global("nickName");
        Press(SelectLevelUI.Instance.LF, "Button");
        UpNameData window = GameObject.Find("UpNameData(Clone)").GetComponent<UpNameData>();
        // The token is made stale only after the window opens, so only the rename request meets
        // the missing session.
        SetGlobal("token", "stale");
        Rename(window, "Bob");

        Assert.True(window != null);
        Assert.Equal(GameServerStub.GameServer.NoSessionErr, Text(window, "UIShopMsgHint/Text"));
        Assert.Equal(name, Global("nickName"));
    }

    /// <summary>The player ranks 4th on level 2 and has opened the full list, which the game caches.</summary>
    static ListFrame FourthWithTheFullListCached()
    {
        // Device-a posts the slowest time, so it ranks fourth and falls outside the three visible
        // rows.
        PostTime("device-b", 2, 10);
        PostTime("device-c", 2, 20);
        PostTime("device-d", 2, 30);
        PostTime("device-a", 2, 40);
        var lf = SidePanel();
        Assert.Equal("4", Text(lf, "List/2/Rank"));
        GameGlobal.isUpName = true;
        Press(OpenRankList(lf), "RankBg/Button");
        return lf;
    }

    /// <summary>With the session gone the side panel replays the cached full list: ranks 1 to 3, without the player.</summary>
    static void ReplayTheCachedFullList(ListFrame lf)
    {
        SetGlobal("token", "stale");
        Press(SelectLevelUI.Instance, "Level2");
        EngineLoop.Frames(2);
        Assert.Equal(new[] { "1", "2", "3" }, new[] { 0, 1, 2 }.Select(i => Text(lf, $"List/{i}/Rank")));
    }

    [Fact]
    public void ANewBestTimeEffectWaitsWhileThePanelLeavesThePlayerOut()
    {
        var lf = FourthWithTheFullListCached();
        // A SuccessTimeChange of 1 must stay at 1 while the replayed list leaves the player out.
        GamePlayerInfo.Instance.SuccessTimeChange = 1;
        ReplayTheCachedFullList(lf);

        Assert.Equal(1, GamePlayerInfo.Instance.SuccessTimeChange);
    }

    [Fact]
    public void ARenameLeavesTheSidePanelRowsAloneWhileTheyLeaveThePlayerOut()
    {
        var lf = FourthWithTheFullListCached();
        ReplayTheCachedFullList(lf);
        // Logging in again restores a valid token for the rename, and clearing isUpName makes the
        // panel's button open the rename window.
        Login("device-a");
        string third = Text(lf, "List/2/Name");
        GameGlobal.isUpName = false;
        Press(lf, "Button");
        Rename(GameObject.Find("UpNameData(Clone)").GetComponent<UpNameData>(), "Ada");

        Assert.Equal("Ada", Global("nickName"));
        // The third row still shows the other player, because the replayed rows do not include the
        // player.
        Assert.Equal(third, Text(lf, "List/2/Name"));
        Assert.Equal("3", Text(lf, "List/2/Rank"));
    }
}
