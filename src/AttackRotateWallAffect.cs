/*
 * Makes the target a damaging rotating wall. A non-floor unit with UnitRotateAffect that stays in
 * contact is handled at most once per 0.1 seconds: it is knocked back and spun, and the camera
 * shakes. Outside invincibility the hit also spawns the Compose prefab. Unless the hit cooldown is
 * running, it costs one HP from the AttrVHAffect that InitAttrVHAffect caches. At the minimum HP
 * the player is removed and the ad revive UI is loaded. While invincible, LateUpdate pulses the
 * player's mesh transparency until ResetInvincible ends it.
 */
using GS2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 只对自身起效果(附加效果)
/// </summary>
public class AttackRotateWallAffect : AffectBase
{
	/// <summary>
	/// Time.time of the last accepted collision; contacts within 0.1 seconds of it are ignored.
	/// </summary>
	float lastTime;
	/// <summary>
	/// Overwritten from AttackRotateWallCD in InitialAffectCData.
	/// </summary>
	public float angle = 45;
	public float distance = 5;
	/// <summary>
	/// Set by InitAttrVHAffect. While ava is null, hits still knock back but cost no HP.
	/// </summary>
	private GS2.Unit playerUnit;
	private AttrVHAffect ava;                   //接口拿数值用
	public bool isInvincible = false;
	/// <summary>
	/// Sets both the invincibility length and the hit cooldown. InvincibleByTime overwrites it, so
	/// after a revive's InvincibleByTime(1) every later hit uses 1 second.
	/// </summary>
	private float wudiTime = 0.3f;
	/// <summary>
	/// Written to _TransparentsIntensity on the player's meshes; LateUpdate moves it between 0 and
	/// 1.
	/// </summary>
	private float colorValue = 0.0f;
	private int state = 1;                      //状态机 1表示不透明-》透明   2透明-》不透明
	/// <summary>
	/// Set by a damaging hit and cleared by Unbeatable wudiTime seconds later; while it is set,
	/// further hits do no damage.
	/// </summary>
	private bool isunbeatable = false;        //是否判断连续碰撞
	public override void ReturnGo()
	{
		vp_Timer.CancelAll("ResetInvincible");
		target.OnCollisionStayAction -= OnCollision;
		base.ReturnGo();
	}
	public override void InitialAffectCData(AffectConfigData cData)
	{
		base.InitialAffectCData(cData);
		AttackRotateWallCD cd = cData as AttackRotateWallCD;
		angle = cd.angle;
		distance = cd.distance;
	}

