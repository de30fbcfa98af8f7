/// <summary>
/// Config carrying the wall's distance and angle into AttackRotateWallAffect.
/// </summary>
public class AttackRotateWallCD : AffectConfigData
{
	public float distance = 5;
	public float angle = 45;

	public AttackRotateWallCD()
	{
		typeName = "AttackRotateWallAffect";
	}

}
