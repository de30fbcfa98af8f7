/*
 * Loads racket level rows from CSV bytes into a dictionary keyed by ID, through a lazily created
 * singleton. Init parses the data once, guarded by inited; it skips blank and comment rows and
 * then the first skipNumber data rows. SetListData, called after Init, splits the rows by Type 1–5
 * into five public lists. Lookups go by ID through GetDataById or the whole dictionary.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class RacketDataCsv
{
    public int ID;
    public int Level;
    public int Type;
    public int MaxHp;
    public float RecoveryInterval;
    public float Width;
    public float Speed;
    public float Length;
    public string Cost;

    /// <summary>
    /// Reads nine columns in a fixed order: ID, Level, Type, MaxHp, RecoveryInterval, Width, Speed,
    /// Length, Cost. Extra columns are ignored, and fewer columns throw an index exception. Floats
    /// parse with the invariant culture, so "0.5" reads the same on any device locale. Cost stays a
    /// string.
    /// </summary>
    public RacketDataCsv(string[] values, int valueIndex)
    {
        int i = 0;
        ID = int.Parse(values[i++]);
        Level = int.Parse(values[i++]);
        Type = int.Parse(values[i++]);
        MaxHp = int.Parse(values[i++]);
        RecoveryInterval = float.Parse(values[i++], CultureInfo.InvariantCulture);
        Width = float.Parse(values[i++], CultureInfo.InvariantCulture);
        Speed = float.Parse(values[i++], CultureInfo.InvariantCulture);
        Length = float.Parse(values[i++], CultureInfo.InvariantCulture);
        Cost = values[i++];
    }

    public RacketDataCsv()
    {
        ID = 0;
    }
}

public class RacketItemDataManagerCsv : ManagerCsv
{
    private static RacketItemDataManagerCsv inst;
    Dictionary<int, RacketDataCsv> RacketDatalist;
    /// <summary>
    /// Creates an instance on first access; the constructor also assigns inst, so the most recently
    /// constructed manager becomes the instance.
    /// </summary>
    public static RacketItemDataManagerCsv instance
    {
        get
        {
            return inst ?? (inst = new RacketItemDataManagerCsv());
        }
    }
    public List<RacketDataCsv> Type1Datalist = new List<RacketDataCsv>();
    public List<RacketDataCsv> Type2Datalist = new List<RacketDataCsv>();
    public List<RacketDataCsv> Type3Datalist = new List<RacketDataCsv>();
    public List<RacketDataCsv> Type4Datalist = new List<RacketDataCsv>();
    public List<RacketDataCsv> Type5Datalist = new List<RacketDataCsv>();

    public RacketItemDataManagerCsv()
    {
        inst = this;
    }

    public override void Init(byte[] file, string source_encoding)
    {
        if (inited)
        {
            return;
        }
        Int32 valueIndex = 0;
        MemoryStream ms = new MemoryStream(file);
        RacketDatalist = new Dictionary<int, RacketDataCsv>();
        using (CsvReader reader = new CsvReader(ms, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] row in reader.RowEnumerator)
            {
                // Rows whose first cell is empty or starts with "#" or "//" are skipped and not
                // counted against skipNumber.
                if (!string.IsNullOrEmpty(row[0]) && !row[0].StartsWith("#") && !row[0].StartsWith("//"))
                {
                    // skipNumber counts down over the first real rows; with a value of 1, the
                    // first such row, such as a header, is dropped.
                    if (skipNumber > 0)
                    {
                        --skipNumber;
                    }
                    else
                    {
                        var obj = new RacketDataCsv(row, valueIndex);
                        // A duplicate ID overwrites the earlier row.
                        RacketDatalist[obj.ID] = obj;
                    }
                }
            }
        }
        inited = true;
    }

    /// <summary>
    /// Appends without clearing, so a second call adds every row again. Order follows the
    /// dictionary's enumeration, and types outside 1–5 are dropped.
    /// </summary>
    public void SetListData()
    {
        foreach (var item in RacketDatalist)
        {
            switch (item.Value.Type)
            {
                case 1:
                    Type1Datalist.Add(item.Value);
                    break;
                case 2:
                    Type2Datalist.Add(item.Value);
                    break;
                case 3:
                    Type3Datalist.Add(item.Value);
                    break;
                case 4:
                    Type4Datalist.Add(item.Value);
                    break;
                case 5:
                    Type5Datalist.Add(item.Value);
                    break;
            }
        }
    }
    /// <summary>
    /// Returns the dictionary itself, which is null before Init runs.
    /// </summary>
    public Dictionary<int, RacketDataCsv> GetLevelDataList()
    {
        return RacketDatalist;
    }

    public RacketDataCsv GetDataById(int id)
    {
        // An unknown ID throws KeyNotFoundException.
        return RacketDatalist[id];
    }
}
