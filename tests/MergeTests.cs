/*
 * Drives the part-upgrade panel and the merge board through the launched game scene. Upgrade tests
 * check price, gold, level text, hint and the player's applied attribute. Board tests add pieces
 * through SlotDataMgr, drag them with simulated mouse and pointer calls, and read back positions,
 * levels and the saved slot layout. Read-back tests reset the engine loop and register the scenes
 * again to simulate a restart, so the board is rebuilt from saved player data.
 */
using System;
using System.Linq;
using System.Reflection;
using DORLAVEL;
using GS2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MergeTests : WorldTest
{
    // ---- the part-upgrade panel ----

    /// <summary>Scene Game until the level panel is up, then the menu's upgrade button.</summary>
    static PlayerUpgradeUI OpenPanel()
    {
        Launch(1.1f);
        At<Button>("MainUI(Clone)", "UpgradeBtn").Press();
        EngineLoop.Frames(1);
        return MainUI.Instance.GetComponentInChildren<PlayerUpgradeUI>();
    }

    static string Hint => MainFrameUI.Instance.hint.GetComponentInChildren<Text>(true).text;

    [Fact]
    public void UpgradeSpendsTheTierCostAndAppliesThePartOrSaysTheGoldIsShort()
    {
        PlayerUpgradeUI ui = OpenPanel();
        Unit player = FieldManager.Instance.units.First(u => u.unitPName == GS2Tests.PlayerPName);
        Text wallet = At<Text>("MainUI(Clone)", "WealthBar/Gold");
        GamePlayerInfo.Instance.Gold = "277";
        Assert.Equal("277", wallet.text);

        // The first toggle selects the HP part, whose next tier is priced at 100.
        ui.Tog1.isOn = true;
        Assert.Equal("100", ui.PriceText.text);
        ui.UpgradeBtn.onClick.Invoke();
        // 277 minus 100 leaves 177, the HP level rises to 2, and the player's AttrVHAffect max
        // becomes 4.
        Assert.Equal(2, GamePlayerInfo.Instance.EffectHpLevel);
        Assert.Equal("177", GamePlayerInfo.Instance.Gold);
        Assert.Equal("177", wallet.text);
        Assert.Equal("2", ui.Level1.text);
        Assert.Equal("升级成功", Hint);
        Assert.Equal(4, player.GetAffect<AttrVHAffect>().max);

        // The next tier costs 200.
        ui.UpgradeBtn.onClick.Invoke();
        // 177 is less than the next tier's 200, so neither the level nor the gold changes, and the
        // hint switches to the failure text.
        Assert.Equal(2, GamePlayerInfo.Instance.EffectHpLevel);
        Assert.Equal("177", GamePlayerInfo.Instance.Gold);
        Assert.Equal("金币不足，升级失败", Hint);
    }

    [Fact]
    public void ThePartAtTheTablesLastTierCannotBeUpgraded()
    {
        GamePlayerInfo.Instance.EffectSpeed = 20;
        PlayerUpgradeUI ui = OpenPanel();

        ui.Tog4.isOn = true;
        Assert.False(ui.UpgradeBtn.interactable);
        Assert.Equal("等级已满", ui.UpgradeBtn.GetComponentInChildren<Text>().text);
        Assert.False(ui.PriceTrans.gameObject.activeSelf);
        Assert.Equal("速度   Lv20", ui.InfoName.text);
    }

    // ---- the merge board ----

    /// <summary>Scene Game: the menu's merge page lays out the board when it starts.</summary>
    static MergeUI OpenBoard()
    {
        Launch(0.1f);
        return MergeUI.Instance;
    }

    /// <summary>
    /// Pieces are read in the order of SlotDataMgr's item list. Destroyed items drop out of that
    /// list, so indices shift after a merge or a delete.
    /// </summary>
    static Item[] Pieces => SlotDataMgr.Instance.ItemList.Select(t => t.GetComponent<Item>()).ToArray();
    static Vector3 Slot(int i) => SlotDataMgr.Instance.PlaceList[i].position;

    /// <summary>Presses on a piece, drags it to a place and lets it go there.</summary>
    static void Drag(Item piece, Vector3 to)
    {
        // The mouse state is set alongside the pointer-handler calls. Two frames pass after the
        // move and again after the release, so the frame-driven drag and drop can run.
        Input.SetMousePosition(piece.transform.position);
        Input.Press(KeyCode.Mouse0);
        piece.OnPointerDown(null);
        Input.SetMousePosition(to);
        EngineLoop.Frames(2);
        Input.Release(KeyCode.Mouse0);
        piece.OnPointerUp(null);
        EngineLoop.Frames(2);
    }

    [Fact]
    public void TwoLikePiecesMergeIntoTheNextLevelAndTheBoardReadsBackAfterARestart()
    {
        OpenBoard();
        Assert.Equal(3, SlotDataMgr.Instance.PlaceList.Count);
        // The first argument is the piece kind and the second its level, as the later assertions
        // show: two kind-3 pieces at level 1 and one kind-2 piece at level 4.
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(3, 1);
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(3, 1);
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(2, 4);
        EngineLoop.Frames(1);
        Item[] pieces = Pieces;

        Drag(pieces[0], Slot(1));

        // Unity's overloaded == reports a destroyed object as null, so this shows that the merge
        // consumed the dragged piece.
        Assert.True(pieces[0] == null);
        Assert.Equal(new[] { pieces[1], pieces[2] }, Pieces);
        Assert.Equal(2, pieces[1].level);
        Assert.Equal(Slot(1), pieces[1].transform.position);
        Assert.Equal(2, GamePlayerInfo.Instance.GetUserItemLevelMax(3));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MergeEffectUI>());

        // Reset plus RegisterScenes acts as a restart. The board below is rebuilt from saved data,
        // with the merged piece still on slot 1 and the level-4 piece on slot 2.
        EngineLoop.Reset();
        Player.RegisterScenes();
        OpenBoard();
        Assert.Equal(new[] { (Slot(1), 2, PlayerEffectType.Width), (Slot(2), 4, PlayerEffectType.Recover) },
            Pieces.Select(p => (p.transform.position, p.level, p._effectType)));
    }

    [Fact]
    public void TheMergePageButtonMovesThePageOutAndTheNextPressBringsItBack()
    {
        MergeUI page = OpenBoard();
        Button button = At<Button>("MainUI(Clone)", "MergeShowBtn");
        button.Press();
        Assert.Equal(new Vector3(0, -610, 0), page.transform.localPosition);
        button.Press();
        Assert.Equal(Vector3.zero, page.transform.localPosition);
    }

    [Fact]
    public void PiecesOfOtherLevelsSwapPlaces()
    {
        OpenBoard();
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(1, 1);
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(1, 2);
        EngineLoop.Frames(1);
        Item[] pieces = Pieces;

        Drag(pieces[0], Slot(1));

        // Unequal levels swap instead of merging: both pieces keep their levels and trade
        // positions, and originalV3 is updated to match.
        Assert.Equal(new[] { 1, 2 }, pieces.Select(p => p.level));
        Assert.Equal(new[] { Slot(1), Slot(0) }, pieces.Select(p => p.transform.position));
        Assert.Equal(new[] { Slot(1), Slot(0) }, pieces.Select(p => p.originalV3));
    }

    [Fact]
    public void APieceDroppedOnAnEmptySlotMovesThereAndOnTheDeletePlaceGoes()
    {
        MergeUI page = OpenBoard();
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(1, 1);
        EngineLoop.Frames(1);
        Item piece = Pieces[0];

        // Dropping 30,20 off the slot's centre still snaps the piece onto slot 2.
        Drag(piece, Slot(2) + new Vector3(30, 20, 0));
        Assert.Equal(Slot(2), piece.transform.position);
        Assert.Equal(Slot(2), piece.originalV3);

        Drag(piece, page.DeleteTrans.position);
        Assert.True(piece == null);
        Assert.Empty(SlotDataMgr.Instance.ItemList);
    }

    [Fact]
    public void ANewLayoutReplacesTheOldSlotsAndKeepsThePiecesOnTheirSlots()
    {
        OpenBoard();
        Transform places = GameObject.Find("CircleBirdPlaceRoot").transform;
        SlotDataMgr.Instance.AddItemByPosAndLevel(Slot(0), 1, 1);
        SlotDataMgr.Instance.AddItemByPosAndLevel(Slot(2), 2, 1);
        Assert.Equal(new[] { Slot(0), Slot(2) }, Pieces.Select(p => p.transform.position));

        // AddNewSlot rebuilds the layout with four places. The two frames let the old place
        // objects be destroyed, which is why the count skips null children.
        SlotDataMgr.Instance.AddNewSlot();
        EngineLoop.Frames(2);
        Assert.Equal(4, places.Cast<Transform>().Count(t => t != null));
        Assert.Equal(new[] { Slot(0), Slot(2) }, Pieces.Select(p => p.transform.position));
        // The saved layout is x,y pairs joined by '#'. The fourth slot goes to 100,-300, below the
        // first three.
        Assert.Equal("100,-100#300,-100#500,-100#100,-300", GamePlayerInfo.Instance.MergeSlotPosList);

        SlotDataMgr.Instance.CreateNewSlotByNum(5);
        EngineLoop.Frames(2);
        Assert.Equal(5, places.Cast<Transform>().Count(t => t != null));
        Assert.Equal(new[] { Slot(0), Slot(2) }, Pieces.Select(p => p.transform.position));
    }

    /// <summary>A device screen other than the board's own size scales the menu's canvas.</summary>
    static void ScaleCanvas(float scale) => MainUI.Instance.transform.localScale = new Vector3(scale, scale, 1);

    [Fact]
    public void SlotsOfANewLayoutUnderAScaledCanvasKeepTheirSize()
    {
        OpenBoard();
        ScaleCanvas(0.5f);
        SlotDataMgr.Instance.AddNewSlot();
        Assert.All(SlotDataMgr.Instance.PlaceList, p => Assert.Equal(Vector3.one, p.localScale));
        SlotDataMgr.Instance.CreateNewSlotByNum(5);
        Assert.All(SlotDataMgr.Instance.PlaceList, p => Assert.Equal(Vector3.one, p.localScale));
    }

    [Fact]
    public void PiecesOnAScaledCanvasReadBackUnderACommaDecimalLocale()
    {
        // A comma-decimal culture changes how numbers are formatted. Piece positions under a 2/3
        // canvas scale must still parse back to the same position after the restart.
        InGerman(() =>
        {
            OpenBoard();
            ScaleCanvas(2 / 3f);
            SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(1, 1);
            SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(1, 1);
            EngineLoop.Frames(1);
            Drag(Pieces[0], Slot(1));
            Vector3 kept = Pieces.Single().transform.position;

            EngineLoop.Reset();
            Player.RegisterScenes();
            OpenBoard();
            Assert.Equal(kept, Pieces.Single().transform.position);
        });
    }
}
