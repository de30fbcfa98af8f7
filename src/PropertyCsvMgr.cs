/*
 * Holds the parsed property config table as a lazily created singleton. Init turns CSV bytes into
 * rows keyed by id and runs at most once, because the inherited inited flag returns early
 * afterwards. Blank rows and rows starting with # or // are ignored. After that, the inherited
 * skipNumber count of rows is dropped before any row is stored. GetProperty then finds a row by
 * name.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class PropertyCsvMgr: ManagerCsv{
    static PropertyCsvMgr  inst;
    public static PropertyCsvMgr instance
    {
        get
        {
            if (inst == null)
            {
                inst = new PropertyCsvMgr();
            }
            return inst;
        }
    }

    /// <summary>
    /// The constructor also registers itself as the singleton, so whichever instance was
    /// constructed last is the one the instance accessor returns.
    /// </summary>
    public PropertyCsvMgr(){
        inst = this;
    } 


    Dictionary<int, PropertyConfigCsv> PropertyDataList;
    public override void Init(byte[] file, string source_encoding)
    {
        if (inited) return;
        int valueIndex = 0;
        MemoryStream stream = new MemoryStream(file);
        PropertyDataList = new Dictionary<int, PropertyConfigCsv>();
        using (CsvReader reader = new CsvReader(stream, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] items in reader.RowEnumerator)
            {
                if (string.IsNullOrEmpty(items[0]) || items[0].StartsWith("#") || items[0].StartsWith("//"))
                    continue;
                // skipNumber is decremented in place, so the skipped rows are the first
                // non-comment rows, typically a header.
                if (skipNumber > 0)
                    skipNumber--;
                else
                {
                    PropertyConfigCsv data = new PropertyConfigCsv(items, valueIndex);
                    // Assignment by indexer means a duplicate id replaces the earlier row instead
                    // of throwing.
                    PropertyDataList[data.id] = data;
                }
            }
        }
        inited = true;
    }

    /// <summary>
    /// A linear scan that returns the first row whose name matches exactly, or null if none does;
    /// it needs Init to have run first, otherwise the dictionary is null.
    /// </summary>
    public PropertyConfigCsv GetProperty(string propertyName) {
        foreach (var v in PropertyDataList.Values)
        {
            if (v.propertyName == propertyName)
                return v;
        }
        return null;
    }
    public override string ToString()
    {
        string txt = "";
        foreach (var v in PropertyDataList.Values)
        {
            txt +="\n"+ v.ToString();
        }

        return txt;
    }


}
