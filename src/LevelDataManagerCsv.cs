/*
 * Loads the level table from CSV bytes into a dictionary keyed by level ID and, when asked, sorts
 * the rows into per-chapter lists. LevelDataCsv maps one row by fixed column positions. Init must
 * run before SetListData, and both must run before anything reads the chapter lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LevelDataManagerCsv : ManagerCsv
{
    private static LevelDataManagerCsv inst;
    /// <summary>
    /// Creates the shared instance lazily. The constructor also stores itself, so the most recently
    /// constructed manager becomes the instance.
    /// </summary>
    public static LevelDataManagerCsv instance
    {
        get
        {
            return inst != null ? inst : (inst = new LevelDataManagerCsv());
        }
    }
    private Dictionary<int, LevelDataCsv> LevelDataList;

    public List<LevelDataCsv> Chapter1LevelList  = new  List<LevelDataCsv>();
    public List<LevelDataCsv> Chapter2LevelList = new List<LevelDataCsv>();
    public List<LevelDataCsv> Chapter3LevelList = new List<LevelDataCsv>(); 

    public LevelDataManagerCsv()
    {
        inst = this;
    }

    public override void Init(byte[] file, string source_encoding)
    {
        // Once a table has loaded, later calls are ignored, even if they pass different bytes.
        if (inited)
        {
            return;
        }

        int valueIndex = 0;
        MemoryStream fs = new MemoryStream(file);

        LevelDataList = new Dictionary<int, LevelDataCsv>();

        using (CsvReader reader = new CsvReader(fs, System.Text.Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] values in reader.RowEnumerator)
            {
                // Rows with a blank first cell, or one starting with # or //, are treated as
                // comments and do not count against skipNumber.
                if (string.IsNullOrEmpty(values[0]) || values[0].StartsWith("#") || values[0].StartsWith("//"))
                {
                    continue;
                }

                if(skipNumber > 0)
                {
                    skipNumber--;
                    continue;
                }


                LevelDataCsv item = new LevelDataCsv(values, valueIndex);
                // A repeated ID overwrites the earlier row.
                LevelDataList[item.ID] = item;

            }
        }

        inited = true;
    }
    
    /// <summary>
    /// Appends to the chapter lists without clearing them, so a second call adds every level again.
    /// Chapters other than 1 to 3 are dropped. Rows are added in dictionary enumeration order, not
    /// by OrderId.
    /// </summary>
    public void SetListData()
    {
        foreach (var item in LevelDataList)
        {
            switch (item.Value.Chapter)
            {
                case 1:
                    Chapter1LevelList.Add(item.Value);
                    break;
                case 2:
                    Chapter2LevelList.Add(item.Value);
                    break;
                case 3:
                    Chapter3LevelList.Add(item.Value);
                    break;
            }
        }
    }

    public Dictionary<int, LevelDataCsv> GetLevelDataList()
    {
        return  LevelDataList;
    }

}


[System.Serializable]
public class LevelDataCsv
{
    public int ID;// ID
    public int Chapter;
    public int OrderId;
    public string ChapterName;
    public string LevelDataName;
    public string PicName;
    public int MergeSlotUnlock;
    public string TimeRates;
    public string RankedTime;
    public string GoldRates;
    public string GoldVaue;
    public string PreItemRates;
    public int Timeinterval;// 道具刷新间隔
    public int NeedNum;// 通关所需值
    public int TotalNum;// 迷宫总长度

    /// <summary>
    /// Reads fifteen columns in a fixed order. int.Parse throws FormatException on a non-numeric
    /// value in a numeric column, and a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public LevelDataCsv(string[] values, int valueIndex)
    {
        int i = 0;
        ID = int.Parse(values[i++]);
        Chapter = int.Parse(values[i++]);
        OrderId = int.Parse(values[i++]);
        ChapterName = values[i++];
        LevelDataName = values[i++];
        PicName = values[i++];
        MergeSlotUnlock = int.Parse(values[i++]);
        TimeRates = values[i++];
        RankedTime = values[i++];
        GoldRates = values[i++];
        GoldVaue = values[i++];
        PreItemRates = values[i++];
        Timeinterval = int.Parse(values[i++]);
        NeedNum = int.Parse(values[i++]);
        TotalNum = int.Parse(values[i++]);
    }

    public LevelDataCsv()
    {
        ID = 0;
    }
}
