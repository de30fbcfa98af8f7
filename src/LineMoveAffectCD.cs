/// <summary>
/// A mover that starts at speed along the unit's facing, never faster than maxSpeed.
/// </summary>
public class LineMoveAffectCD : AffectConfigData
{
    public float speed = 10;
    public float maxSpeed = 40;

    public LineMoveAffectCD()
    {
        typeName = "LineMoveAffect";
    }
}
