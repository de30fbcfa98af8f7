/*
 * Keeps string pairs as item elements, each with a key and a value attribute, under a config root.
 * Every call reloads the file from disk, and every Write saves it back, so nothing is cached
 * between calls. Subclasses change only FilePath.
 */
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Key/value pairs kept in LocalConfig.xml in the persistent folder, written on each change.
/// </summary>
public class LocalConfigXML
{
    private static LocalConfigXML _instance;
    /// <summary>
    /// Built on first use; ProjectXML keeps its own separate instance.
    /// </summary>
    public static LocalConfigXML Instance => _instance ?? (_instance = new LocalConfigXML());

    protected virtual string FilePath => Application.persistentDataPath + "/LocalConfig.xml";

    private XDocument LoadDoc()
    {
        if (File.Exists(FilePath))
        {
            return XDocument.Load(FilePath);
        }
        // A missing file reads as an empty config root; nothing is saved until Write.
        return new XDocument(new XElement("config"));
    }

    private static XElement Find(XDocument doc, string key)
    {
        foreach (var item in doc.Root.Elements("item"))
        {
            // Returns the first item whose key attribute matches; an item without that attribute
            // never matches a non-null key.
            if ((string)item.Attribute("key") == key)
            {
                return item;
            }
        }
        return null;
    }

    public void Write(string key, string value)
    {
        XDocument doc = LoadDoc();
        XElement item = Find(doc, key);
        if (item == null)
        {
            item = new XElement("item", new XAttribute("key", key));
            doc.Root.Add(item);
        }
        // Writing an existing key replaces its value, so the key keeps a single item.
        item.SetAttributeValue("value", value);
        doc.Save(FilePath);
    }

    public bool HasKey(string key)
    {
        return Find(LoadDoc(), key) != null;
    }

    /// <summary>
    /// A key never written reads as null.
    /// </summary>
    public bool Read(string key, out string value)
    {
        XElement item = Find(LoadDoc(), key);
        // An item with no value attribute gives true with a null value.
        value = item == null ? null : (string)item.Attribute("value");
        return item != null;
    }
}
