/// <summary>
/// Property names used in code. PropertySystem finds each config row by the member's ToString(), so
/// the spelling must match the propertyName column exactly. PropertyConfigCsv holds one row of that
/// table. Numeric fields stay strings, so each property type can parse them in its own format.
/// </summary>
public enum PropertyNameEnum {
    None,
    coin,
    money,
    kill,
    power,
}

[System.Serializable]
public class PropertyConfigCsv
{

    public int id;
    public string propertyName;//属性名
    public string describe;//属性描述
    public string numType;//属性数值类型
    public string current;//属性默认值

    public bool hasMin;//是否有最小值
    public bool hasMax;//是否有最大值

    public string min;//最小值
    public string max;//最大值

    /// <summary>
    /// Columns are read by position in a fixed order: id, name, description, type, default, hasMin,
    /// hasMax, min, max. A row with fewer than nine cells throws IndexOutOfRangeException.
    /// bool.Parse accepts only true or false, in any case, and throws FormatException otherwise.
    /// </summary>
    public PropertyConfigCsv(string[] values, int valueIndex)
    {
        int index = 0;
       
        id = int.Parse(values[index ++]);
        propertyName =  (values[index ++]);
        describe =  (values[index ++]);
        numType =  (values[index ++]);
        current =  (values[index ++]);
        hasMin =  bool.Parse(values[index ++]);
        hasMax =  bool.Parse(values[index ++]);
        min =  (values[index ++]);
        max =  (values[index ++]);
    }
    public PropertyConfigCsv()
    {
        this.propertyName = "000";
    }

    public override string ToString(  )
    {
        return "propertyName="+propertyName+", describe="+describe;
    }
}
