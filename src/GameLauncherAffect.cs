/*
 * Boots the game when the affect starts. It initialises table data, loads the item, level and
 * merge-slot CSV files, resets the level data, logs in and turns effects on. A timer chain then
 * runs one step at a time. After 0.01 s, LoadMap loads the level map and spawns MainUI. One second
 * later, MainUI's second child is shown. One second after that, the loading screen is destroyed.
 */
using UnityEngine;
using GS2;

/// <summary>
/// 游戏启动
/// </summary>
public class GameLauncherAffect : AffectBase
{
    public override void InitialAffectCData(AffectConfigData cData)
    {
        base.InitialAffectCData(cData);

        GameLauncherCD cd = cData as GameLauncherCD;
        // A wrong config type is only logged, and setup carries on.
        if (cd == null)
        {
             Debug.LogError(" configData 类型不对");
        }
    }

    public override void Initial(AffectData msg)
    {
        base.Initial(msg);


        Debug.Log("GameLauncherAffect Initial----------------------------------------------------------- ");

        Tables.ModelManager.Instance.InitSystemData("");

        //csv配置相关
        CsvConfigDataManager.Instance.loadLocalCsvFile("Item", typeof(RacketItemDataManagerCsv));
        RacketItemDataManagerCsv.instance.SetListData();

        //地图csv导入
        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));
        LevelDataManagerCsv.instance.SetListData();

        //碰撞点 CSV
        CsvConfigDataManager.Instance.loadLocalCsvFile("MergeSlot", typeof(MergeSlotDataManagerCsv));


        LevelDataMgr.instance.ResetCurrentData();

        // The short delay moves map loading into a later timer tick, after login has been started.
        vp_Timer.In(0.01f, LoadMap);
        GameLogin login = new GameLogin();
        login.Login();


        GamePlayerInfo.Instance.EffectSwitch = 1;

    }

    void LoadMap()
    {
        LevelResManager.instance.LoadLevelMap();
        GS2Runner.LoadPrefab("MainUI",
            (obj) => {
                GameObject.Instantiate(obj);
            }
        );
        vp_Timer.In(1, LoadSelectLevelUI); 

    }
    void LoadSelectLevelUI()
    {
        if (MainUI.Instance)
        {

            MainUI.Instance.transform.GetChild(1).gameObject.SetActive(true);
        }
        vp_Timer.In(1, DestroyLoading);
    }

    /// <summary>
    /// 销毁 LodingUI
    /// </summary>
    void DestroyLoading()
    {
        if (LoadingUI.Instance)
        {
            LoadingUI.Instance.DestroyLoadingUI();
        }
    }



}
