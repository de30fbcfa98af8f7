using UnityEngine;

/// <summary>
/// The editor's key/value store: the same kind of file as LocalConfigXML, kept in ProjectXML.xml
/// in the persistent folder.
/// </summary>
public class ProjectXML : LocalConfigXML
{
    private static ProjectXML instance;
    public static new ProjectXML Instance => instance ?? (instance = new ProjectXML());

    protected override string FilePath => Application.persistentDataPath + "/ProjectXML.xml";
}
