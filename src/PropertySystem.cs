/*
 * Builds the runtime property objects from the PropertyConfig table. Start publishes the static
 * Instance and loads. For each PropertyNameEnum member, LoadProperty finds the row with the same
 * name and creates a FloatProperty or BigIntegerProperty according to its numType. A member with
 * no row, or a row with an unknown type, is logged and gets no entry. Lookups and changes then go
 * straight to the dictionary by enum key.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PropertySystem : ISystem
{
    public static PropertySystem Instance;

    private Action<string, float, float> OnChangeProperty;

    public void Destroy()
    {
        
    }

    public void Start()
    {
        // Instance is set before loading, so code reached during the load can already use
        // PropertySystem.Instance.
        Instance = this;
        LoadProperty();
    }

    public const string  csvName = "PropertyConfig";
    public void LoadProperty()
    {
        // Clearing first lets a reload rebuild the dictionary from the current table instead of
        // mixing in older objects.
        propertys.Clear();
        CsvConfigDataManager.Instance.loadLocalCsvFile(csvName, typeof(PropertyCsvMgr));
        string txt = PropertyCsvMgr.instance.ToString();

        Debug.Log(" 游戏属性表读取完成 "+ txt);

        // Every enum member is tried, including None, so None is logged as missing unless the
        // table has a row named None.
        foreach (var item in Enum.GetValues(typeof(PropertyNameEnum))) {
            PropertyConfigCsv csv = PropertyCsvMgr.instance.GetProperty(item.ToString());
            if (csv == null) {
                Debug.LogError("属性 表 "+ csvName+ " 中没有属性：" + item);
                continue;
            }
            switch (csv.numType)
            {
                case "float":
                    propertys[(PropertyNameEnum)item] = new FloatProperty(csv);
                    break;
                case "BigInteger":
                    propertys[(PropertyNameEnum)item] = new BigIntegerProperty(csv);
                    break;
                default:
                    Debug.LogError("不支持的属性类型 numType="+ csv.numType +" ,propertyName ="+ csv.propertyName);

                    break;
            }
        }


        
    }
    

    Dictionary<PropertyNameEnum,IProperty> propertys = new Dictionary<PropertyNameEnum, IProperty>();

    public bool ContainKey(PropertyNameEnum name ){
        return propertys.ContainsKey(name);
    }

    /// <summary>
    /// Indexes directly, so a name skipped during loading throws KeyNotFoundException; use
    /// ContainKey first when unsure. ChangeProperty behaves the same way.
    /// </summary>
    public IProperty GetProperty(PropertyNameEnum name)
    {
        return propertys[name];
    }

    public void ChangeProperty(PropertyNameEnum name, object count)
    {
        propertys[name].Change(count);
    }
}
