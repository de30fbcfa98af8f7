/// <summary>
/// The unit's own turning speed about the up axis, in degrees per second.
/// </summary>
public class UnitRotateAffectCD : AffectConfigData
{
    public float angleSpeed = 0;

    public UnitRotateAffectCD()
    {
        typeName = "UnitRotateAffect";
    }
}
