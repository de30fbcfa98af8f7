/// <summary>
/// Hit points: the starting value and its bounds.
/// </summary>
public class AttrVHAffectCD : AffectConfigData
{
    public float cur = 3;
    public float min = 0;
    public float max = 3;

    public AttrVHAffectCD()
    {
        typeName = "AttrVHAffect";
    }
}
