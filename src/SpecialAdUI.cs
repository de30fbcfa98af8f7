/*
 * Runs a popup that offers a rewarded ad. Start wires the two buttons, labels the offer with the
 * highest of five effect levels plus 5, turns off the game's countdown and logs an ad-show event.
 * A finished ad requests a configured unit, whose creation callback restores level data, restarts
 * the countdown, rebuilds the wall and resets GameGlobal.DeadNum; the popup destroys itself right
 * after the request. Return hands control back to GamingUI and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using GS2;

public class SpecialAdUI : MonoBehaviour
{
    public Button AdBtn;
    public Button ReturnBtn;

    public Text LevelText;




    public UIShopMsgHint hint;

    private void Start()
    {
        AdBtn.onClick.AddListener(OnAD);
        ReturnBtn.onClick.AddListener(OnReturn);

        int effectHpLevel = GamePlayerInfo.Instance.EffectHpLevel;
        int effectRecoveLevel = GamePlayerInfo.Instance.EffectRecover;
        int effectWidthLevel = GamePlayerInfo.Instance.EffectWidth;
        int effectSpeedLevel = GamePlayerInfo.Instance.EffectSpeed;
        int effectLengthLevel = GamePlayerInfo.Instance.EffectLength;


        List<int> effectList = new List<int>();
        effectList.Add(effectHpLevel);
        effectList.Add(effectRecoveLevel);
        effectList.Add(effectWidthLevel);
        effectList.Add(effectSpeedLevel);
        effectList.Add(effectLengthLevel);

        // max starts at 0, so negative levels never win. Example: levels 2, 5, 5, 1, 3 give max 5.
        int max = 0;
        for (int i = 0; i < effectList.Count; i++) // 循环找出数组a的最大值
        {
            if (effectList[i] >= max)
            {
                max = effectList[i];
            }
        }

        // In the example index is 1, the recover level; if every level were negative, none would
        // equal 0 and index would stay 0.
        int index = 0;  //初始化索引值为0
        for (int i = 0; i < effectList.Count; i++)  //循环找出数组a中最大值的索引
        {
            if (effectList[i] == max)
            {
                index = i;
                break;    //因为数组中可能有许多值都是最大值，所以找到第一个最大值后跳出循环，这样才能使得到的索引值最小
            }
        }

        int num = 0;
        // Cases follow the order the levels were added, so num is the level at index: 5 in the
        // example, shown as 10 after the +5 below.
        switch (index + 1)
        {
            case 1:
                num = effectHpLevel;
                break;
            case 2:
                num = effectRecoveLevel;
                break;
            case 3:
                num = effectWidthLevel;
                break;
            case 4:
                num = effectSpeedLevel;
                break;
            case 5:
                num = effectLengthLevel;
                break;
        }

        num = num + 5;

        LevelText.text = num + "级免费试用";

        //暂时关闭倒计时计时器
        GamingUI.Instance.timeSwitch = false;

        // Logs the show event with the device identifier and ad type; the true argument marks it
        // as a timed event.
        IDictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        parameters.Add("ADType", "RewardedAd");
        FlurrySDK.Flurry.LogEvent("ADShow", parameters, true);
    }

    public void ShowHind(string msg)
    {
        hint.ShowHind(msg, "#FFFFFF");
    }


    //播放广告
    private void OnAD()
    {
        // Offline, no ad is requested; the player sees a hint and the popup stays open.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowHind("无法获取广告");
            return;
        }
        IDictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        parameters.Add("ADType", "RewardedAd");
        FlurrySDK.Flurry.LogEvent("ADClick", parameters, true);

        SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(HandleShowResult);
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only Finished is handled; any other result leaves the popup open with the countdown
        // still off.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished://观看完毕
                {
                    Action<GameObject> onCreated = (GameObject go) =>
                    {
                        //复制当前关卡数据
                        LevelResManager.instance.SpeicalAd();
                        //倒计时开始
                        GamingUI.Instance.ADActive();
                        //复活Hp
                        ActiveWallHp();
                        //计时开始
                        GamingUI.Instance.timeSwitch = true;
                        GameGlobal.DeadNum = 0;

                    };
                    //通过CD直接构建护墙!
                    BaseConfigData unitCD = SingleBase<ConfigDataManager>.Instance.GetUnitData("39ceca75-8f40-4511-80c4-f79047d26e4e");
                    // A missing unit config returns before Destroy, leaving the popup in place.
                    if (unitCD == null)
                    {
                        Debug.LogWarning(string.Format("找不到 指定的地板单位CD"));
                        return;
                    }
                    GS2.GS2System.CreateUnit(null, unitCD, 0, onCreated);

                    Destroy(this.gameObject);
                }
                break;
        }
    }



    private void ActiveWallHp()
    {
        // Takes the first unit whose unitPName matches the given id; if none matches, the affect
        // lookup runs on this newly constructed Unit.
        GS2.Unit playerWall = new GS2.Unit();

        foreach (var item in FieldManager.Instance.units)
        {
            if (item.unitPName == "3255bde4-b2f4-4113-b5dd-01bf50dc1587")
            {

                playerWall = item;
                break;
            }
        }
        AttackRotateWallAffect affect = playerWall.GetAffect<AttackRotateWallAffect>();

        //重建
        affect.InitAttrVHAffect();
        //并且硬直1秒
        affect.InvincibleByTime(1);
    }

    private void OnReturn()
    {
        GamingUI.Instance.OnReturn();
        Destroy(this.gameObject);
    }
}
