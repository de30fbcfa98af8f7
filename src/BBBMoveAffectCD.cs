/// <summary>
/// The player's mover: still until launched, its speed capped at maxSpeed.
/// </summary>
public class BBBMoveAffectCD : LineMoveAffectCD
{
    public BBBMoveAffectCD()
    {
        typeName = "BBBMoveAffect";
        speed = 0;
    }
}
