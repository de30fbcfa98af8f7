using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using AssetBundleFramework;
using Tables;
using UnityEngine;
using Xunit;

public class TablesTests : WorldTest
{
    /// <summary>Puts the CSV files that VersionFile.txt lists where the version check copies them.</summary>
    internal static void CopyShippedCsv()
    {
        string text = File.ReadAllText(Application.streamingAssetsPath + "/" + VersionConfig.VersionFileName);
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string file in VersionMgr.Parse(text).files.Keys)
            File.Copy(Application.streamingAssetsPath + "/" + file, Application.persistentDataPath + "/" + file);
    }

    [Fact]
    public void ModelManagerGivesTheShippedUpgradeRowById()
    {
        ModelManager.Instance.InitSystemData("");

        UpgradeModel tier = ModelManager.Instance.getModel<UpgradeModel>("Upgrade", 23);
        Assert.Equal(2, tier.type);
        Assert.Equal(3, tier.level);
        Assert.Equal(100, ModelManager.Instance.getModels<UpgradeModel>("Upgrade").Count);
        Assert.Equal(5, ModelManager.Instance.getModels<SlotItemModel>("SlotItem").Count);
    }

    [Fact]
    public void BigNumberTextRoundTripsOverTheShippedUnits()
    {
        CopyShippedCsv();
        CsvConfigDataManager.Instance.loadLocalCsvFile(BigIntegerUnitCsv.csvPath, typeof(BigIntegerUnitCsv));
        BigIntegerUnitCsv units = BigIntegerUnitCsv.instance;
        int count = units.GetShopDataList().Count;

        for (int i = 1; i < count - 1; i++)
        {
            BigInteger value = units.GetLiang(i) * 205 / 100;
            string text = units.Big2Str(value);
            Assert.Equal("2.05 " + units.GetShopDataList()[i].unitName, text);
            Assert.Equal(value, units.Str2Big(text));
        }
        Assert.Equal("9999", units.Big2Str(9999));
        Assert.Equal("maxvalue", units.Big2Str(units.GetLiang(count - 1)));
    }

    [Fact]
    public void CsvSkipsCommentsAndHeaderReadsQuotedCellsAndLastDuplicateWins()
    {
        Directory.CreateDirectory(Persistent);
        File.WriteAllText(Path.Combine(Persistent, "Level.csv"),
            "ID,Chapter,OrderId,ChapterName,LevelDataName,PicName,MergeSlotUnlock,TimeRates,RankedTime,GoldRates,GoldVaue,PreItemRates,Timeinterval,NeedNum,TotalNum\r\n" +
            "#编号,章节\r\n" +
            ",,,\r\n" +
            "7,1,1,a,First,p,3,\"1,2,3,4,5\",40,\"5,4,3,2,1\",10,\"1,1\",5,10,100\r\n" +
            "7,2,1,\"say \"\"hi\"\",\nthere\",Second,p,3,\"6,7,8,9,10\",40,\"5,4,3,2,1\",10,\"1,1\",5,10,100\r\n",
            Encoding.UTF8);

        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));

        LevelDataCsv level = Assert.Single(LevelDataManagerCsv.instance.GetLevelDataList()).Value;
        Assert.Equal("Second", level.LevelDataName);
        Assert.Equal("say \"hi\",\nthere", level.ChapterName);
        Assert.Equal("6,7,8,9,10", level.TimeRates);
        Assert.Equal(5, level.Timeinterval);
    }

    [Fact]
    public void ShippedTablesAgree()
    {
        CopyShippedCsv();
        ModelManager.Instance.InitSystemData("");
        CsvConfigDataManager.Instance.loadLocalCsvFile("Item", typeof(RacketItemDataManagerCsv));
        RacketItemDataManagerCsv.instance.SetListData();
        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));
        CsvConfigDataManager.Instance.loadLocalCsvFile("MergeSlot", typeof(MergeSlotDataManagerCsv));

        // Each upgrade tier has its item row at id (type - 1) * 20 + level.
        foreach (UpgradeModel tier in ModelManager.Instance.getModels<UpgradeModel>("Upgrade").Values)
        {
            RacketDataCsv item = RacketItemDataManagerCsv.instance.GetDataById((tier.type - 1) * 20 + tier.level);
            Assert.Equal((tier.type, tier.level), (item.Type, item.Level));
        }
        Assert.Equal(20, RacketItemDataManagerCsv.instance.Type5Datalist.Count);

        // Each level has its board layout, its rate and its line waits.
        foreach (LevelDataCsv level in LevelDataManagerCsv.instance.GetLevelDataList().Values)
        {
            string places = MergeSlotDataManagerCsv.instance.GetPosListByNum(level.MergeSlotUnlock);
            Assert.Equal(level.MergeSlotUnlock, places.Split('#').Count(p => p.Split(',')[0] != "0"));
            Assert.Equal(5, level.TimeRates.Split(',').Length);
            Assert.Equal(5, level.GoldRates.Split(',').Length);
            Assert.True(ModelManager.Instance.getModel<rateModel>("rate", level.ID).rate >= 1);
            Assert.NotEmpty(ModelManager.Instance.getModel<LevelLineModel>("LevelLine", level.ID).points.Split('-'));
        }

        CsvConfigDataManager.Instance.loadLocalCsvFile("PropertyConfig", typeof(PropertyCsvMgr));
        foreach (PropertyNameEnum name in System.Enum.GetValues(typeof(PropertyNameEnum)))
            Assert.Equal(name != PropertyNameEnum.None, PropertyCsvMgr.instance.GetProperty(name.ToString()) != null);
    }
}
