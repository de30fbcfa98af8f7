using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The editor's key/value store: an XML file in the persistent folder, one Item element a key,
/// written at each Write.
/// </summary>
public class ProjectXML
{
    private static ProjectXML instance;
    public static ProjectXML Instance
    {
        get { return instance != null ? instance : (instance = new ProjectXML()); }
    }

    private static string FilePath
    {
        get { return Application.persistentDataPath + "/ProjectXML.xml"; }
    }

    private XmlDocument Load()
    {
        XmlDocument doc = new XmlDocument();
        if (File.Exists(FilePath))
        {
            doc.Load(FilePath);
        }
        else
        {
            doc.AppendChild(doc.CreateElement("Project"));
        }
        return doc;
    }

    private static XmlElement Find(XmlDocument doc, string key)
    {
        foreach (XmlElement item in doc.DocumentElement.ChildNodes)
        {
            if (item.GetAttribute("key") == key)
            {
                return item;
            }
        }
        return null;
    }

    public void Write(string key, string value)
    {
        XmlDocument doc = Load();
        XmlElement item = Find(doc, key);
        if (item == null)
        {
            item = doc.CreateElement("Item");
            item.SetAttribute("key", key);
            doc.DocumentElement.AppendChild(item);
        }
        item.InnerText = value;
        doc.Save(FilePath);
    }

    /// <summary>
    /// A key never written reads as null.
    /// </summary>
    public void Read(string key, out string value)
    {
        XmlElement item = Find(Load(), key);
        value = item != null ? item.InnerText : null;
    }
}
