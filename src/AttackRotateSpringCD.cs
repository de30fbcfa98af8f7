/// <summary>
/// Config for AttackRotateSpringAffect; typeName ties it to that affect.
/// </summary>
public class AttackRotateSpringCD : AffectConfigData
{
	public AttackRotateSpringCD()
	{
		typeName = "AttackRotateSpringAffect";
	}
}
