/*
 * Static helpers for text files under Application.dataPath. AddTxtTextByFileStream writes UTF-8
 * text to Resources/GameData/<name>.txt. ReadTxtByResources loads the GameData/<name> text asset
 * through Resources. The remaining helpers write fixed lines, append a line to MyInfo.txt, or read
 * a fixed file under Json.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class TxtWriteAndRead
{
    /// <summary>
    /// Holds the last asset loaded by ReadTxtByResources.
    /// </summary>
    public static TextAsset m_Txt;

    public static void AddTxtTextByFileStream(string txtText, string fileName)
    {
        // FileMode.Create truncates an existing file. The GameData folder must already exist.
        FileStream fs = new FileStream(Application.dataPath + "/Resources/GameData/" + fileName + ".txt", FileMode.Create);
        byte[] bytes = Encoding.UTF8.GetBytes(txtText);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
        fs.Dispose();
    }

    public static void ReWriteMyTxtByFileStreamTxt()
    {
        string path = Application.dataPath + "/GameData/MyTxtByFileStream.txt";
        string[] lines = new string[] { "123", "321", "234" };
        // Overwrites the file with the three fixed lines.
        File.WriteAllLines(path, lines);
    }

    public static void AddTxtTextByFileInfo(string txtText)
    {
        string path = Application.dataPath + "/MyInfo.txt";
        StreamWriter sw;
        FileInfo fi = new FileInfo(path);
        // The first call creates MyInfo.txt, and later calls append one line each.
        if (!File.Exists(path))
        {
            sw = fi.CreateText();
        }
        else
        {
            sw = fi.AppendText();
        }
        sw.WriteLine(txtText);
        sw.Close();
        sw.Dispose();
    }

    public static string ReadTxtByResources(string fileName)
    {
        // Resources.Load returns null for an unknown name, so the next line would throw.
        m_Txt = Resources.Load<TextAsset>("GameData/" + fileName);
        return m_Txt.text;
    }

    public static void ReadTxtByAllLines()
    {
        File.ReadAllLines(Application.dataPath + "/Json/MyTxtByFileInfo.txt");
    }

    public static void ReadTxtByAllText()
    {
        File.ReadAllText(Application.dataPath + "/Json/MyTxtByFileInfo.txt", Encoding.UTF8);
    }

    public static void ReadTxtByStreamReader()
    {
        StreamReader reader = new StreamReader(Application.dataPath + "/Json/MyTxtByFileInfo.txt");
        reader.ReadToEnd();
        reader.Close();
    }

    public static void ReadTxtByFileStream()
    {
        FileStream fs = new FileStream(Application.dataPath + "/Json/MyTxtByFileInfo.txt", FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        Encoding.UTF8.GetString(bytes);
    }
}
