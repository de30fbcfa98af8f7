/*
 * Registers five runtime-editor window types, each built from a prefab under
 * Resources/GS2EditorWin, and adds one menu command that opens each of them. Registration runs in
 * Awake and again each time the editor's IsOpenedChanged fires, but only while the editor is open.
 * OnDestroy removes the handler. Every descriptor is a non-dialog window limited to one instance,
 * with the Global sprite as its icon. The static menu commands resolve IWindowManager by
 * themselves and create windows by the same TypeName strings, so those types must already be
 * registered.
 */
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using Battlehub.UIControls.MenuControl;
using UnityEngine;

[MenuDefinition]
public class SceneWinRegister : MonoBehaviour {
    /// <summary>
    /// The same constant is passed as TypeName when registering and to CreateWindow, so a window
    /// opens only if the two strings match.
    /// </summary>
    public const string                     GameCDWin       = "GameCDWin";
    public const string                     SceneCDWin      = "SceneCDWin";
    public const string                     SceneToolsWin   = "SceneToolsWin";
    public const string                     GameTransWin    = "GameTransWin";
    public const string                     CDInfoWin       = "CDInfoWin";
    private      Battlehub.RTEditor.IRuntimeEditor m_editor;

    /// <summary>
    /// The handler is subscribed before the first call, so a later open still registers, while an
    /// editor that is already open registers at once.
    /// </summary>
    private void Awake() {
        m_editor                =   IOC.Resolve<IRuntimeEditor>();
        m_editor.IsOpenedChanged += RegisterWindows;
        RegisterWindows();
    }

    /// <summary>
    /// The null check covers an Awake that failed before m_editor was set.
    /// </summary>
    private void OnDestroy() {
        if (m_editor != null) m_editor.IsOpenedChanged -= RegisterWindows;
    }

    /// <summary>
    /// A change to the closed state is ignored here; each reopening registers all five windows
    /// again.
    /// </summary>
    private void RegisterWindows() {
        if (!m_editor.IsOpened) return;
        RegisterGameCDWin();
        RegisterSceneCD();
        RegisterSceneToolsWin();
        RegisterGameTransWin();
        RegisterCDInfoWin();
    }

    private void RegisterGameCDWin() {
        IOC.Resolve<IWindowManager>()
           .RegisterWindow(new CustomWindowDescriptor {
                IsDialog = false,
                TypeName = SceneWinRegister.GameCDWin,
                Descriptor = new WindowDescriptor {
                    Header        = "GameCD",
                    MaxWindows    = 1,
                    Icon          = Resources.Load<Sprite>("Global"),
                    ContentPrefab = Resources.Load<GameObject>("GS2EditorWin/GameCDWin")
                }
            });
    }

    /// <summary>
    /// The command is static, so the menu can call it without an instance of this component.
    /// </summary>
    [MenuCommand("MenuWindow/GameCDWin", false, false)]
    public static void ShowGameCDWin() {
        IOC.Resolve<IWindowManager>().CreateWindow(SceneWinRegister.GameCDWin);
    }

    private void RegisterSceneCD() {
        IOC.Resolve<IWindowManager>()
           .RegisterWindow(new CustomWindowDescriptor {
                IsDialog = false,
                TypeName = SceneWinRegister.SceneCDWin,
                Descriptor = new WindowDescriptor {
                    Header        = "SceneCD",
                    MaxWindows    = 1,
                    Icon          = Resources.Load<Sprite>("Global"),
                    ContentPrefab = Resources.Load<GameObject>("GS2EditorWin/SceneCDWin")
                }
            });
    }
    [MenuCommand("MenuWindow/SceneCD", false, false)]
    public static void ShowSceneCDWin() {
        IOC.Resolve<IWindowManager>().CreateWindow(SceneWinRegister.SceneCDWin);
    }

    /// <summary>
    /// Registered and opened under SceneToolsWin even though the menu entry and its show method say
    /// GameTools.
    /// </summary>
    void RegisterSceneToolsWin() {
        IOC.Resolve<IWindowManager>()
           .RegisterWindow(new CustomWindowDescriptor {
                IsDialog = false,
                TypeName = SceneWinRegister.SceneToolsWin,
                Descriptor = new WindowDescriptor {
                    Header        = "SceneTools",
                    MaxWindows    = 1,
                    Icon          = Resources.Load<Sprite>("Global"),
                    ContentPrefab = Resources.Load<GameObject>("GS2EditorWin/SceneToolsWin")
                }
            });
    }

    [MenuCommand("MenuWindow/GameToolsWin", false, false)]
    public static void ShowGameToolsWin() {
        IOC.Resolve<IWindowManager>().CreateWindow(SceneWinRegister.SceneToolsWin);
    }


    void RegisterGameTransWin() {
        IOC.Resolve<IWindowManager>()
           .RegisterWindow(new CustomWindowDescriptor {
                IsDialog = false,
                TypeName = SceneWinRegister.GameTransWin,
                Descriptor = new WindowDescriptor {
                    Header        = "GameTrans",
                    MaxWindows    = 1,
                    Icon          = Resources.Load<Sprite>("Global"),
                    ContentPrefab = Resources.Load<GameObject>("GS2EditorWin/GameTransWin")
                }
            });
    }
    [MenuCommand("MenuWindow/GameTransWin", false, false)]
    public static void ShowGameTransWin() {
        IOC.Resolve<IWindowManager>().CreateWindow(SceneWinRegister.GameTransWin);
    }

    /// <summary>
    /// Unlike the other windows, this one uses its type-name constant as the header text.
    /// </summary>
    void RegisterCDInfoWin() {
        IOC.Resolve<IWindowManager>()
           .RegisterWindow(new CustomWindowDescriptor {
                IsDialog = false,
                TypeName = SceneWinRegister.CDInfoWin,
                Descriptor = new WindowDescriptor {
                    Header        = SceneWinRegister.CDInfoWin,
                    MaxWindows    = 1,
                    Icon          = Resources.Load<Sprite>("Global"),
                    ContentPrefab = Resources.Load<GameObject>("GS2EditorWin/CDInfoWin")
                }
            });
    }

    [MenuCommand("MenuWindow/CDInfoWin", false, false)]
    public static void ShowCDInfoWin() {
        IOC.Resolve<IWindowManager>().CreateWindow(SceneWinRegister.CDInfoWin);
    }
}