	public override void Initial(AffectData msg)
	{
		target.OnCollisionStayAction += OnCollision;
		// The HP affect is looked up one second later, so hits before then cost no HP.
		vp_Timer.In(1f,()=> { InitAttrVHAffect(); });
	}
	/// <summary>
	/// Caches the first field unit whose unitPName matches, together with its AttrVHAffect.
	/// AdActivateUI calls this again after a revive so the cache moves to the new player unit.
	/// </summary>
	public void InitAttrVHAffect()		//接口拿数值用
	{
		var playerUnit = new GS2.Unit();
		foreach (var item in SingletonBehaviour<FieldManager>.Instance.units)
		{
			if (item.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")//P卡Name
			{
				playerUnit = item;
				break;
			}
		}
		this.playerUnit = playerUnit;
		ava = playerUnit.GetAffect<AttrVHAffect>();
	}

    public void InvincibleByTime(float time)
    {
        isInvincible = true;
        vp_Timer.In(time, () => { ResetInvincible(); });
		wudiTime = time;
	}
    /// <summary>
    /// Ends the pulse at intensity 1 on all five meshes. The actor must have children 0 to 4 with
    /// these paths, or GetChild throws.
    /// </summary>
    void ResetInvincible()
    {
        isInvincible = false;

		colorValue = 1;
		if (playerUnit.actor != null)
		{
			Transform playerActor = playerUnit.actor.transform;
			playerActor.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
			playerActor.GetChild(1).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
			playerActor.GetChild(2).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
			playerActor.GetChild(3).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
			playerActor.GetChild(4).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
		}
	}
	void OnCollision(Collision obj)
	{
		if (!GamingUI.Instance)
		{
			return;
		}
		if (Time.time - lastTime < 0.1f)
		{
			return;
		}

		if (obj.gameObject.layer == LayerMask.NameToLayer("Floor"))
		{
			return;
		}

		UnitRotateAffect ctrl = null;
		if (!GetPlayerBBB(obj.gameObject, ref ctrl))
		{
			return;
		}
		lastTime = Time.time;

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
			level = (uint)SingleBase<OnlyIDSystem>.Instance.GetMaxID(),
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
		//Camera Shake
		SingletonBehaviour<GS2Runner>.Instance.MainCamera.DOShakePosition(0.07f, new Vector3(0.15f, 0.15f, 0.15f), 10, 90, true);
		// While invincible, a hit still knocks back and spins the unit but only refreshes the
		// pulse: there is no Compose prefab, no HP loss and no cooldown.
		if (isInvincible)											//无敌时碰撞效果
		{
			InvincibleEffect();
			return;
		}
		Action<GameObject> act = (prefab) =>
		{
			GameObject go = GameObject.Instantiate(prefab);
			go.transform.position = new Vector3(obj.contacts[0].point.x, (obj.contacts[0].point.y + 1.0f), obj.contacts[0].point.z);
			Destroy(go, 0.3f);
		};
		GS2Runner.LoadPrefab("Compose", act);

        // DecHeartHp receives cur before ChangeHP(-1), so cur 3 reports 3 and then drops to 2.
        // With min 0, a hit at cur 1 leaves 0 and triggers death.
        if (!isunbeatable)
        {
            if (ava)
            {
                InvincibleByTime(wudiTime);

                if (GamingUI.Instance)
                {
                    GamingUI.Instance.AddTimeSpend(3);
                    GamingUI.Instance.DecHeartHp((int)ava.cur);
                    GamingUI.Instance.PlayHitAni();
                }
                ava.ChangeHP(-1);
                if (ava.cur <= ava.min)
                {
                    // The player dies where it was hit: the revive places a new one there.
                    GS2.Unit player = ava.GetTarget();
                    GamePlayerInfo.Instance.PlayerDeadPos = player.transform.position;
                    GamePlayerInfo.Instance.PlayerDeadeAngles = player.transform.localEulerAngles;
                    GameGlobal.DeadLevel = GameGlobal.CurrentLevelID;
                    GameGlobal.DeadNum++;
                    player.ReturnGo();
                    // The loaded UI's Finished path creates the replacement player at the recorded
                    // death position.
                    GS2Runner.LoadPrefab("AdActivateUI", (go) => Instantiate(go));
                }


                IDictionary<string, string> itemParam = new Dictionary<string, string>();
                itemParam.Add("DevID", SystemInfo.deviceUniqueIdentifier);
                itemParam.Add("ADType", "RewardedAd");
                FlurrySDK.Flurry.LogEvent("ADShow", itemParam, true);
            }
            // Runs whether or not ava exists, so the cooldown starts even when no HP was lost.
            vp_Timer.In(wudiTime, () => { Unbeatable(); });
            isunbeatable = true;
        }
    }

	private void InvincibleEffect()                  //无敌时碰撞效果
	{
		// Only the first renderer is checked; the other four paths must exist.
		if (playerUnit && (playerUnit.actor != null))
		{
			Transform playerActor = playerUnit.actor.transform;
			if (playerActor
				&& playerActor.GetChild(0).GetChild(0).GetComponent<MeshRenderer>() != null)
			{
				playerActor.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
				playerActor.GetChild(1).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
				playerActor.GetChild(2).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
				playerActor.GetChild(3).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
				playerActor.GetChild(4).GetChild(0).GetComponent<MeshRenderer>().material.SetFloat("_TransparentsIntensity", colorValue);
            }
        }
	}
    /// <summary>
    /// While invincible, each frame moves colorValue by 0.1 and reverses at 0 and 1. One pulse from
    /// 0 up to 1 and back takes about twenty frames.
    /// </summary>
    void LateUpdate()
    {
		if (isInvincible)
		{
			switch (state)
			{
				case 1:
					colorValue += 0.1f;
					if (colorValue >= 1)
					{
						state = 2;
					}
					break;
				case 2:
					colorValue -= 0.1f;
					if (colorValue <= 0)
					{
						state = 1;
					}
					break;
				default:
					break;
			}

			InvincibleEffect();
		}
    }
	private void Unbeatable()
	{
		isunbeatable = false;
	}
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
