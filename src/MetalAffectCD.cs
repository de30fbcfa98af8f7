using GS2;

/// <summary>
/// What a unit is made of.
/// </summary>
public class MetalAffectCD : AffectConfigData
{
    public MetalInfo metalInfo = new MetalInfo();

    public MetalAffectCD()
    {
        typeName = "MetalAffect";
    }
}
