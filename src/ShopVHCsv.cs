/*
 * Reads a shop CSV into a singleton list of rows and finds a row by its item id. Init loads once,
 * skipping empty rows, rows starting with "#" or "//", and the first skipNumber remaining rows.
 * Each later row becomes a seven-column record. Lookups, ToString and enumeration use the list
 * Init built, so Init must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ShopVHCsv : ManagerCsv, IEnumerable<ShopVHCsvData>
{
    private static ShopVHCsv inst;
    public static ShopVHCsv instance => inst ?? ((inst = new ShopVHCsv()));

    public ShopVHCsv()
    {
        inst = this;
    }

    #region Init
    List<ShopVHCsvData> ShopDataList;
    public override void Init(byte[] file, string source_encoding)
    {
        if (inited)
            return;

        int valueIndex = 0;

        MemoryStream stream = new MemoryStream(file);
        ShopDataList = new List<ShopVHCsvData>();

        using (var reader = new CsvReader(stream, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] values in reader.RowEnumerator)
            {
                // Only the first cell decides the filter, so a row with data in later cells but an
                // empty first cell is dropped.
                if (!string.IsNullOrEmpty(values[0]) && !values[0].StartsWith("#") && !values[0].StartsWith("//"))//说明是标题 跳过
                {
                    if (skipNumber > 0)
                    { skipNumber -= 1; continue; }


                    var item = new ShopVHCsvData(values, valueIndex);
                    ShopDataList.Add(item);
                }

            }

        }
        inited = true;
    }

    public List<ShopVHCsvData> GetShopDataList()
    {
        return ShopDataList;
    }

    /// <summary>
    /// Matches on ItemId, not ID, and returns the first match or null; when one item has several
    /// rows, the first listed is returned.
    /// </summary>
    public ShopVHCsvData GetItem(uint itemID)
    {
            for (int i = 0; i < ShopDataList.Count; i++)
            {
                if (ShopDataList[i].ItemId == itemID)
                {
                    return ShopDataList[i];
                }
            }

        return null;
    }

    public override string ToString()
    {
        string s = "";
        for (int i = 0; i < ShopDataList.Count; i++)
        {
            s += "\n";
            s += ShopDataList[i].ToString();
        }
        return s;
    }


    #endregion
    public IEnumerator<ShopVHCsvData> GetEnumerator()
    {
        return ShopDataList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return ShopDataList.GetEnumerator();
    }
}

[Serializable]
public class ShopVHCsvData
{
    public uint ID;
    public uint ShopPage;
    public uint ItemId;
    public uint CurrencyType;
    public string currencyAmount;
    public uint buyAmount;
    public uint maxBuyAmount;
    /// <summary>
    /// Columns are read in order from index 0. currencyAmount stays text while the rest must parse
    /// as unsigned integers, so a short row or a bad number throws.
    /// </summary>
    public ShopVHCsvData(string[] values, int valueIndex)
    {
        int valueIndex_internal = 0;

        ID = UInt32.Parse(values[valueIndex_internal++]);
        ShopPage = UInt32.Parse(values[valueIndex_internal++]);
        ItemId = UInt32.Parse(values[valueIndex_internal++]);
        CurrencyType = UInt32.Parse(values[valueIndex_internal++]);
        currencyAmount = values[valueIndex_internal++];
        buyAmount = UInt32.Parse(values[valueIndex_internal++]);
        maxBuyAmount = UInt32.Parse(values[valueIndex_internal++]);
    }

    /// <summary>
    /// The parameterless constructor sets ID to 0, which the field already defaults to; the other
    /// fields stay at their defaults.
    /// </summary>
    public ShopVHCsvData()
    {
        ID = 0;
    }
    public override string ToString()
    {
        return "Class(ShopVhCsvData)" + "ID=" + ID  + ", itemID=" + ItemId + "buyAmount=" + buyAmount;
    }
}
