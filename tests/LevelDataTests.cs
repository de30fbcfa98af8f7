/*
 * Checks level data read from the shipped level CSV: the current level's start, end and spring
 * points, moving within a chapter, the chapter list, and a level exported from a scene and read
 * back. LoadLevels copies the CSV, loads it into the CSV manager, builds its list data, resets the
 * current level to 0 and installs a fresh LevelDataMgr as the shared instance. The steps run in
 * that order because each one reads what the step before it set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelDataTests : WorldTest
{
    static LevelDataMgr LoadLevels()
    {
        CopyShippedCsv();
        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));
        LevelDataManagerCsv.instance.SetListData();
        // Resetting to 0 gives each test the same starting level, and the chapter test depends on
        // it, because with id 0 the chapter list follows the max playable level instead.
        GameGlobal.CurrentLevelID = 0;
        return LevelDataMgr.inst = new LevelDataMgr();
    }

    [Fact]
    public void CurrentLevelGivesItsPointsAndSpringsAndMovesWithinTheChapter()
    {
        LevelDataMgr levels = LoadLevels();
        levels.ResetCurrentData();

        Assert.Equal(1, levels.GetCurentLevelCsvData().ID);
        Assert.Equal(Vector3.zero, levels.GetCurrentLevelStartPos());
        Assert.Equal(new Vector3(0, 0, 30), levels.GetCurrentLevelEndPos());
        levels.GetCurrentLevelSpringPosAndRotateList(out List<Vector3> pos, out List<Vector3> rot);
        Assert.Equal(new[] { new Vector3(-3, 0, 10), new Vector3(3, 0, 20) }, pos);
        Assert.Equal(new Vector3(0, 90, 0), rot[1]);

        // Index 1 selects the chapter's next entry, which sets GameGlobal.CurrentLevelID to 2 and
        // brings that level's own end point and three springs.
        levels.ChangeCurrentLevelCsvDataByIndex(1);
        Assert.Equal(2, GameGlobal.CurrentLevelID);
        Assert.Equal(new Vector3(0, 0, 40), levels.GetCurrentLevelEndPos());
        levels.GetCurrentLevelSpringPosAndRotateList(out pos, out rot);
        Assert.Equal(3, pos.Count);
    }

    [Fact]
    public void ChapterListFollowsTheCurrentLevelOrTheMaxPlayableOne()
    {
        LevelDataMgr levels = LoadLevels();

        GamePlayerInfo.Instance.PlayerMaxCanPlayLevel = 5;
        Assert.Equal(new[] { 5, 6 }, levels.GetCurrentChapterDataList().Select(l => l.ID).OrderBy(i => i));
        GameGlobal.CurrentLevelID = 3;
        Assert.Equal(new[] { 3, 4 }, levels.GetCurrentChapterDataList().Select(l => l.ID).OrderBy(i => i));
    }

    [Fact]
    public void ExportedLevelReadsBackThroughLevelDataMgr()
    {
        CopyAssets();
        GameObject root = new GameObject("Level");
        root.AddComponent<BBBLevelExport>().LevelName = "Exported";
        GameObject spring = new GameObject("Spring");
        spring.transform.SetParent(root.transform);
        spring.transform.position = new Vector3(1, 2, 3);
        spring.transform.eulerAngles = new Vector3(0, 30, 0);
        spring.AddComponent<LevelComponent>().data = new BBBUnitData { componentType = LevelComponentType.Spring, Name = "Spring" };
        // Three frames let the exporter write the level under its LevelName before ReadLevelData
        // looks it up.
        EngineLoop.Run(3);

        BBBLevelData data = LoadLevels().ReadLevelData("Exported");
        Assert.Equal("Exported", data.levelname);
        BBBUnitData unit = Assert.Single(data.units);
        Assert.Equal(LevelComponentType.Spring, unit.componentType);
        Assert.Equal(new Vector3(1, 2, 3), unit.Position);
        Assert.Equal(new Vector3(0, 30, 0), unit.EulerAngles);
    }
}
