using Battlehub.RTCommon;
using Battlehub.RTEditor;
using Battlehub.RTHandles;
using Battlehub.UIControls.MenuControl;
using UnityEngine;
using Xunit;

public class EditorTests : WorldTest
{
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
