/*
 * Turns the target into a spring. Each collision enter from a non-floor unit that carries
 * UnitRotateAffect gives that unit a short knockback and a spin through GS2System.HandleAffect. It
 * then reverses the unit's knife, flips the shared PlayerAngleSpeed, shakes the main camera, and
 * plays the spring's sound and animation. Initial subscribes the handler and ReturnGo removes it.
 */
using GS2;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 只对自身起效果(附加效果)
/// </summary>
public class AttackRotateSpringAffect : AffectBase
{
	public override void ReturnGo()
	{
		target.OnCollisionEnterAction -= OnCollision;
		base.ReturnGo();
	}
	public override void InitialAffectCData(AffectConfigData cData)
	{
		base.InitialAffectCData(cData);
	}

	public override void Initial(AffectData msg)
	{
		target.OnCollisionEnterAction += OnCollision;
	}
	void OnCollision(Collision obj)
	{
		if (obj.gameObject.layer == LayerMask.NameToLayer("Floor"))
		{
			return;
		}
		UnitRotateAffect ctrl = null;
		if (!GetPlayerBBB(obj.gameObject, ref ctrl))
		{
			return;
		}

		// Points from the contact to the hit unit's center, so the speed of 4 pushes the unit away
		// from the spring and eases to zero over 0.12 seconds.
		var pos = (obj.gameObject.transform.position - obj.contacts[0].point);
		//被冲击弹飞
		BeatBackMoveCD con = new BeatBackMoveCD();
		con.speed = (pos.normalized * 4f);
		con.endSpeed = Vector3.zero;
		con.time = 0.12f;


		GS2System.HandleAffect(new AffectData()
		{
			affectID = (uint)SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
			ownerUnitID = ctrl.GetTarget().unitID,
			lancherID = target.groupID,
			level =  (uint)SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
			cdName = con,
			affectTimes = null,
			pos = target.transform.position,
			dir = target.transform.rotation.eulerAngles,
		});

		Vector3 surfaceNormal = obj.contacts[0].normal;
		Vector3 inVector = obj.contacts[0].point - obj.gameObject.transform.position; //world
		inVector = new Vector3(inVector.x, 0, inVector.z);
		Vector3 crosss = Vector3.Cross(surfaceNormal, inVector);
		//旋转
		BBBeatBackRotateCD conRotate = new BBBeatBackRotateCD();
		conRotate.time = 0.5f;
		// The sign of the cross product's y picks the spin direction. For example, normal (0,0,1)
		// and offset (1,0,0) give y = 1, so the spin is +500.
		if (crosss.y >= 0)
		{
			conRotate.startSpeed = 500f;
			conRotate.endSpeed = 500f;
			conRotate.time = 0.06f;
		}
		else
		{
			conRotate.startSpeed = -500f;
			conRotate.endSpeed = -500f;
			conRotate.time = 0.06f;
		}

		GS2System.HandleAffect(new AffectData()
		{
			affectID = (uint)SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
			ownerUnitID = ctrl.GetTarget().unitID,
			lancherID = target.groupID,
			level = (uint)SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
			cdName = conRotate,
			affectTimes = null,
			pos = target.transform.position,
			dir = target.transform.rotation.eulerAngles,
		});

		obj.transform.GetComponent<Unit>().actor.transform.GetComponent<PlayerModelCtrl>().Knifereverse();

		//change playeranglespeed
		if (GamePlayerInfo.Instance.PlayerAngleSpeed == 0f)
		{
			GamePlayerInfo.Instance.PlayerAngleSpeed = -60f * Mathf.Deg2Rad;
		}
		else
		{
			GamePlayerInfo.Instance.PlayerAngleSpeed = -GamePlayerInfo.Instance.PlayerAngleSpeed;
		}

		//Camera Shake
		SingletonBehaviour<GS2Runner>.Instance.MainCamera.DOShakePosition(0.07f, new Vector3(0.15f, 0.15f, 0.15f), 10, 90, true);

		target.actor.transform.GetComponent<SoundHelp>().PlaySound();

		target.actor.transform.GetChild(0).GetComponent<Animator>().Play("spring001");
	}

	/// <summary>
	/// Succeeds only for objects with a Unit that has a UnitRotateAffect; aff is assigned only on
	/// that path.
	/// </summary>
	bool GetPlayerBBB(GameObject go, ref UnitRotateAffect aff)
	{
		var unit = go.GetComponent<Unit>();
		if (unit == null)
		{
			return false;
		}
		aff = unit.GetAffet(typeof(UnitRotateAffect)) as UnitRotateAffect;
		if (aff == null)
		{
			return false;
		}
		return true;
	}


}
