using UnityEngine;

/// <summary>
/// 主界面<br/>
/// Its child 1 is the level-select panel.
/// </summary>
public class MainUI : MonoBehaviour
{
    public static MainUI Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 打开选关界面
    /// </summary>
    public void LoadSelectLevelUI()
    {
        LevelResManager.instance.DestroyScene();
        LevelResManager.instance.LoadLevelMap();
        transform.GetChild(1).gameObject.SetActive(true);
    }

    public bool GetActiveState()
    {
        return gameObject.activeInHierarchy;
    }
}
