/*
 * Runs the rewarded-ad revive prompt. Start wires the two buttons, clears GamingUI.timeSwitch and
 * logs an ADShow analytics event. The ad button checks connectivity, logs ADClick and asks
 * UnityADSMgr for a rewarded ad, with HandleShowResult as the callback. Only a Finished result
 * revives: a unit is created from a fixed config name, and its creation callback buffs the player,
 * restores the wall and sets timeSwitch back to true. The return button hands control to
 * GamingUI.OnReturn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GS2;
using UnityEngine.Advertisements;
using System;

public class AdActivateUI : MonoBehaviour
{
	public Button ADBtn;
	public Button ReturnBtn;
	public UIShopMsgHint hint;
	private GameObject SettlementObj;

	private void Start()
	{
        ADBtn.onClick.AddListener(OnAD);
        ReturnBtn.onClick.AddListener(OnReturn);
        GamingUI.Instance.timeSwitch = false;

        IDictionary<string, string> itemParam = new Dictionary<string, string>();
        itemParam.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        itemParam.Add("ADType", "RewardedAd");
        FlurrySDK.Flurry.LogEvent("ADShow", itemParam, true);
    }
	private void HandleShowResult(ShowResult result)
	{
		// Skipped and failed results fall through the switch, so the prompt stays open and
		// timeSwitch stays false.
		switch (result)
		{
			case ShowResult.Finished:
				// This runs only after the unit below exists. The new unit uses the same unit name
				// that InitAttrVHAffect searches for, so ActiveWallHp can re-point the wall at it.
				System.Action<GameObject> act = (go) =>
				{
					LevelResManager.instance.AddPlayerBuff();

					GamingUI.Instance.ADActive();
					ActiveWallHp();

					GamingUI.Instance.timeSwitch = true;
				};

				var cd = ConfigDataManager.Instance.GetUnitData("39ceca75-8f40-4511-80c4-f79047d26e4e");
				if (cd == null)
				{
					Debug.LogWarning("找不到 指定的地板单位CD");
					// Without the config, no unit is made and this UI is not destroyed.
					return;
				}
				GS2System.CreateUnit(null, cd, 0, act);
				Destroy(gameObject);
				break;
		}
	}
    public void ShowHind(string msg)
    {
        hint.ShowHind(msg, "#FFFFFF");
    }
    private void OnAD()
	{
        //UnityADS
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowHind("无法获取广告");
            return;
        }

        IDictionary<string, string> itemParam = new Dictionary<string, string>();
        itemParam.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        itemParam.Add("ADType", "RewardedAd");
        FlurrySDK.Flurry.LogEvent("ADClick", itemParam, true);

        //UnityADS
        SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(HandleShowResult);
	}

    /// <summary>
    /// Takes the first field unit with the wall's name and re-reads the player's HP affect. It then
    /// grants one second of invincibility, which also becomes the wall's later hit cooldown.
    /// </summary>
    private void ActiveWallHp()
    {
        var playerWall = new GS2.Unit();
        foreach(var item in SingletonBehaviour<FieldManager>.Instance.units)
        {
            if(item.unitPName == "3255bde4-b2f4-4113-b5dd-01bf50dc1587")//12UnitRotateWall
            {
                playerWall = item;
                break;
            }
        }
        var wallAffect = playerWall.GetAffect<AttackRotateWallAffect>();
        wallAffect.InitAttrVHAffect();
        wallAffect.InvincibleByTime(1);
    }

	private void OnReturn()
	{
		GamingUI.Instance.OnReturn();
		Destroy(gameObject);
	}
}
