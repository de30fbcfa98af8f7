using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the local CSV tables: the files that the version check copied to the persistent folder.
/// </summary>
public class CsvConfigDataManager : SingleBase<CsvConfigDataManager>
{
    public const string encoding = "utf-8";

    /// <summary>
    /// Creates a loader of type t (its constructor makes it the table's instance) and hands it the
    /// bytes of name.csv.
    /// </summary>
    public void loadLocalCsvFile(string name, Type t)
    {
        byte[] file = File.ReadAllBytes(Application.persistentDataPath + "/" + name + ".csv");
        ManagerCsv csv = (ManagerCsv)Activator.CreateInstance(t);
        csv.Init(file, encoding);
    }
}
