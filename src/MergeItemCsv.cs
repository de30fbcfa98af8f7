/*
 * Loads a CSV of merge recipes into a singleton list and exposes it for iteration. Init reads the
 * file once. It drops rows whose first cell is empty or is a "#" or "//" comment, skips the first
 * skipNumber remaining rows, and turns each later row into a record of seven numeric columns read
 * from index 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class MergeItemCsv : ManagerCsv, IEnumerable<MergeItemCsvData>
{
    private static MergeItemCsv inst;
    /// <summary>
    /// The constructor also stores itself here, so the property returns whichever instance was
    /// built last.
    /// </summary>
    public static MergeItemCsv instance => inst ?? ((inst = new MergeItemCsv()));

    public MergeItemCsv()
    {
        inst = this;
    }

    #region Init
    List<MergeItemCsvData> dataList;
    public override void Init(byte[] file, string source_encoding)
    {
        // Init loads only once; later calls keep the first rows.
        if (inited)
            return;

        int valueIndex = 0;

        MemoryStream stream = new MemoryStream(file);
        dataList = new List<MergeItemCsvData>();

        using (var reader = new CsvReader(stream, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] values in reader.RowEnumerator)
            {
                if (!string.IsNullOrEmpty(values[0]) && !values[0].StartsWith("#") && !values[0].StartsWith("//"))//说明是标题 跳过
                {
                    if (skipNumber > 0)
                    { skipNumber -= 1; continue; }


                    var item = new MergeItemCsvData(values, valueIndex);
                    dataList.Add(item);
                }

            }

        }
        inited = true;
    }

    public List<MergeItemCsvData> GetShopDataList()
    {
        return dataList;
    }

    /// <summary>
    /// Output has one leading newline per record and is empty when there are no rows; the list must
    /// already be loaded.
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
    public IEnumerator<MergeItemCsvData> GetEnumerator()
    {
        return dataList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return dataList.GetEnumerator();
    }
}

[Serializable]
public class MergeItemCsvData
{
    public uint mergeID;
    public uint result;
    public uint resNum;
    public uint itemID1;
    public uint num1;
    public uint itemID2;
    public float num2;
    /// <summary>
    /// Seven columns are read in a fixed order from index 0, and valueIndex is ignored. Each must
    /// parse as an unsigned integer, so a short row, a negative value or text throws.
    /// </summary>
    public MergeItemCsvData(string[] values, int valueIndex)
    {
        int valueIndex_internal = 0;

        mergeID = UInt32.Parse(values[valueIndex_internal++]);
        result = UInt32.Parse(values[valueIndex_internal++]);
        resNum = UInt32.Parse(values[valueIndex_internal++]);
        itemID1 = UInt32.Parse(values[valueIndex_internal++]);
        num1 = UInt32.Parse(values[valueIndex_internal++]);
        itemID2 = UInt32.Parse(values[valueIndex_internal++]);
        num2 = UInt32.Parse(values[valueIndex_internal++]);
    }

    public MergeItemCsvData()
    {

    }
    public override string ToString()
    {
        return "result=" + result + ", itemID1=" + itemID1;
    }
}
