/*
 * Wraps Unity Ads placements: a rewarded video whose result goes to the caller's callback, and an
 * interstitial with no callback. Each ad shown records Time.time in GameGlobal.LastPlayADTime.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class UnityADSMgr: SingletonBehaviour<UnityADSMgr>
{
    /// <summary>
    /// 点击按键显示广告。
    /// </summary>
    public bool ShowRewardedAd(Action<ShowResult> result)
    {
        // With ads off the callback runs at once with Finished, yet the method returns false, so a
        // caller can get a finished result and a false return together.
        if (!GS2GameLauncher.Instance.isAds)
        {
            result.Invoke(ShowResult.Finished);
            return false;
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            GameGlobal.LastPlayADTime = Time.time;
            var options = new ShowOptions { resultCallback = result };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        else
        {
            // When no ad is ready the callback is never invoked; a hint is loaded and removed one
            // second after it appears.
            GS2Runner.LoadPrefab("HintUI",
                obj => {
                   var go = GameObject.Instantiate(obj);
                   go.transform.GetComponent<HintUI>().ShowHind("未获取到广告，请稍后重试", "#FFFFFF");
                   GameObject.Destroy(go,1);
                });
           
            return false;
        }
       
    }

    public void ShowInterstitialAd()
    {
        if (Advertisement.IsReady("InterstitialVideo"))
        {
            GameGlobal.LastPlayADTime = Time.time;
            Advertisement.Show("InterstitialVideo");

        }
    }
}
