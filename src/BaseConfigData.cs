using System;

/// <summary>
/// The config data of a unit or an affect: pName is its id, uName the name shown, and typeName the
/// class (or prefab) it creates.
/// </summary>
public class BaseConfigData
{
    public string pName;
    public string uName;
    public string typeName;

    public BaseConfigData()
    {
        pName = Guid.NewGuid().ToString();
    }

    public string GetUName()
    {
        return uName;
    }

    /// <summary>
    /// The model the unit wears; only unit configs name one.
    /// </summary>
    public virtual string GetActorName()
    {
        return null;
    }
}
