using System;
using System.Collections.Generic;

namespace Tables
{
    /// <summary>
    /// The table files under StaticData/: a header line, a meta line, then one row a line, its first
    /// cell the row's id. Each table's rows become models of the class named after the table
    /// ("Upgrade" gives UpgradeModel), whose initModel reads the row from cell 1.
    /// </summary>
    public class ModelManager : SingleBase<ModelManager>
    {
        private static readonly string[] tableNames = { "rate", "Upgrade", "PartDetail", "SlotItem", "LevelLine" };

        private TableFileConfig config = new TableFileConfig();
        private Dictionary<string, Dictionary<int, BaseModel>> tables = new Dictionary<string, Dictionary<int, BaseModel>>();

        /// <summary>
        /// Loads every table from the folder path under StaticData/ ("" for StaticData/ itself).
        /// </summary>
        public void InitSystemData(string path)
        {
            foreach (string table in tableNames)
            {
                tables[table] = LoadTable(path + table + ".csv", Type.GetType("Tables." + table + "Model"));
            }
        }

        private Dictionary<int, BaseModel> LoadTable(string file, Type modelType)
        {
            Dictionary<int, BaseModel> models = new Dictionary<int, BaseModel>();
            string[] lines = GS2Runner.LoadText(file).Replace("\r", "").Split('\n');
            Dictionary<string, HeaderInfo> headerInfos = new Dictionary<string, HeaderInfo>();
            string[] headers = lines[0].Split(config.Separators);
            string[] metas = lines[1].Split(config.Separators);
            for (int i = 0; i < headers.Length; i++)
            {
                headerInfos[headers[i]] = new HeaderInfo { ColumnIndex = i, HeaderName = headers[i], HeaderMeta = metas[i] };
            }
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Length == 0 || lines[i].StartsWith("#"))
                {
                    continue;
                }
                TableObjectRow row = new TableObjectRow(i, headerInfos);
                row.Values = lines[i].Split(config.Separators);
                BaseModel model = (BaseModel)Activator.CreateInstance(modelType);
                model.initModel(row.Values);
                models[Convert.ToInt32(row.GetPrimaryKey())] = model;
            }
            return models;
        }

        public T getModel<T>(string table, int id) where T : BaseModel
        {
            return (T)tables[table][id];
        }

        /// <summary>
        /// The table's models by id.
        /// </summary>
        public Dictionary<int, T> getModels<T>(string table) where T : BaseModel
        {
            Dictionary<int, T> models = new Dictionary<int, T>();
            foreach (var pair in tables[table])
            {
                models[pair.Key] = (T)pair.Value;
            }
            return models;
        }
    }
}
