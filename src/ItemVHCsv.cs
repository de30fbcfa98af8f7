/*
 * Parses a CSV of item definitions into a list held by a singleton, then answers lookups by item
 * id and lets callers iterate the rows. Init runs once. It drops rows whose first cell is empty or
 * starts with "#" or "//", skips the next skipNumber remaining rows, and turns each later row into
 * one record. Until Init has run the list is null, so lookups, ToString and enumeration need it
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class ItemVHCsv : ManagerCsv, IEnumerable<ItemVHCsvData>
{
    private static ItemVHCsv inst;
    /// <summary>
    /// The constructor itself stores the instance, so creating a second object replaces the one
    /// this property returns.
    /// </summary>
    public static ItemVHCsv instance => inst ?? (inst = new ItemVHCsv());

    public ItemVHCsv()
    {
        inst = this;
    }

    #region Init
    List<ItemVHCsvData> dataList;
    public override void Init(byte[] file, string source_encoding)
    {
        // A second Init call returns at once, leaving the first load's rows in place.
        if (inited)
            return;

        int valueIndex = 0;

        MemoryStream stream = new MemoryStream(file);
        dataList = new List<ItemVHCsvData>();

        using (var reader = new CsvReader(stream, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] values in reader.RowEnumerator)
            {
                if (!string.IsNullOrEmpty(values[0]) && !values[0].StartsWith("#") && !values[0].StartsWith("//"))//说明是标题 跳过
                {
                    // skipNumber is counted down for each row that passes the filter and is not
                    // reset, so only the first that many data rows are dropped.
                    if (skipNumber > 0)
                    { skipNumber -= 1; continue; }


                    var item = new ItemVHCsvData(values, valueIndex);
                    dataList.Add(item);
                }

            }

        }
        inited = true;
    }

    public List<ItemVHCsvData> GetShopDataList()
    {
        return dataList;
    }

    /// <summary>
    /// A linear scan returns the first row whose itemID matches, or null when none does; rows with
    /// a repeated id after the first are never returned.
    /// </summary>
    public ItemVHCsvData GetItem(uint itemID)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].itemID == itemID)
            {
                return dataList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Each record is preceded by a newline, so the result starts with "\n" and is empty when there
    /// are no rows.
    /// </summary>
    public override string ToString()
    {
        string s = "";
        for (int i = 0; i < dataList.Count; i++)
        {
            s += "\n";
            s += dataList[i].ToString();
        }
        return s;
    }


    #endregion
    public IEnumerator<ItemVHCsvData> GetEnumerator()
    {
        return dataList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return dataList.GetEnumerator();
    }
}

[Serializable]
public class ItemVHCsvData
{
    public uint itemID;
    public string itemName;
    public string describe;
    public string iconPath;
    public string modelpath;
    public float power;
    public float stability;
    public uint mergeOrder;
    public uint timeObtainOrderMin;
    public uint timeObtainOrderMax;
    public uint adObtainOrderMin;
    public uint adObtainOrderMax;
    public uint buyRecommendMin;
    public string timeReward;
    /// <summary>
    /// Fourteen columns are read in a fixed order from index 0, and valueIndex is not used.
    /// Decimals are read with a '.' separator, whatever the culture. A short row or a bad number
    /// throws.
    /// </summary>
    public ItemVHCsvData(string[] values, int valueIndex)
    {
        int valueIndex_internal = 0;

        itemID = UInt32.Parse(values[valueIndex_internal++]);
        itemName = values[valueIndex_internal++];
        describe = values[valueIndex_internal++];
        iconPath = values[valueIndex_internal++];
        modelpath = values[valueIndex_internal++];
        power = float.Parse(values[valueIndex_internal++], CultureInfo.InvariantCulture);
        stability = float.Parse(values[valueIndex_internal++], CultureInfo.InvariantCulture);
        mergeOrder = UInt32.Parse(values[valueIndex_internal++]);
        timeObtainOrderMin = UInt32.Parse(values[valueIndex_internal++]);
        timeObtainOrderMax = UInt32.Parse(values[valueIndex_internal++]);
        adObtainOrderMin = UInt32.Parse(values[valueIndex_internal++]);
        adObtainOrderMax = UInt32.Parse(values[valueIndex_internal++]);
        buyRecommendMin = UInt32.Parse(values[valueIndex_internal++]);
        timeReward = values[valueIndex_internal++];
    }

    /// <summary>
    /// The parameterless constructor leaves every field at its default, zero or null.
    /// </summary>
    public ItemVHCsvData()
    {

    }
    public override string ToString()
    {
        return "itemName=" + itemName + ", timeReward=" + timeReward;
    }
}
