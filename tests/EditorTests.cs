/*
 * Drives the runtime scene editor through its scene, menu commands and window buttons. PlayEditor
 * loads the Editor scene and runs one frame so GS2 and the editor are up; Open runs a menu command
 * and one more frame, then finds the window's panel; Row picks a list button by its shown text and
 * fails unless exactly one matches. The tests open configs, save and reload scene layouts, read
 * the option lists, edit a config's list and open each menu window.
 */
using System;
using System.Linq;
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

    /// <summary>
    /// The pName of the shipped config whose uName is "Player", as asserted further down.
    /// </summary>
    const string PlayerPName = "39ceca75-8f40-4511-80c4-f79047d26e4e";
    /// <summary>
    /// The pName of the shipped config shown as "Joystick".
    /// </summary>
    const string JoystickPName = "dbe96ef9-27bd-4e50-9472-6e783dd31d04";

    /// <summary>Scene Editor as the start plays it: its first frame starts GS2 and opens the editor.</summary>
    static GameObject PlayEditor()
    {
        // A new process: no listener is left from an earlier run.
        GS2EditorEventCenter.GameCDSelectCD = null;
        EngineLoop.LoadFirstScene("Editor");
        // One frame runs the scene's first start, after which the editor's copy is found by its
        // clone name.
        EngineLoop.Frames(1);
        return GameObject.Find("GS2Editor(Clone)");
    }

    /// <summary>Runs a menu command and gives the panel of the window it opened, once the window has started.</summary>
    static T Open<T>(Action menuCommand) where T : Component
    {
        menuCommand();
        // One frame lets the new window's components start before the panel is looked up;
        // FindObjectOfType returns a single instance, so this assumes one window of that type.
        EngineLoop.Frames(1);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The row of a list window that shows the name.</summary>
    static Button Row(Component list, string name) => list.GetComponentsInChildren<Button>().Single(b => b.GetComponentInChildren<Text>().text == name);

    [Fact]
    public void OpeningAUnitConfigPlacesOneUnitWhoseAffectsDoNotStartInTheEditor()
    {
        PlayEditor();
        ShooterEditPanel shooter = Open<ShooterEditPanel>(SceneWinRegister.ShowCDInfoWin);
        var errors = new System.Collections.Generic.List<string>();
        // Errors, exceptions and asserts are gathered; plain logs and warnings are let through.
        Application.LogCallback onLog = (text, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(text); };
        Application.logMessageReceived += onLog;
        Row(shooter.cdListPanel, "Player").Press();
        EngineLoop.Frames(3);
        // Unhooked before asserting, since logMessageReceived is a static event and would
        // otherwise keep adding to this list.
        Application.logMessageReceived -= onLog;

        // Single fails unless pressing the row placed exactly one unit.
        Assert.Equal(PlayerPName, FieldManager.Instance.units.Single().unitPName);
        Assert.Empty(errors);
    }

    [Fact]
    public void TheOpenedUnitIsSavedAndComesBackListedInSceneCDWin()
    {
        PlayEditor();
        // Pressing a row in the config window places that unit in the scene, which the save below
        // records.
        Row(Open<ShooterEditPanel>(SceneWinRegister.ShowCDInfoWin).cdListPanel, "Spring").Press();
        Open<SceneMgrPanel>(SceneWinRegister.ShowGameToolsWin).SaveBtn.Press();
        // Resetting the loop and registering the scenes again begins a fresh run of the editor, so
        // what Load finds must come from the saved file.
        EngineLoop.Reset();
        Player.RegisterScenes();
        PlayEditor();

        Open<SceneMgrPanel>(SceneWinRegister.ShowGameToolsWin).LoadBtn.Press();
        Assert.Equal("Spring", FieldManager.Instance.units.Single().baseConfigData.uName);
        Assert.NotNull(Row(Open<SceneListPanel>(SceneWinRegister.ShowSceneCDWin), "Spring"));
    }

    [Fact]
    public void GameCDWinListsTheConfigsAndItsRowOpensOneInTheOpenCDInfoWinOnly()
    {
        GameObject editor = PlayEditor();
        ShooterEditPanel shooter = Open<ShooterEditPanel>(SceneWinRegister.ShowCDInfoWin);
        SceneWinRegister.ShowGameCDWin();
        CDListPanel list = editor.transform.Find(SceneWinRegister.GameCDWin).GetComponentInChildren<CDListPanel>();
        // Each Text under the list is one row's label, in the order of the config dictionary's
        // values, so the list shows every config once and nothing else.
        Assert.Equal(ConfigDataManager.Instance.cds.Values.Select(c => c.uName), list.GetComponentsInChildren<Text>().Select(t => t.text));

        Row(list, "Spring").Press();
        Assert.Equal("Spring", shooter.titleText.text);
        // After Close the info window is inactive; the next row press neither reopens it nor
        // changes its title, which stays "Spring".
        shooter.Close.Press();
        Assert.False(shooter.gameObject.activeSelf);
        Row(list, "Player").Press();
        Assert.Equal("Spring", shooter.titleText.text);
    }

    [Fact]
    public void SceneEditorStartsGS2InEditModeAndOpensTheEditorWithItsWindows()
    {
        // With the configs cleared first, finding "Player" after the editor starts shows that the
        // start loads the configs itself.
        ConfigDataManager.Instance.cds.Clear();

        GameObject editor = PlayEditor();
        Assert.Equal("Player", ConfigDataManager.Instance.GetUnitData(PlayerPName).uName);
        Assert.True(IOC.Resolve<IRuntimeEditor>().IsOpened);
        SceneWinRegister.ShowGameCDWin();
        Assert.NotNull(editor.transform.Find(SceneWinRegister.GameCDWin));
    }

    [Fact]
    public void TheSavedSceneLayoutComesBackAsTheSameUnitsWithTheEditedConfigs()
    {
        PlayEditor();
        SceneMgrPanel tools = Open<SceneMgrPanel>(SceneWinRegister.ShowGameToolsWin);
        // The loaded config object is changed in place, so the save below writes the edited name.
        UnitConfigData player = (UnitConfigData)ConfigDataManager.Instance.GetUnitData(PlayerPName);
        player.uName = "Edited";
        GameObject a = null, b = null;
        // a and b are used right after these calls, so the callbacks must run before CreateUnit
        // returns.
        GS2System.CreateUnit(null, player, 1, go => a = go);
        GS2System.CreateUnit(null, new UnitConfigData { uName = "Box" }, 1, go => b = go);
        a.transform.position = new Vector3(1, 2, 3);
        b.transform.rotation = Quaternion.Euler(0, 90, 0);

        tools.SaveBtn.Press();
        // The next run of the editor.
        EngineLoop.Reset();
        Player.RegisterScenes();
        PlayEditor();
        // The edited name survives the restart, so the save writes the configs as well as the
        // layout.
        Assert.Equal("Edited", ConfigDataManager.Instance.GetUnitData(PlayerPName).uName);

        Open<SceneMgrPanel>(SceneWinRegister.ShowGameToolsWin).LoadBtn.Press();
        Unit[] units = FieldManager.Instance.units.ToArray();
        // Units come back in the order they were created, each named after its config's uName.
        Assert.Equal(new[] { "Edited", "Box" }, units.Select(u => u.name));
        Assert.Equal(PlayerPName, units[0].unitPName);
        // 3 is the cur value the shipped Player config gives, as in the GS2 tests.
        Assert.Equal(3, units[0].GetAffect<AttrVHAffect>().cur);
        Assert.Equal(new Vector3(1, 2, 3), units[0].transform.position);
        // Compared to three decimals because the angle is read back from a quaternion.
        Assert.Equal(90, units[1].transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void PlayLeavesTheEditorForTheGame()
    {
        PlayEditor();
        Open<SceneMgrPanel>(SceneWinRegister.ShowGameToolsWin).PlayBtn.Press();
        EngineLoop.Frames(1);
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The editor object is gone once the Game scene is active.
        Assert.Null(GameObject.Find("GS2Editor(Clone)"));
    }

    [Fact]
    public void OptionListsOfferTheUnitsAndEveryAffectConfigTypeWithADemoShooter()
    {
        ConfigDataManager.Instance.LoadAllConfigData();
        var units = SelectRTOptionHelp.GetAllUnitPName();
        // The first option is the "none" choice; one option per config follows, giving cds.Count +
        // 1.
        Assert.Equal("none", units[0].value);
        Assert.Contains(units, o => (string)o.value == PlayerPName && o.text == "Player");
        Assert.Equal(ConfigDataManager.Instance.cds.Count + 1, units.Count);

        // The options pair a config type's name with a new instance of that type.
        var affects = ((SelectRTOptionWindowParam)SelectRTOptionHelp.GetAffectCDs()).options;
        Assert.IsType<SlingshotControlCD>(affects.Single(o => o.text == "SlingshotControlCD").value);
        Assert.IsType<CollectAffectCD>(affects.Single(o => o.text == "CollectAffectCD").value);
        // The base config types themselves are not offered.
        Assert.DoesNotContain(affects, o => o.text == "UnitConfigData" || o.text == "AffectConfigData" || o.text == "BaseConfigData");
        var shooter = (ShooterCommonAffectCD)affects.Single(o => o.text == "ShooterCommonAffectCD").value;
        // The shooter option comes filled as a demo: branches at 30 and -30 and a bullet unit with
        // a life time and a line move.
        Assert.Equal(new float[] { 30, -30 }, shooter.branchs);
        Assert.Equal(new[] { typeof(LifeTimeAffectCD), typeof(LineMoveAffectCD) }, shooter.bulletUnit.cds.Select(c => c.GetType()));
    }

    [Fact]
    public void UnitOptionsLeaveOutTheAffectConfigsOfTheConfigData()
    {
        ConfigDataManager.Instance.LoadAllConfigData();
        var life = new LifeTimeAffectCD { uName = "Life" };
        ConfigDataManager.Instance.cds[life.pName] = life;

        var units = SelectRTOptionHelp.GetAllUnitPName();
        // With N configs loaded there are N + 1 options; adding the affect config makes cds hold N
        // + 1 while the options stay N + 1, so the added affect config is left out.
        Assert.Equal(ConfigDataManager.Instance.cds.Count, units.Count);
        // Even the first choice carries the text "none" as its value, so no option is null.
        Assert.All(units, o => Assert.NotNull(o.value));
    }

    [Fact]
    public void ConfigListOpensAConfigWhoseListEditorAddsAnElementOfTheChosenTypeAndItsPanelDeletesIt()
    {
        PlayEditor();
        ShooterEditPanel shooter = Open<ShooterEditPanel>(SceneWinRegister.ShowCDInfoWin);
        UnitConfigData unit = (UnitConfigData)ConfigDataManager.Instance.GetUnitData(JoystickPName);
        Row(shooter.cdListPanel, "Joystick").Press();
        Assert.Equal("Joystick", shooter.titleText.text);
        // The list editor sits in the info panel's content; its only toggle, counting inactive
        // ones, expands it.
        ListVHEditor list = shooter.cdInfoListPanel.cdInfoPanel.content.GetComponentInChildren<ListVHEditor>();
        Toggle expander = list.GetComponentsInChildren<Toggle>(true).Single();
        expander.isOn = true;

        Dropdown types = list.GetComponentInChildren<Dropdown>(true);
        Assert.Contains(types.options, o => o.text == "AffectConfigData");
        Assert.DoesNotContain(types.options, o => o.text == "BaseConfigData" || o.text == "UnitConfigData");
        // Setting the dropdown's value by index adds a new element of the chosen type to the
        // config's list; Single expects Joystick's list to have been empty before.
        types.value = types.options.FindIndex(o => o.text == "SlingshotControlCD");
        Assert.IsType<SlingshotControlCD>(unit.cds.Single());
        CDInfoPanel panel = list.GetComponentsInChildren<CDInfoPanel>(true).Single();
        // The element's panel edits the very object held in the list.
        Assert.Same(unit.cds[0], panel.m_converter);
        Assert.Equal("SlingshotControlCD", panel.titleText.text);

        panel.deleteBtn.Press();
        Assert.Empty(unit.cds);
    }

    [Fact]
    public void ConfigNameLookupSetsTheShownNameOnlyForAKnownConfig()
    {
        ConfigDataManager.Instance.LoadAllConfigData();
        string name = PlayerPName;
        // True, and the shown name is written into name, here replacing the pName with "Player".
        Assert.True(GS2EditorIOC.CDPName2UName(name, ref name));
        Assert.Equal("Player", name);
        // An unknown pName gives false and leaves name as it was.
        Assert.False(GS2EditorIOC.CDPName2UName("unknown", ref name));
        Assert.Equal("Player", name);
    }

    [Fact]
    public void EditorScalesItsUIAndEachMenuCommandOpensItsOwnWindow()
    {
        GameObject editor = PlayEditor();

        // UI, handles and scene gizmo are all scaled by 2.
        Assert.Equal(2f, IOC.Resolve<IRTEAppearance>().UIScaler.scaleFactor);
        Assert.Equal(2f, IOC.Resolve<IRuntimeHandlesComponent>().HandleScale);
        Assert.Equal(2f, IOC.Resolve<IRuntimeHandlesComponent>().SceneGizmoScale);

        var commands = MenuCreator.GetCommands();
        // Each row pairs a menu path with the name of the window it creates under the editor.
        string[,] menus = { { "MenuWindow/GameCDWin", "GameCDWin" }, { "MenuWindow/SceneCD", "SceneCDWin" },
            { "MenuWindow/GameToolsWin", "SceneToolsWin" }, { "MenuWindow/GameTransWin", "GameTransWin" }, { "MenuWindow/CDInfoWin", "CDInfoWin" } };
        for (int i = 0; i < menus.GetLength(0); i++)
        {
            commands[menus[i, 0]]();
            Transform window = editor.transform.Find(menus[i, 1]);
            Assert.NotNull(window);
            // The window's first child is its instantiated prefab, named after the window with
            // "(Clone)".
            Assert.Equal(menus[i, 1] + "(Clone)", window.GetChild(0).name);
        }
    }

    [Fact]
    public void WindowsAreRegisteredOnlyOnceTheEditorIsOpened()
    {
        // The shipped editor comes inactive: StartGS2Editor activates its copy.
        GameObject editor = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GS2Editor"));
        RuntimeEditor rte = editor.GetComponent<RuntimeEditor>();
        // Closed before activation, so the first window request reaches an editor that is not
        // open.
        rte.IsOpened = false;
        editor.SetActive(true);

        SceneWinRegister.ShowSceneCDWin();
        // While the editor is closed the request creates nothing.
        Assert.Null(editor.transform.Find(SceneWinRegister.SceneCDWin));

        rte.IsOpened = true;
        SceneWinRegister.ShowSceneCDWin();
        Assert.NotNull(editor.transform.Find(SceneWinRegister.SceneCDWin));
    }
}
