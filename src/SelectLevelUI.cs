using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选关界面<br/>
/// Shows the wallet and the side rank panel (LF) of the current level; a level button makes its
/// level the current one.
/// </summary>
public class SelectLevelUI : MonoBehaviour
{
    public static SelectLevelUI Instance;
    public ListFrame LF;
    public Text goldText;
    public Text diamondText;
    /// <summary>
    /// The current chapter's levels, in chapter order.
    /// </summary>
    public Button[] levelBtns;

    private void Awake()
    {
        Instance = this;
        for (var i = 0; i < levelBtns.Length; i++)
        {
            var index = i;
            levelBtns[i].onClick.AddListener(() => SelectLevel(index));
        }
    }

    private void OnEnable()
    {
        UpdateGoldAndDiamond();
        LF.GetListFarme(GameGlobal.CurrentLevelID == 0 ? 1 : GameGlobal.CurrentLevelID);
    }

    private void SelectLevel(int index)
    {
        LevelDataMgr.instance.ChangeCurrentLevelCsvDataByIndex(index);
        LevelResManager.instance.DestroyScene();
        LevelResManager.instance.LoadLevelMap();
        LF.GetListFarme(GameGlobal.CurrentLevelID);
    }

    public void UpdateGoldAndDiamond()
    {
        goldText.text = BigIntegerUnitCsv.instance.Big2Str(BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Gold));
        diamondText.text = BigIntegerUnitCsv.instance.Big2Str(BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Diamond));
    }
}
