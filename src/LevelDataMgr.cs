/*
 * Holds the parsed JSON layout for every level named in the CSV table and tracks which level is
 * current. The CSV row (CurrentLevelCsvData) and the layout (currentLevelData) are kept in step
 * through LevelDataName. The start, end and spring queries read the layout. Chapter lookups go
 * through GameGlobal.CurrentLevelID and the chapter lists of LevelDataManagerCsv.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class LevelDataMgr
{
    private BBBLevelData currentLevelData;

    /// <summary>
    /// 当前Level CsvData
    /// </summary>
    public LevelDataCsv CurrentLevelCsvData;

    public static LevelDataMgr inst;
    /// <summary>
    /// First access runs Intial, which enumerates LevelDataManagerCsv's dictionary at once, so that
    /// manager must already be initialised.
    /// </summary>
    public static LevelDataMgr instance
    {
        get
        {
            return inst != null ? inst : (inst = new LevelDataMgr());
        }
    }
    public LevelDataMgr()
    {
        Intial();
    }
    public void Intial()
    {
        foreach (var item in LevelDataManagerCsv.instance.GetLevelDataList())
        {
            // Several rows may share a layout name; each name is read and parsed only once.
            if (!levelDataList.ContainsKey(item.Value.LevelDataName))
            {
                AddDataToList(item.Value.LevelDataName);
            }
        }
    }

    private Dictionary<string, BBBLevelData> levelDataList = new Dictionary<string, BBBLevelData>();
    private void AddDataToList(string levelName)
    {
        BBBLevelData mLevelData = ReadLevelData(levelName);
        levelDataList.Add(levelName, mLevelData);
    }
    public void SetCurrentLevelDataByLevelName(string levelName)
    {
        // An unknown name leaves the current layout unchanged.
        foreach (var item in levelDataList)
        {
            if (levelName == item.Key)
            {
                currentLevelData = item.Value;
            }
        }
    }
    public BBBLevelData ReadLevelData(string dataName)
    {
        string aLevelJson = TxtWriteAndRead.ReadTxtByResources(dataName);
        BBBLevelData mLevelData = JsonConvert.DeserializeObject<BBBLevelData>(aLevelJson);
        return mLevelData;
    }

    /// <summary>
    /// Returns the position of the first StartPoint unit, or zero when there is none.
    /// </summary>
    public Vector3 GetCurrentLevelStartPos()
    {
        if (currentLevelData == null)
        {
            Debug.LogError("currentLevelData is null -----------------------");
            return Vector3.zero;
        }
        foreach (var item in currentLevelData.units)
        {
            if (item.componentType == LevelComponentType.StartPoint)
            {
                return item.Position;
            }
        }
        return Vector3.zero;
    }

    public Vector3 GetCurrentLevelEndPos()
    {
        // With no layout this returns (999, 999, 999); a layout without an EndPoint returns zero.
        if (currentLevelData == null)
        {
            Debug.LogError("currentLevelData is null -----------------------");
            return new Vector3(999, 999, 999);
        }
        foreach (var item in currentLevelData.units)
        {
            if (item.componentType == LevelComponentType.EndPoint)
            {
                return item.Position;
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// The two lists are parallel: entry i of each describes the same Spring. Both stay empty when
    /// no layout is set.
    /// </summary>
    public void GetCurrentLevelSpringPosAndRotateList(out List<Vector3> posList, out List<Vector3> rotateList)
    {
        posList = new List<Vector3>();
        rotateList = new List<Vector3>();
        if (currentLevelData == null)
        {
            Debug.LogError("currentLevelData is null -----------------------");
            return;
        }
        foreach (var item in currentLevelData.units)
        {
            if (item.componentType == LevelComponentType.Spring)
            {
                posList.Add(item.Position);
                rotateList.Add(item.EulerAngles);
            }
        }
    }

    /// <summary>
    /// 更换LevelData
    /// </summary>
    public void ChangeCurrentLevelCsvDataByIndex(int index)
    {
        // The chapter is taken from CurrentLevelID before it is overwritten, so the index selects
        // within the player's current chapter. For example, index 0 while in chapter 2 picks the
        // first entry of Chapter2LevelList.
        CurrentLevelCsvData = GetCurrentChapterDataList()[index];
        GameGlobal.CurrentLevelID = CurrentLevelCsvData.ID;
        SetCurrentLevelDataByLevelName(CurrentLevelCsvData.LevelDataName);
    }

    /// <summary>
    /// 获得当前LevelCsvData
    /// </summary>
    public LevelDataCsv GetCurentLevelCsvData()
    {
        // Falls back to the row with key 1 when no level has been chosen yet.
        if (CurrentLevelCsvData == null)
            CurrentLevelCsvData = LevelDataManagerCsv.instance.GetLevelDataList()[1];
        if (CurrentLevelCsvData == null)
            Debug.LogError("CurrentLevelCsvData is null");
        return CurrentLevelCsvData;
    }

    public List<LevelDataCsv> GetCurrentChapterDataList()
    {
        int levelId = 0;
        // An ID of 0 means no level is selected, so the player's furthest playable level decides
        // the chapter.
        if (GameGlobal.CurrentLevelID == 0)
        {
            levelId = GamePlayerInfo.Instance.PlayerMaxCanPlayLevel;
        }
        else
        {
            levelId = GameGlobal.CurrentLevelID;
        }
        int chapterNum = LevelDataManagerCsv.instance.GetLevelDataList()[levelId].Chapter;

        List<LevelDataCsv> temp = new List<LevelDataCsv>();
        switch (chapterNum)
        {
            case 1:
                // Returns the manager's own list, not a copy; a chapter outside 1 to 3 gets a new
                // empty list.
                temp = LevelDataManagerCsv.instance.Chapter1LevelList;
                break;
            case 2:
                temp = LevelDataManagerCsv.instance.Chapter2LevelList;
                break;
            case 3:
                temp = LevelDataManagerCsv.instance.Chapter3LevelList;
                break;
            default:
                break;
        }
        return temp;
    }
    /// <summary>
    /// 重置当前LevelData
    /// </summary>
    public void ResetCurrentData()
    {
        // Selects the furthest playable level and syncs the global ID and the layout to it.
        CurrentLevelCsvData = LevelDataManagerCsv.instance.GetLevelDataList()[GamePlayerInfo.Instance.PlayerMaxCanPlayLevel];
        GameGlobal.CurrentLevelID = CurrentLevelCsvData.ID;
        SetCurrentLevelDataByLevelName(CurrentLevelCsvData.LevelDataName);
    }
}
