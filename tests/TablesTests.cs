/*
 * Checks the shipped CSV tables and the code that reads them. It covers a model row looked up by
 * id, big-number text that round-trips through every unit row, and the wallet text following the
 * gold value. It also checks that loading under a comma-decimal culture keeps decimals, and how a
 * hand-written Level.csv is parsed. Each test starts from the fresh world and persistent folder
 * that WorldTest sets up.
 */
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using GS2;
using Tables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TablesTests : WorldTest
{
    [Fact]
    public void ModelManagerGivesTheShippedUpgradeRowById()
    {
        ModelManager.Instance.InitSystemData("");

        // Row 23 of the Upgrade table is expected to hold type 2 and level 3 in the shipped data.
        UpgradeModel tier = ModelManager.Instance.getModel<UpgradeModel>("Upgrade", 23);
        Assert.Equal(2, tier.type);
        Assert.Equal(3, tier.level);
    }

    [Fact]
    public void BigNumberTextRoundTripsOverTheShippedUnits()
    {
        // loadLocalCsvFile reads from the persistent folder, so the shipped files must be copied
        // there first.
        CopyShippedCsv();
        CsvConfigDataManager.Instance.loadLocalCsvFile(BigIntegerUnitCsv.csvPath, typeof(BigIntegerUnitCsv));
        BigIntegerUnitCsv units = BigIntegerUnitCsv.instance;
        int count = units.GetShopDataList().Count;

        for (int i = 1; i < count; i++)
        {
            // This gives 2.05 of each unit in integer arithmetic, multiplying before dividing; for
            // a unit of 10000, 10000*205 = 2050000 and /100 = 20500, which should print as "2.05 "
            // plus that row's unit name.
            BigInteger value = units.GetLiang(i) * 205 / 100;
            string text = units.Big2Str(value);
            Assert.Equal("2.05 " + units.GetShopDataList()[i].unitName, text);
            Assert.Equal(value, units.Str2Big(text));
        }
        // Row 0 is skipped by the loop; a small plain value is expected to print as bare digits
        // with no unit.
        Assert.Equal("9999", units.Big2Str(9999));
    }

    [Fact]
    public void TheWalletShowsGoldInTheTopUnit()
    {
        Launch(1.1f);
        GamePlayerInfo.Instance.Gold = "2.05 亿亿";
        Assert.Equal("2.05 亿亿", At<Text>("MainUI(Clone)", "WealthBar/Gold").text);
    }

    [Fact]
    public void UnderACommaLocaleTheWalletReadsTheGoldsDecimalPoint()
    {
        Launch(1.1f);
        // Only the assignment runs under de-DE, so the "." in the gold text must not be read with
        // the comma culture.
        InGerman(() => GamePlayerInfo.Instance.Gold = "2.05 万");
        Assert.Equal("2.05 万", At<Text>("MainUI(Clone)", "WealthBar/Gold").text);
    }

    [Fact]
    public void UnderACommaLocaleThePartAndRateTablesKeepTheirDecimals()
    {
        // Set before the launch so the scene is built with this width.
        GamePlayerInfo.Instance.EffectWidth = 2;
        // The whole launch, including table loading, runs under de-DE, so float cells parsed with
        // the current culture would lose their decimals.
        InGerman(() => Launch(1.1f));
        Unit player = FieldManager.Instance.units.First(u => u.unitPName == GS2Tests.PlayerPName);
        Assert.Equal(0.98f, player.actor.transform.GetChild(4).localScale.z);
        Assert.Equal(1.25f, ModelManager.Instance.getModel<rateModel>("rate", 2).rate);
    }

    [Fact]
    public void CsvSkipsCommentsAndHeaderReadsQuotedCellsAndLastDuplicateWins()
    {
        Directory.CreateDirectory(Persistent);
        // Rows: the header, a '#' comment row, a row of empty cells, and two rows that share ID 7.
        File.WriteAllText(Path.Combine(Persistent, "Level.csv"),
            "ID,Chapter,OrderId,ChapterName,LevelDataName,PicName,MergeSlotUnlock,TimeRates,RankedTime,GoldRates,GoldVaue,PreItemRates,Timeinterval,NeedNum,TotalNum\r\n" +
            "#编号,章节\r\n" +
            ",,,\r\n" +
            "7,1,1,a,First,p,3,\"1,2,3,4,5\",40,\"5,4,3,2,1\",10,\"1,1\",5,10,100\r\n" +
            "7,2,1,\"say \"\"hi\"\",\nthere\",Second,p,3,\"6,7,8,9,10\",40,\"5,4,3,2,1\",10,\"1,1\",5,10,100\r\n",
            Encoding.UTF8);

        CsvConfigDataManager.Instance.loadLocalCsvFile("Level", typeof(LevelDataManagerCsv));

        // Single holds only if the comment and blank rows add nothing and the second ID 7 row
        // replaces the first.
        LevelDataCsv level = Assert.Single(LevelDataManagerCsv.instance.GetLevelDataList()).Value;
        Assert.Equal("Second", level.LevelDataName);
        // Doubled quotes become one quote, and the comma and newline inside the quoted cell stay
        // in the cell.
        Assert.Equal("say \"hi\",\nthere", level.ChapterName);
        Assert.Equal("6,7,8,9,10", level.TimeRates);
        Assert.Equal(5, level.Timeinterval);
    }
}
