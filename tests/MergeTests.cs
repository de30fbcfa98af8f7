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
    public MergeTests()
    {
        CopyShippedCsv();
    }

    /// <summary>Gives each public component field of the script a child of its own carrying it.</summary>
    static T Fill<T>(T script, Func<string, GameObject> make) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
        {
            GameObject child = make(f.Name);
            child.transform.SetParent(script.transform, false);
            f.SetValue(script, f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType));
        }
        return script;
    }

    // ---- the part-upgrade panel ----

    static PlayerUpgradeUI OpenPanel()
    {
        Tables.ModelManager.Instance.InitSystemData("");
        CsvConfigDataManager.Instance.loadLocalCsvFile(BigIntegerUnitCsv.csvPath, typeof(BigIntegerUnitCsv));
        GameObject hint = new GameObject("Hint", typeof(UIShopMsgHint), typeof(Text));
        new GameObject("MainFrameUI").AddComponent<MainFrameUI>().hint = hint.GetComponent<UIShopMsgHint>();

        GameObject panel = new GameObject("PlayerUpgradeUI");
        panel.SetActive(false);
        panel.AddComponent<Animation>();
        panel.AddComponent<AudioSource>();
        panel.AddComponent<SoundHelp>();
        PlayerUpgradeUI ui = Fill(panel.AddComponent<PlayerUpgradeUI>(), n => new GameObject(n));
        new GameObject("Text", typeof(Text)).transform.SetParent(ui.UpgradeBtn.transform);
        panel.SetActive(true);
        EngineLoop.Frames(1);
        return ui;
    }

    static string Hint => MainFrameUI.Instance.hint.GetComponent<Text>().text;

    static Unit CreatePlayer()
    {
        CsvConfigDataManager.Instance.loadLocalCsvFile("Item", typeof(RacketItemDataManagerCsv));
        RacketItemDataManagerCsv.instance.SetListData();
        GameObject model = GS2Tests.StartGS2();
        model.AddComponent<PlayerModelCtrl>();
        for (int i = 0; i < 5; i++) EngineLoop.CreatePrefab("Part" + i).transform.SetParent(model.transform);
        new GameObject("role001_light");
        GameObject made = null;
        GS2System.CreateUnit(null, ConfigDataManager.Instance.GetUnitData(GS2Tests.PlayerPName), 0, go => made = go);
        EngineLoop.Frames(1);
        return made.GetComponent<Unit>();
    }

    [Fact]
    public void UpgradeSpendsTheTierCostAndAppliesThePartOrSaysTheGoldIsShort()
    {
        PlayerUpgradeUI ui = OpenPanel();
        Unit player = CreatePlayer();
        GamePlayerInfo.Instance.Gold = "150";

        ui.Tog1.isOn = true;
        Assert.Equal("100", ui.PriceText.text);
        ui.UpgradeBtn.onClick.Invoke();
        Assert.Equal(2, GamePlayerInfo.Instance.EffectHpLevel);
        Assert.Equal("50", GamePlayerInfo.Instance.Gold);
        Assert.Equal("2", ui.Level1.text);
        Assert.Equal("升级成功", Hint);
        Assert.Equal(4, player.GetAffect<AttrVHAffect>().max);

        // The next tier costs 200.
        ui.UpgradeBtn.onClick.Invoke();
        Assert.Equal(2, GamePlayerInfo.Instance.EffectHpLevel);
        Assert.Equal("50", GamePlayerInfo.Instance.Gold);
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

    /// <summary>Registers the board's prefabs and builds the merge page; its start lays out the board.</summary>
    static MergeUI OpenBoard()
    {
        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));
        CsvConfigDataManager.Instance.loadLocalCsvFile("MergeSlot", typeof(MergeSlotDataManagerCsv));
        GameObject place = EngineLoop.CreatePrefab("Place");
        place.AddComponent<Animation>();
        EngineLoop.CreatePrefab("Frame").transform.SetParent(place.transform);
        EngineLoop.RegisterAsset("AssetLib/Place/Place", place);
        GameObject item = EngineLoop.CreatePrefab("PingpongItem");
        Fill(item.AddComponent<Item>(), EngineLoop.CreatePrefab);
        EngineLoop.RegisterAsset("AssetLib/PingpongItem/PingpongItem", item);
        GameObject effect = EngineLoop.CreatePrefab("MergeEffectUI");
        Fill(effect.AddComponent<MergeEffectUI>(), EngineLoop.CreatePrefab);
        EngineLoop.RegisterAsset("AssetLib/MergeEffectUI/MergeEffectUI", effect);

        new GameObject("CircleBirdPlaceRoot");
        new GameObject("CircleBirdItemRoot");
        MergeUI page = Fill(new GameObject("MergeUI").AddComponent<MergeUI>(), n => new GameObject(n));
        page.DeleteTrans.position = new Vector3(600, 400, 0);
        EngineLoop.Frames(1);
        return page;
    }

    static Item[] Pieces => SlotDataMgr.Instance.ItemList.Select(t => t.GetComponent<Item>()).ToArray();
    static Vector3 Slot(int i) => SlotDataMgr.Instance.PlaceList[i].position;

    /// <summary>Presses on a piece, drags it to a place and lets it go there.</summary>
    static void Drag(Item piece, Vector3 to)
    {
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
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(3, 1);
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(3, 1);
        SlotDataMgr.Instance.FindPlaceAndAddItemByLevel(2, 4);
        EngineLoop.Frames(1);
        Item[] pieces = Pieces;

        Drag(pieces[0], Slot(1));

        Assert.True(pieces[0] == null);
        Assert.Equal(new[] { pieces[1], pieces[2] }, Pieces);
        Assert.Equal(2, pieces[1].level);
        Assert.Equal(Slot(1), pieces[1].transform.position);
        Assert.Equal(2, GamePlayerInfo.Instance.GetUserItemLevelMax(3));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MergeEffectUI>());

        EngineLoop.Reset();
        OpenBoard();
        Assert.Equal(new[] { (Slot(1), 2, PlayerEffectType.Width), (Slot(2), 4, PlayerEffectType.Recover) },
            Pieces.Select(p => (p.transform.position, p.level, p._effectType)));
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

        SlotDataMgr.Instance.AddNewSlot();
        EngineLoop.Frames(2);
        Assert.Equal(4, places.Cast<Transform>().Count(t => t != null));
        Assert.Equal(new[] { Slot(0), Slot(2) }, Pieces.Select(p => p.transform.position));
        Assert.Equal("100,-100#300,-100#500,-100#100,-300", GamePlayerInfo.Instance.MergeSlotPosList);

        SlotDataMgr.Instance.CreateNewSlotByNum(5);
        EngineLoop.Frames(2);
        Assert.Equal(5, places.Cast<Transform>().Count(t => t != null));
        Assert.Equal(new[] { Slot(0), Slot(2) }, Pieces.Select(p => p.transform.position));
    }
}
