using System.Collections.Generic;

/// <summary>
/// Config data of a unit: typeName is the unit prefab, modelName the model (actor) it wears, and
/// cds the configs of the affects it carries.
/// </summary>
public class UnitConfigData : BaseConfigData
{
    public string modelName;
    public List<AffectConfigData> cds = new List<AffectConfigData>();

    public UnitConfigData()
    {
        typeName = "Unit";
    }

    public override string GetActorName()
    {
        return modelName;
    }
}
