using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Every unit and affect config, by pName. They ship as one JSON file with type names
/// (Resources/StaticData/ConfigData.json); the editor saves them back to it.
/// </summary>
public class ConfigDataManager : SingleBase<ConfigDataManager>
{
    public const string ConfigDataFile = "ConfigData.json";
    public Dictionary<string, BaseConfigData> cds = new Dictionary<string, BaseConfigData>();

    static JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

    public static string ConfigDataFullPath
    {
        get
        {
            return Application.dataPath + "/Resources/StaticData/" + ConfigDataFile;
        }
    }

    public void LoadAllConfigData()
    {
        string json = GS2Runner.LoadText(ConfigDataFile);
        if (string.IsNullOrEmpty(json))
        {
            Debug.LogError("找不到配置数据：" + ConfigDataFile);
            return;
        }
        cds = JsonConvert.DeserializeObject<Dictionary<string, BaseConfigData>>(json, Settings);
    }

    public void SaveAllConfigData()
    {
        File.WriteAllText(ConfigDataFullPath, JsonConvert.SerializeObject(cds, Formatting.Indented, Settings));
    }

    /// <summary>
    /// Null when no config has that pName.
    /// </summary>
    public BaseConfigData GetUnitData(string pName)
    {
        BaseConfigData cd;
        cds.TryGetValue(pName, out cd);
        return cd;
    }
}
