/*
 * Drives an editor panel for unit configs. Start registers the static Instance, refreshes the
 * config list and hooks three toggles, each of which shows or hides its panel. While the panel is
 * enabled, a GameCDSelectCD event opens the selected config in the info list. If that config is a
 * UnitConfigData, it becomes CurCD and is spawned at the origin, and the title follows CurCD.
 * Close and Save both write all config data; Close also hides the panel.
 */
using GS2;
using UnityEngine;
using UnityEngine.UI;
using GS2.UI;

public class ShooterEditPanel : MonoBehaviour
{
	public const string DefautGunName = "11UnitPistal";
	public Button Close;
	public GS2.UI.CDInfoPanelList cdInfoListPanel;
	public GameObject cdListPanelGo;
	public CDListPanel cdListPanel;
	public SceneListPanel sceneListPanel;
	public SceneMgrPanel sceneMgrPanel;

	public Text titleText;

	public Toggle ShowCDListPanel;
	public Toggle ShowScenePanel;
	public Toggle ShowSceneMgrPanel;
	UnitConfigData curCD;
	/// <summary>
	/// Set in Start. GetUIRoot dereferences it, so calling GetUIRoot before any panel's Start
	/// throws.
	/// </summary>
	public static ShooterEditPanel Instance;

	public UnitConfigData CurCD
	{
		get
		{
			return curCD;
		}
	}
	void Start()
	{
		Instance = this;
		Refresh();
		InitialToggle();
	}
	void OnEnable()
	{
		// Subscribing here and removing in OnDisable means a hidden panel ignores selections.
		GS2EditorEventCenter.GameCDSelectCD += OpenCDInfoPanel;
	}
	void OnDisable()
	{
		GS2EditorEventCenter.GameCDSelectCD -= OpenCDInfoPanel;
	}
	void InitialToggle()
	{
		if (ShowCDListPanel != null)
		{
			ShowCDListPanel.onValueChanged.AddListener(OnShowCDListPanel);

		}
		if (ShowScenePanel != null)
		{
			ShowScenePanel.onValueChanged.AddListener(OnToggleScenePanel);
		}
		if (ShowSceneMgrPanel != null)
		{
			ShowSceneMgrPanel.onValueChanged.AddListener(OnToggleSceneMgrPanel);
		}
	}
	void OnShowCDListPanel(bool isShow)
	{
		if (cdListPanelGo != null)
		{
			cdListPanelGo.gameObject.SetActive(isShow);
			if (isShow)
			{
				cdListPanel.Refresh();
			}
		}
	}
	void OnToggleScenePanel(bool isShow)
	{
		if (sceneListPanel != null)
		{
			sceneListPanel.gameObject.SetActive(isShow);
			if (isShow)
			{
				sceneListPanel.Refresh();
			}
		}
	}
	void OnToggleSceneMgrPanel(bool isShow)
	{
		if (sceneMgrPanel != null)
		{
			sceneMgrPanel.gameObject.SetActive(isShow);
		}
	}
	public void Refresh()
	{
		if (cdListPanel != null)
		{
			cdListPanel.Refresh();
		}
	}

	public static Transform GetUIRoot()
	{
		return Instance.transform.parent;
	}
	public void OpenCDInfoPanel(BaseConfigData cd)
	{
		cdInfoListPanel.SetCD(cd);
		// A non-unit config is still shown in the info panel, but CurCD keeps its previous value
		// and the title reflects that value.
		if (!(cd is UnitConfigData))
		{
			Debug.Log(" 只接受 unitConfigData");
		}
		else
		{
			curCD = cd as UnitConfigData;

			CreateUnit(cd, Vector3.zero);
		}
		RefreshTitle();
	}
	void RefreshTitle()
	{
		if (curCD != null)
		{
			titleText.text = curCD.uName;
		}
		else
		{
			titleText.text = GS2Runner.GetTranslation("none");
		}
	}
	public void OnCDValueChanged()
	{
		RefreshTitle();
	}
	public void CreateUnit(BaseConfigData cd, Vector3 pos)
	{
		SceneEditorMgr.Instance.CreateUnit(cd as UnitConfigData, go => go.transform.position = pos);
	}
	public void OnCloseBtn()
	{
		ConfigDataManager.Instance.SaveAllConfigData();
		gameObject.SetActive(false);
	}
	public void OnSaveBtn()
	{
		ConfigDataManager.Instance.SaveAllConfigData();

	}

}
