/// <summary>
/// Spin config: the speed moves from startSpeed to endSpeed over time seconds.
/// </summary>
public class BBBeatBackRotateCD : AffectConfigData
{
	public float startSpeed = 1f, endSpeed = 0, time = 0.3f;
	public BBBeatBackRotateCD()
	{
		typeName = "BBBeatBackRotateAffect";
	}
}
