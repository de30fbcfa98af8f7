using System;
using System.Linq;
using System.Reflection;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using Battlehub.RTHandles;
using Battlehub.UIControls.MenuControl;
using GS2;
using GS2.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : WorldTest
{
    // The editor saves the configs over the shipped file: each test has its own copy.
    public EditorTests() { CopyAssets(); }

    static readonly Type[] UIParts = { typeof(Button), typeof(Toggle), typeof(Dropdown), typeof(Text), typeof(RawImage), typeof(InputField), typeof(Transform), typeof(GameObject) };

    /// <summary>A panel prefab whose UI fields each get a child part of their own.</summary>
    static T Panel<T>() where T : Component
    {
        GameObject go = EngineLoop.CreatePrefab(typeof(T).Name);
        T panel = go.AddComponent<T>();
        for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => UIParts.Contains(f.FieldType)))
            {
                GameObject part = EngineLoop.CreatePrefab(f.Name);
                part.transform.SetParent(go.transform, false);
                f.SetValue(panel, f.FieldType == typeof(GameObject) ? part : f.FieldType == typeof(Transform) ? part.transform : part.AddComponent(f.FieldType));
            }
        return panel;
    }

    [Fact]
    public void SceneEditorStartsGS2InEditModeAndOpensTheEditorWithItsWindows()
    {
        GameObject editor = EngineLoop.CreatePrefab("GS2Editor");
        editor.AddComponent<RuntimeEditor>();
        editor.AddComponent<SceneWinRegister>();
        EngineLoop.RegisterAsset("GS2Editor", editor);
        ConfigDataManager.Instance.cds.Clear();

        EngineLoop.LoadFirstScene("Editor");
        EngineLoop.Frames(1);
        Assert.Equal("Player", ConfigDataManager.Instance.GetUnitData(GS2Tests.PlayerPName).uName);
        SceneWinRegister.ShowGameCDWin();
        Assert.NotNull(GameObject.Find("GS2Editor(Clone)").transform.Find(SceneWinRegister.GameCDWin));
    }

    [Fact]
    public void TheSavedSceneLayoutComesBackAsTheSameUnitsWithTheEditedConfigs()
    {
        GS2Tests.StartGS2();
        UnitConfigData player = (UnitConfigData)ConfigDataManager.Instance.GetUnitData(GS2Tests.PlayerPName);
        player.uName = "Edited";
        GameObject a = null, b = null;
        GS2System.CreateUnit(null, player, 1, go => a = go);
        GS2System.CreateUnit(null, new UnitConfigData { uName = "Box" }, 1, go => b = go);
        a.transform.position = new Vector3(1, 2, 3);
        b.transform.rotation = Quaternion.Euler(0, 90, 0);

        SceneMgrPanel.SaveSceneData();
        // The next run of the editor.
        EngineLoop.Reset();
        GS2Tests.StartGS2();
        Assert.Equal("Edited", ConfigDataManager.Instance.GetUnitData(GS2Tests.PlayerPName).uName);

        SceneMgrPanel.LoadSceneData();
        Unit[] units = FieldManager.Instance.units.ToArray();
        Assert.Equal(new[] { "Edited", "Box" }, units.Select(u => u.name));
        Assert.Equal(GS2Tests.PlayerPName, units[0].unitPName);
        Assert.Equal(3, units[0].GetAffect<AttrVHAffect>().cur);
        Assert.Equal(new Vector3(1, 2, 3), units[0].transform.position);
        Assert.Equal(90, units[1].transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void OptionListsOfferTheUnitsAndEveryAffectConfigTypeWithADemoShooter()
    {
        ConfigDataManager.Instance.LoadAllConfigData();
        var units = SelectRTOptionHelp.GetAllUnitPName();
        Assert.Equal("none", units[0].value);
        Assert.Contains(units, o => (string)o.value == GS2Tests.PlayerPName && o.text == "Player");
        Assert.Equal(ConfigDataManager.Instance.cds.Count + 1, units.Count);

        var affects = ((SelectRTOptionWindowParam)SelectRTOptionHelp.GetAffectCDs()).options;
        Assert.IsType<SlingshotControlCD>(affects.Single(o => o.text == "SlingshotControlCD").value);
        Assert.IsType<CollectAffectCD>(affects.Single(o => o.text == "CollectAffectCD").value);
        Assert.DoesNotContain(affects, o => o.text == "UnitConfigData" || o.text == "AffectConfigData" || o.text == "BaseConfigData");
        var shooter = (ShooterCommonAffectCD)affects.Single(o => o.text == "ShooterCommonAffectCD").value;
        Assert.Equal(new float[] { 30, -30 }, shooter.branchs);
        Assert.Equal(new[] { typeof(LifeTimeAffectCD), typeof(LineMoveAffectCD) }, shooter.bulletUnit.cds.Select(c => c.GetType()));
    }

    [Fact]
    public void ListEditorAddsAnElementOfTheChosenConfigTypeAndItsPanelDeletesIt()
    {
        RuntimeEditor rte = new GameObject("GS2Editor").AddComponent<RuntimeEditor>();
        rte.EditorsMap.AddMapping(typeof(BaseConfigData), Panel<CDInfoPanel>().gameObject, true);
        ListVHEditor list = UnityEngine.Object.Instantiate(Panel<ListVHEditor>());
        UnitConfigData unit = new UnitConfigData();
        list.Init(unit, unit, typeof(UnitConfigData).GetField("cds"));
        Toggle expander = list.GetComponentsInChildren<Toggle>(true).Single();
        expander.isOn = true;

        Dropdown types = list.GetComponentInChildren<Dropdown>(true);
        types.value = types.options.FindIndex(o => o.text == "SlingshotControlCD");
        Assert.IsType<SlingshotControlCD>(unit.cds.Single());
        CDInfoPanel panel = list.GetComponentsInChildren<CDInfoPanel>(true).Single();
        Assert.Same(unit.cds[0], panel.m_converter);
        Assert.Equal("SlingshotControlCD", panel.titleText.text);

        panel.deleteBtn.Press();
        Assert.Empty(unit.cds);
    }

    [Fact]
    public void PreviewZoomStaysWithinAThirdAndThreeTimesTheCameraSize()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        PreviewBulletPanel preview = UnityEngine.Object.Instantiate(Panel<PreviewBulletPanel>());
        preview.Initial();
        for (int i = 0; i < 20; i++) preview.zoomInBtn.Press();
        Assert.Equal(15, preview.previewCamera.orthographicSize);
        Assert.Equal("300%", preview.zoomText.text);
        for (int i = 0; i < 20; i++) preview.zoomOutBtn.Press();
        Assert.Equal(5f / 3, preview.previewCamera.orthographicSize, 4);
        preview.resetCamerBtn.Press();
        Assert.Equal("100%", preview.zoomText.text);
    }

    [Fact]
    public void ConfigNameLookupSetsTheShownNameOnlyForAKnownConfig()
    {
        ConfigDataManager.Instance.LoadAllConfigData();
        string name = GS2Tests.PlayerPName;
        Assert.True(GS2EditorIOC.CDPName2UName(name, ref name));
        Assert.Equal("Player", name);
        Assert.False(GS2EditorIOC.CDPName2UName("unknown", ref name));
        Assert.Equal("Player", name);
    }

    [Fact]
    public void EditorScalesItsUIAndEachMenuCommandOpensItsOwnWindow()
    {
        GameObject editor = new GameObject("GS2Editor");
        editor.AddComponent<RuntimeEditor>();
        editor.AddComponent<UIScaleOverride>();
        editor.AddComponent<SceneWinRegister>();

        Assert.Equal(2f, IOC.Resolve<IRTEAppearance>().UIScaler.scaleFactor);
        Assert.Equal(2f, IOC.Resolve<IRuntimeHandlesComponent>().HandleScale);
        Assert.Equal(2f, IOC.Resolve<IRuntimeHandlesComponent>().SceneGizmoScale);

        var commands = MenuCreator.GetCommands();
        string[,] menus = { { "MenuWindow/GameCDWin", "GameCDWin" }, { "MenuWindow/SceneCD", "SceneCDWin" },
            { "MenuWindow/GameToolsWin", "SceneToolsWin" }, { "MenuWindow/GameTransWin", "GameTransWin" }, { "MenuWindow/CDInfoWin", "CDInfoWin" } };
        for (int i = 0; i < menus.GetLength(0); i++)
        {
            commands[menus[i, 0]]();
            Transform window = editor.transform.Find(menus[i, 1]);
            Assert.NotNull(window);
            Assert.Equal(menus[i, 1] + "(Clone)", window.GetChild(0).name);
        }
    }

    [Fact]
    public void WindowsAreRegisteredOnlyOnceTheEditorIsOpened()
    {
        GameObject editor = new GameObject("GS2Editor");
        RuntimeEditor rte = editor.AddComponent<RuntimeEditor>();
        rte.IsOpened = false;
        editor.AddComponent<SceneWinRegister>();

        SceneWinRegister.ShowSceneCDWin();
        Assert.Null(editor.transform.Find(SceneWinRegister.SceneCDWin));

        rte.IsOpened = true;
        SceneWinRegister.ShowSceneCDWin();
        Assert.NotNull(editor.transform.Find(SceneWinRegister.SceneCDWin));
    }
}
