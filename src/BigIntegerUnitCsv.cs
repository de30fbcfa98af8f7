using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class BigIntegerUnitCsv : ManagerCsv, IEnumerable<BigIntegerUnitCsvData>
{
    public const string csvPath = "BigIntegerUnit";
    private static BigIntegerUnitCsv inst;
    /// <summary>
    /// The first access also loads the CSV named by csvPath. inst is assigned before that load, so
    /// an access during loading returns this object and does not start a second load.
    /// </summary>
    public static BigIntegerUnitCsv instance
    {
        get
        {
            if (inst == null)
            {
                inst = new BigIntegerUnitCsv();
                CsvConfigDataManager.Instance.loadLocalCsvFile(csvPath, typeof(BigIntegerUnitCsv));
            }
            return inst;
        }
    }

    public BigIntegerUnitCsv()
    {
        inst = this;
    }

    #region Init
    List<BigIntegerUnitCsvData> dataList;
    public override void Init(byte[] file, string source_encoding)
    {
        if (inited)
            return;

        int valueIndex = 0;

        MemoryStream stream = new MemoryStream(file);
        dataList = new List<BigIntegerUnitCsvData>();

        using (var reader = new CsvReader(stream, Encoding.GetEncoding(source_encoding)))
        {
            foreach (string[] values in reader.RowEnumerator)
            {
                if (!string.IsNullOrEmpty(values[0]) && !values[0].StartsWith("#") && !values[0].StartsWith("//"))//说明是标题 跳过
                {
                    if (skipNumber > 0)
                    { skipNumber -= 1; continue; }


                    var item = new BigIntegerUnitCsvData(values, valueIndex);
                    dataList.Add(item);
                }

            }

        }
        inited = true;
    }

    public List<BigIntegerUnitCsvData> GetShopDataList()
    {
        return dataList;
    }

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

    /// <summary>
    /// Exact, case-sensitive match on unitName. Returns -1 when no row matches.
    /// </summary>
    public int GetIndexByUnitName(string unitName)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].unitName == unitName)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 把100亿 转换为 10 13，其中10是 1亿到10亿之间的个数，13是个数的单位亿 (1亿=10E8)
    /// </summary>
    public System.Numerics.BigInteger GetLiang(int index )
    {
        // Product of num over rows 0..index. With nums 1, 10000, 10000, index 2 gives 100000000.
        // An index at or past the row count returns 1.
        System.Numerics.BigInteger num = new System.Numerics.BigInteger(1);
        for (int i = 0; i <= index; i++)
        {
            if (index < dataList.Count)
            {
                num *= dataList[i].num;
            }
        }
        return num;
    }

    /// <summary>
    /// 字符串(11.222E) 转 真实数
    /// </summary>
    public System.Numerics.BigInteger Str2Big(string str)
    {
        // Trailing non-digit characters form the unit name, and the rest is parsed as decimal.
        // "11.222亿" gives the number 11.222 and the unit "亿".
        str = str.Replace(" ", "");//去掉空格

        int numberIndex = str.Length - 1;
        for (; numberIndex >= 0; numberIndex--)//前几个可能带单位，比如亿
        {
            if (Char.IsNumber(str[numberIndex]))
            {
                break;
            }
        }

        int unitCount = str.Length - 1 - numberIndex;

        decimal number = decimal.Parse(str.Substring(0, str.Length - unitCount), CultureInfo.InvariantCulture);
        string unitName = str.Substring(str.Length - unitCount);

        int unitIndex = GetIndexByUnitName(unitName);
        if (unitIndex == -1)
        {
            // An unknown unit is logged and throws, as a bad number does, so no made-up amount
            // reaches the caller.
            Debug.LogError("找不到指定单位=" + unitName);
            throw new FormatException("找不到指定单位=" + unitName);
        }

        System.Numerics.BigInteger liang = GetLiang(unitIndex);

        // The number is scaled by 10^7 to carry fraction digits through integer math. With a unit
        // product of 100000000, 11.222 becomes 1122200000.
        long k = 10000000;
        System.Numerics.BigInteger scaled = (System.Numerics.BigInteger)(number * k);
        return (scaled * liang) / k;
    }

    /// <summary>
    /// 将真实数字转换为 百分号 数字, 如 10万亿, 这里使用支持的 亿 作为最小进位单元
    /// </summary>
    public string Big2Str(System.Numerics.BigInteger big)
    {
        // Values below row 1's num are printed as plain digits. At least two rows must be loaded.
        if (big < dataList[1].num)
        {
            return big.ToString();
        }
        return Big2Str(big, 1);
    }

    /// <summary>
    /// 将真实数字转换为 百分号 数字, 如 10万亿, 这里使用支持的 亿 作为最小进位单元
    /// </summary>
    private string Big2Str(System.Numerics.BigInteger big, int index)
    {
        // 已经是最大单位, 无须继续算下去了
        if (index + 1 >= dataList.Count)
        {
            // Once index reaches the last row, the value is shown in that row's unit, however large.
            return big / dataList[index].num + "." + (big % dataList[index].num / (dataList[index].num / 100)).ToString("D2") + " " + dataList[index].unitName;
        }

        var next = big / dataList[index].num;
        // The index++ inside the condition runs before either branch. After it, dataList[index] is
        // the next row and index - 1 is the row just divided by.
        if (next >= dataList[index++].num)
        {
            return Big2Str(big / dataList[index].num, index++/*采用 亿 作为下一次的循环起始*/);
        }
        else
        {
            System.Numerics.BigInteger fraction = big % dataList[index].num;
            // Two fraction digits: the remainder divided by one hundredth of num. A remainder of
            // 2500 with num 10000 gives 25, 500 gives 05.
            fraction = fraction / (dataList[index].num / 100);
            return next + "." + fraction.ToString("D2") + " " + dataList[index - 1].unitName;
        }
    }

    public void TestBigStr(string str)
    {
        Debug.Log("str=" + str);
        System.Numerics.BigInteger num = instance.Str2Big(str);
        Debug.Log(num.ToString());
        string newStr = instance.Big2Str(num);
        Debug.Log("newStr=" + newStr);
    }

    public IEnumerator<BigIntegerUnitCsvData> GetEnumerator()
    {
        return dataList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return dataList.GetEnumerator();
    }
}


[Serializable]
public class BigIntegerUnitCsvData
{
    public int id;
    /// <summary>
    /// Each row's factor must fit in an int. Larger magnitudes come only from the product in
    /// GetLiang.
    /// </summary>
    public int num;
    public string unitName;

    public BigIntegerUnitCsvData(string[] values, int valueIndex)
    {
        int valueIndex_internal = 0;

        // Three columns in a fixed order: id, num, unitName. A short row or a non-numeric cell
        // throws.
        id = Int32.Parse(values[valueIndex_internal++]);
        num = Int32.Parse(values[valueIndex_internal++]);
        unitName = values[valueIndex_internal++];
    }

    public BigIntegerUnitCsvData()
    {
        this.id = 0;
    }
    public override string ToString()
    {
        return "Class(BigIntegerUnitCsvData)" + "ID=" + this.id + ", itemID=" + this.unitName;
    }
}
