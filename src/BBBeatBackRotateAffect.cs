/*
 * Adds a temporary spin to an angular speed. UpdateSpeed adds an offset interpolated from
 * startSpeed to endSpeed over time seconds, counted from InitialAffectCData. Once that span
 * passes, the affect returns itself to its target instead.
 */
using GS2;
using UnityEngine;
/// <summary>
/// 被击飞后带角度变动  确保唯一性
/// </summary>
public class BBBeatBackRotateAffect : AffectBase
{
	private uint _weight;

	public uint weight
	{
		get
		{
			return _weight;
		}

		set
		{
			_weight = value;
		}
	}

	private float startSpeed, endSpeed, time = 1f, startTime;
	public void UpdateSpeed(ref float angleSpeed)
	{
		if (isOld())
		{
			target.ReturnGOAff(this);
			return;
		}
		angleSpeed = angleSpeed + GetOffSpeed();
	}

	public override void InitialAffectCData(AffectConfigData cData)
	{
		base.InitialAffectCData(cData);
		BBBeatBackRotateCD cd = selfCData as BBBeatBackRotateCD;
		startSpeed = cd.startSpeed;
		endSpeed = cd.endSpeed;
		time = cd.time;
		startTime = Time.time;
	}
	public override void Initial(AffectData msg)
	{
		base.Initial(msg);
		//清理先前的 : 确保唯一
		var aff = target.GetAffet(GetType());
		if (aff != null)
		{
			target.ReturnGOAff(aff);
		}
	}
	float GetOffSpeed()
	{
		// With the defaults 1, 0 and 0.3 s: at 0.15 s, cur is 0.5 and the offset is 0.5.
		float cur = (Time.time - startTime) / time;
		return startSpeed + (endSpeed - startSpeed) * cur;
	}
	bool isOld()
	{
		if (Time.time - startTime > time)
		{
			return true;
		}
		return false;
	}
}
