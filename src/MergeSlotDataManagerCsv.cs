/*
 * Parses the layout CSV once into a map from slot count to position string, and GetPosListByNum
 * answers from that map afterwards, so Init must run before any lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The merge board layouts: for each number of slots, the slot places as "x,y#x,y…".
/// </summary>
public class MergeSlotDataManagerCsv : ManagerCsv
{
    private static MergeSlotDataManagerCsv inst;
    public static MergeSlotDataManagerCsv instance
    {
        get
        {
            // The constructor also sets inst, so constructing another instance replaces the shared
            // one.
            return inst ?? (inst = new MergeSlotDataManagerCsv());
        }
    }
    Dictionary<int, string> PosListByNum;

    public MergeSlotDataManagerCsv()
    {
        inst = this;
    }

    public override void Init(byte[] file, string source_encoding)
    {
        // Only the first Init parses; later calls ignore their file.
        if (inited)
        {
            return;
        }
        MemoryStream ms = new MemoryStream(file);
        PosListByNum = new Dictionary<int, string>();
        using (CsvReader reader = new CsvReader(ms, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] row in reader.RowEnumerator)
            {
                // Rows with a blank first cell, or a first cell starting with "#" or "//", are
                // skipped and do not count toward skipNumber.
                if (string.IsNullOrEmpty(row[0]) || row[0].StartsWith("#") || row[0].StartsWith("//"))
                {
                    continue;
                }
                // With skipNumber at 1, the first remaining row is taken as the header. After it,
                // a row such as "5" and "x,y#x,y" maps 5 to that string, and a repeated slot count
                // overwrites the earlier row.
                if (skipNumber > 0)
                {
                    --skipNumber;
                    continue;
                }
                // SlotNum, PosList
                PosListByNum[int.Parse(row[0])] = row[1];
            }
        }
        inited = true;
    }

    public string GetPosListByNum(int num)
    {
        // A slot count missing from the table throws KeyNotFoundException.
        return PosListByNum[num];
    }
}
