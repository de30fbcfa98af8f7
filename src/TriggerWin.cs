/*
 * Slot machine window that creates slotNum reels, gives them shared speed settings and sequences
 * them: StartAllRotate plays the handle animation and starts reels half a second apart, each stop
 * press stops the first running reel, and the last reel, which never auto-stops, is stopped after
 * a rewarded ad finishes or by StopAllRotate. Reel events drive the sounds and the stop button
 * sprite, and TriggerMgr gets each result through the callback passed to Initial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FlurrySDK;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class TriggerWin : MonoBehaviour
{
    public int slotNum = 3;
    public float accelerat = 10;

    public float angleSpeed = 2000;
    public float autoStopTime = 5;
    public float minSpeed = 200;
    /// <summary>
    /// Fixed result per reel by index; a negative entry picks a random item when the spin starts.
    /// The array needs at least slotNum entries.
    /// </summary>
    public int[] resultsIDs = new int[] {0, 0, -1};
    private Button closeBtn;

    private Animation ani;
    private GameObject drop;

    private SlotTrigger[] slotTriggers;
    private RectTransform slotTf;

    private List<SlotItem> slotItemLis;
    private Button StopBtn;
    private Image StopBtnImg;
    [SerializeField] internal TriggerResultShow triggerResultShow;
    private SoundHelp[] soundHelps;
    private void Awake()
    {
        drop = transform.Find("drop").gameObject;
        ani = GetComponent<Animation>();
        slotTriggers = new SlotTrigger[slotNum];
        closeBtn = transform.Find("SlotBg/Button").GetComponent<Button>();
        closeBtn.onClick.AddListener(HideUI);
        slotTf = transform.Find("SlotBg/Slot").GetComponent<RectTransform>();
        StopBtnImg = transform.Find("StopBtn").GetComponent<Image>();
        StopBtn = transform.Find("StopBtn").GetComponent<Button>();
        StopBtn.onClick.AddListener(ClickStop);
        triggerResultShow = transform.Find("SlotBg/Result").GetComponent<TriggerResultShow>();
        // Sounds are used by position among the children, indices 0 to 5, so the child order under
        // this object matters.
        soundHelps = transform.Find("AudidoSound").GetComponentsInChildren<SoundHelp>();
        for (var i = 0; i < slotNum; i++)
        {
            var go = Instantiate(GS2Runner.LoadRes<GameObject>("AssetLib/TriggerWin/SlotScrollView.prefab"));
            go.transform.SetParent(slotTf);
            slotTriggers[i] = go.GetComponent<SlotTrigger>();
            slotTriggers[i].index = i;
            slotTriggers[i].accelerat = accelerat;
            slotTriggers[i].angleSpeed = angleSpeed;
            slotTriggers[i].minSpeed = minSpeed;
            slotTriggers[i].OnCut += OnSlotTriggerCut;
            slotTriggers[i].OnResults += OnSlotTriggerResults;
            // -1 disables the auto-stop timer on the last reel, leaving it to the ad path in
            // ClickStop.
            if (i == slotNum - 1)
                slotTriggers[i].autoStopTime = -1;
            else
                slotTriggers[i].autoStopTime = autoStopTime;
        }
    }

    public void OnSlotTriggerResults(int index)
    {
        // The last reel plays sound 3 on landing and the others sound 5; both pause sounds 2 and
        // 4.
        if (index == slotTriggers.Length-1)
        {
            soundHelps[2].PlayPause();
            soundHelps[3].PlaySound();
            soundHelps[4].PlayPause();
        }
        else
        {
            soundHelps[2].PlayPause();
            soundHelps[5].PlaySound();
            soundHelps[4].PlayPause();
        }
    }

    public void OnSlotTriggerCut(int index)
    {
        // When the second-to-last reel starts decelerating, the next stop press targets the last
        // reel, so the button switches to its second sprite.
        if (index == slotTriggers.Length-2)
        {
            var tex2d = GS2Runner.LoadRes<Texture2D>("AssetLib/TriggerWin/stop-button2.png");
            StopBtnImg.sprite = Sprite.Create(tex2d,new Rect(0,0,tex2d.width,tex2d.height),new Vector2(0.5f,0.5f),100);
        }
        
    }

    private void ClickStop()
    {
        // Each click stops the first reel still in run and returns; only if none of the earlier
        // reels is running does the loop reach the last index and request a rewarded ad instead of
        // stopping directly.
        for (var i = 0; i < slotTriggers.Length; i++)
        {
            if (i == slotTriggers.Length - 1)
            {
                soundHelps[2].PlayPause();
                closeBtn.enabled = false;
                StopBtn.interactable = false;
                // Logs an ad click analytics event carrying the device ID before showing the ad.
                IDictionary<string, string> viewParams = new Dictionary<string, string>();
                viewParams.Add("DevID", SystemInfo.deviceUniqueIdentifier);
                viewParams.Add("ADType", "RewardedAd");
                Flurry.LogEvent("ADClick", viewParams, true);
                // A true return means the ad is showing and AdsBack will stop the reel or restore
                // the buttons, so they stay disabled. With ads turned off, ShowRewardedAd runs
                // AdsBack with Finished before returning false, so the last reel stops and the
                // buttons are then re-enabled here.
                if (SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(AdsBack))
                {
                    closeBtn.enabled = false;
                    StopBtn.interactable = false;
                }
                else
                {
                    closeBtn.enabled = true;
                    StopBtn.interactable = true;
                }
                return;
            }

            if (slotTriggers[i].triggerEnum == TriggerMgr.TriggerEnum.run)
            {
                StopRoate(i);
                return;
            }
        }
    }

    private void AdsBack(ShowResult obj)
    {
        switch (obj)
        {
            // Only a fully watched ad stops the last reel; skipping or failing restores the
            // buttons so the player can try again.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                soundHelps[4].PlaySound();
                StopRoate(slotTriggers.Length - 1);
                break;
            case ShowResult.Skipped:
                closeBtn.enabled = true;
                StopBtn.interactable = true;
                soundHelps[2].PlaySound();
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                closeBtn.enabled = true;
                StopBtn.interactable = true;
                soundHelps[2].PlaySound();
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void Initial(List<SlotItem> slotItemLis, Action<int, SlotItem> OnResult)
    {
        triggerResultShow.Initial();
        closeBtn.enabled = true;
        StopBtn.interactable = true;
        this.slotItemLis = slotItemLis;
        for (var i = 0; i < slotTriggers.Length; i++) slotTriggers[i].Initial(slotItemLis, OnResult);
    }

    public void ShowUI()
    {
        var tex2d = GS2Runner.LoadRes<Texture2D>("AssetLib/TriggerWin/stop-button.png");
        StopBtnImg.sprite = Sprite.Create(tex2d,new Rect(0,0,tex2d.width,tex2d.height),new Vector2(0.5f,0.5f),100);
        drop.SetActive(false);
        triggerResultShow.Initial();
        closeBtn.enabled = true;
        // The stop button stays disabled until StartAllRotateBack has started every reel.
        StopBtn.interactable = false;
        gameObject.SetActive(true);
        soundHelps[0].PlaySound();
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void Release()
    {
        Destroy(gameObject);
    }

    public void StartRotate(int index, int resultsID)
    {
        slotTriggers[index].StartRotate(resultsID);
    }

    public void StartAllRotate()
    {
        // Any reel not in standby cancels the whole start, so a new spin cannot begin mid-spin.
        for (var i = 0; i < slotTriggers.Length; i++)
            if (slotTriggers[i].triggerEnum != TriggerMgr.TriggerEnum.standby)
            {
                Debug.Log("老虎机当前不处于待机状态");
                return;
            }
        soundHelps[1].PlaySound();
        soundHelps[2].PlaySound();
        StartCoroutine(StartAllRotateBack());
    }

    private IEnumerator StartAllRotateBack()
    {
        ani.Play("handle");
        // Waits half the length of the winBG clip, not the handle clip, before the first reel
        // starts.
        yield return new WaitForSeconds(ani.GetClip("winBG").length / 2);
        for (var i = 0; i < slotTriggers.Length; i++)
        {
            if (resultsIDs[i] < 0)
            {
                // Integer Random.Range excludes the upper bound, so with 8 items it yields 0 to 79
                // and dividing by 10 gives 0 to 7, a valid list index.
                var index = UnityEngine.Random.Range(0, slotItemLis.Count*10)/10;
                slotTriggers[i].StartRotate(index);
            }
            else
                slotTriggers[i].StartRotate(resultsIDs[i]);

            yield return new WaitForSeconds(.5f);
        }
        StopBtn.interactable = true;
    }

    public void PlayeEndAni()
    {
        drop.SetActive(true);
        ani.Play("winBG");
    }

    public void UpStopBtnSprite(int di)
    {
    }

    public void StopRoate(int index)
    {
        slotTriggers[index].StopRoate();
    }

    public void StopAllRotate()
    {
        StartCoroutine(StopAllRotateBack());
    }

    private IEnumerator StopAllRotateBack()
    {
        // Stops each running reel half a second apart, the last one included, without going
        // through the ad.
        for (var i = 0; i < slotTriggers.Length; i++)
            if (slotTriggers[i].triggerEnum == TriggerMgr.TriggerEnum.run)
            {
                slotTriggers[i].StopRoate();
                yield return new WaitForSeconds(.5f);
            }
    }
}
