/*
 * Runs the level-cleared results screen. On Start it stops gameplay sound, may show an
 * interstitial ad, grades the clear time against the level's time and gold tables, and posts a
 * rank when the time beats the level's ranked time. Coroutines and timers then play in a chain:
 * they roll the clear time, reveal the grade, roll the gold up from zero and advance the slot
 * slider, whose completion enables the claim buttons through OnBack. A finished rewarded ad, or a
 * multiplier from the lucky button's TriggerMgr, rolls resultGold up again. OnGet adds the value
 * resultGold holds at that moment to the player's gold, reopens the main menu and destroys the
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Random = UnityEngine.Random;
using BigInteger = System.Numerics.BigInteger;
using DG.Tweening;
using UnityEngine.Advertisements;
using FlurrySDK;

/// <summary>
/// 本层通关结算画面
/// </summary>
public class SuccessUI : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves, so only one results screen is
    /// reachable through Instance.
    /// </summary>
    private static SuccessUI instance;
    public static SuccessUI Instance
    {
        get
        {
            return GetInstance();
        }
    }

    public GameObject AObj;
    public GameObject BObj;
    public Text ClearTimeText;
    public Button DoubleGetBtn;
    public Button GetBtn;
    public Button HomeBtn;
    /// <summary>
    /// True once an ad or multiplier payout has started. OnBack reads it to keep the double button
    /// disabled afterwards.
    /// </summary>
    private bool isDoubleGet;
    /// <summary>
    /// Grade from 1 to 5 set by RateCal. It is sent with the rank upload and the finish event.
    /// </summary>
    private int pingji;
    /// <summary>
    /// Reward as a unit-formatted string. Every scroll coroutine rewrites it on each step, so OnGet
    /// pays whatever value was last displayed.
    /// </summary>
    public string resultGold;
    public Text ResultText;
    public BigInteger RewardNum;
    public Image GoldImg;
    public Text RewardNumText;
    public Animation RewardNumTextAni;
    private RectTransform rewardTf;
    public GameObject SObj;
    public GameObject SSObj;
    public GameObject SSSObj;
    public SuccessUISlotSlider successUiSlotSlider;
    private float timeSpend;
    private GameObject rataGo;
    private Animation rateAni;
    private AnimationClip aniClip;
    private SoundHelp RewardNumTextSound;
    /// <summary>
    /// Stored best time for this level. Start reads it and updateRecordAni compares the new time
    /// against it.
    /// </summary>
    private double lastTime;
    private GameObject newbestGo;
    public GameObject LevelCoinObj;
    public GameObject ExtraCoinObj;
    private BigInteger levelCoin;
    /// <summary>
    /// Clears needed to fill the slot slider. It is used as the denominator of the fill.
    /// </summary>
    public int sliderNum = 3;
    public Text KillVirusText1;
    public Text KillVirusText2;
    /// <summary>
    /// Hidden until the slot slider reaches its target count, which then activates it.
    /// </summary>
    public Button LuckyButton;
    private TriggerMgr triggerMgr;
    public GameObject LeftObj;
    public GameObject RightObj;
    public Transform EffectTrans;

    /// <summary>
    /// Unity's overloaded bool test treats a destroyed object as false, so this returns null after
    /// the screen has been destroyed, not a dead reference.
    /// </summary>
    private static SuccessUI GetInstance()
    {
        if (instance)
            return instance;
        return null;
    }

    private void Awake()
    {
        // A second results screen is destroyed at once and returns before hooking any buttons, so
        // the first one keeps the static instance.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        // The prefab must have children named newbest, RewardNum and SlotSlider, or these lookups
        // throw. The Inspector values of the animation and slider fields are replaced here.
        newbestGo = transform.Find("newbest").gameObject;
        RewardNumTextAni = transform.Find("RewardNum").GetComponent<Animation>();
        GetBtn.onClick.AddListener(OnGet);
        DoubleGetBtn.onClick.AddListener(DoubleGet);
        rewardTf = transform.Find("RewardNum").GetComponent<RectTransform>();
        successUiSlotSlider = transform.Find("SlotSlider").GetComponent<SuccessUISlotSlider>();
        RewardNumTextSound = transform.Find("RewardNum").GetComponent<SoundHelp>();
        LuckyButton.onClick.AddListener(OnLucky);
    }

    /// <summary>
    /// Sets the flag before the ad shows. AdsBack clears it again unless the ad finishes.
    /// </summary>
    private void DoubleGet()
    {
        isDoubleGet = true;
        SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(AdsBack);
    }

    private void AdsBack(ShowResult obj)
    {
        // Failed and skipped ads only clear the flag and leave the buttons as they are. Only a
        // finished ad pays out.
        switch (obj)
        {
            case ShowResult.Failed:
                isDoubleGet = false;
                Debug.LogError($"The ad failed to be shown.");
                break;
            case ShowResult.Skipped:
                isDoubleGet = false;
                Debug.Log($"The ad was skipped before reaching the end.");
                break;
            case ShowResult.Finished:
                Debug.Log($"The ad was successfully shown.");
                // DoubleReward rolls the reward to three times its current value.
                DoubleReward();
                break;
        }
    }

    private void OnGet()
    {
        // Tears down the gameplay UI before deciding which level the menu should open on.
        GamePlayerInfo.Instance.PlayerDeadPos = Vector3.zero;
        GamingUI.Instance.Restart();
        GamingUI.Instance.DestoryGamingUI();
        // Both the chapter 2 and chapter 3 branches select index 0 of that chapter's level list
        // and then load MainUI with its level-select view.
        if (GameGlobal.isOpenNewLevel)
        {
            // A new level that is first in its chapter (OrderId 1) also moves the current level to
            // that chapter's first level before the menu loads.
            if (LevelDataManagerCsv.instance.GetLevelDataList()[GamePlayerInfo.Instance.PlayerMaxCanPlayLevel].OrderId == 1)
            {
                // Only chapters 2 and 3 have a case. For any other chapter no MainUI load is
                // started on this path.
                switch (LevelDataManagerCsv.instance.GetLevelDataList()[GamePlayerInfo.Instance.PlayerMaxCanPlayLevel].Chapter)
                {
                    case 2:
                        GameGlobal.CurrentLevelID = LevelDataManagerCsv.instance.Chapter2LevelList[0].ID;
                        LevelDataMgr.instance.ChangeCurrentLevelCsvDataByIndex(0);
                        GS2Runner.LoadPrefab("MainUI", obj =>
                        {
                            Instantiate(obj);
                            if (MainUI.Instance)
                            {
                                MainUI.Instance.LoadSelectLevelUI();
                            }
                        });
                        break;
                    case 3:
                        GameGlobal.CurrentLevelID = LevelDataManagerCsv.instance.Chapter3LevelList[0].ID;
                        LevelDataMgr.instance.ChangeCurrentLevelCsvDataByIndex(0);
                        GS2Runner.LoadPrefab("MainUI", obj =>
                        {
                            Instantiate(obj);
                            if (MainUI.Instance)
                            {
                                MainUI.Instance.LoadSelectLevelUI();
                            }
                        });
                        break;
                    default:
                        break;
                }
            }
            else
            {
                GS2Runner.LoadPrefab("MainUI", obj =>
                {
                    Instantiate(obj);
                    if (MainUI.Instance)
                    {
                        MainUI.Instance.LoadSelectLevelUI();
                    }
                });
            }
        }
        else
        {
            GS2Runner.LoadPrefab("MainUI", obj =>
            {
                Instantiate(obj);
                if (MainUI.Instance)
                {
                    MainUI.Instance.LoadSelectLevelUI();
                }
            });
        }
        Debug.Log("领奖之前的金币:" + GamePlayerInfo.Instance.Gold);
        // Adds the reward to the saved gold as a BigInteger: both strings are parsed with Str2Big,
        // summed, and turned back into a string with Big2Str.
        BigInteger gold;
        gold = BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Gold);
        gold = gold + BigIntegerUnitCsv.instance.Str2Big(resultGold);
        GamePlayerInfo.Instance.Gold = BigIntegerUnitCsv.instance.Big2Str(gold);
        Debug.Log("领奖之后的金币:" + GamePlayerInfo.Instance.Gold);
        // After this, GetInstance returns null, because the destroyed object tests false.
        Destroy(gameObject);
    }

    /// <summary>
    /// Scans the field units for the first one whose unitPName equals the given string. If none
    /// matches, the freshly constructed Unit is the one queried.
    /// </summary>
    private void ActiveWallHp()
    {
        GS2.Unit unit = new GS2.Unit();
        foreach (var item in SingletonBehaviour<FieldManager>.Instance.units)
        {
            if (item.unitPName == "3255bde4-b2f4-4113-b5dd-01bf50dc1587")
            {
                unit = item;
                break;
            }
        }

        var a = unit.GetAffect<AttackRotateWallAffect>();
    }


    public void SetNumText(string str)
    {
        RewardNumText.text = str;
    }

    /// <summary>
    /// RateCal has to run before UpdateLevelRank and the finish event, since both send pingji. It
    /// also has to run before ShowTime, whose PlayRateAni uses the rataGo that RateCal sets.
    /// </summary>
    private void Start()
    {
        // Removes a leftover object named Cube(Clone) if the scene still has one.
        var playerEF = GameObject.Find("Cube(Clone)");
        if (playerEF)
        {
            Destroy(playerEF);
        }
        GamingUI.Instance.StopHeartBeatSound();
        GameGlobal.DeadLevel = 0;
        GameGlobal.DeadNum = 0;

        // The interstitial shows only when more than 300 seconds of Time.time have passed since
        // LastPlayADTime.
        if (Time.time - GameGlobal.LastPlayADTime > 300)//5*60
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DevID", SystemInfo.deviceUniqueIdentifier);
            dic.Add("ADType", "InterstitialVideo");
            Flurry.LogEvent("ADClick", dic, true);
            SingletonBehaviour<UnityADSMgr>.Instance.ShowInterstitialAd();
        }
        isDoubleGet = false;
        // Both claim buttons stay disabled until the slider's fill tween finishes and calls
        // OnBack.
        GetBtn.interactable = false;
        DoubleGetBtn.interactable = false;
        timeSpend = GamingUI.Instance.timeSpend;
        // Draws the slider at the saved count before this clear is added.
        successUiSlotSlider.ShowDataProgress(sliderNum);
        RateCal(LevelDataMgr.instance.GetCurentLevelCsvData().TimeRates,
            LevelDataMgr.instance.GetCurentLevelCsvData().GoldRates);
        // Level ID 0 is treated as level 1 here for the best time and ranked time lookups.
        // updateRecordAni and UpdateLevelRank do the same.
        if (GameGlobal.CurrentLevelID == 0)
        {
            lastTime = GamePlayerInfo.Instance.GetLastTimeToLevel(1);
            // RankedTime is parsed with the invariant culture. A time equal to it still counts and
            // posts the rank.
            if (timeSpend <= double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture))
            {
                UpdateLevelRank();
            }
        }
        else
        {
            lastTime = GamePlayerInfo.Instance.GetLastTimeToLevel(GameGlobal.CurrentLevelID);
            if (timeSpend <= double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture))
            {
                UpdateLevelRank();
            }
        }
        StartCoroutine(ShowTime(timeSpend));
        // Rolls the kill count up from 0 while the time display rolls at the same time.
        StartCoroutine(ScrollKillNumEffect(0, GameGlobal.BoomNum));
        SetKillVirusText();
        IDictionary<string, string> success = new Dictionary<string, string>();
        success.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        success.Add("LevelID", GameGlobal.CurrentLevelID.ToString());
        success.Add("Rating", pingji.ToString());
        success.Add("Time", timeSpend.ToString());
        success.Add("VirusKilled", GameGlobal.BoomNum.ToString());
        Flurry.LogEvent("LevelFinnish", success, true);
    }

    IEnumerator ShowTime(float f)
    {
        ClearTimeText.text = "00:00:00";
        // The display reaches f in 25 steps of f/25, one every 0.02 s, so the roll takes about
        // half a second whatever f is. With f = 0 the loop never runs and the text stays 00:00:00.
        float addTime = f / 25.0f;
        float tmp = 0;
        while (tmp < f)
        {
            tmp += addTime;
            // Clamps the last step so the final text shows f exactly.
            if (tmp >= f)
                tmp = f;

            // Splits the seconds into parts. For example, tmp = 75.25 gives mm 1, ss 15 and xx
            // 250, which shows as 01'15'25. Only minutes, seconds and hundredths are shown.
            int hh = (int)(tmp / 3600);
            int mm = (int)((tmp - hh * 3600) / 60);
            int ss = (int)(tmp - hh * 3600 - mm * 60);
            int xx = (int)((tmp - (int)tmp) * 1000);

            ClearTimeText.text = string.Format("{0:D2}'{1:D2}'{2:D2}", mm, ss, xx / 10);
            yield return new WaitForSeconds(0.02f);
        }

        // After the roll it checks the best time, waits 0.3 s, and then reveals the grade, which
        // starts the reward chain.
        updateRecordAni();
        yield return new WaitForSeconds(0.3f);
        PlayRateAni();
        IDictionary<string, string> adShow = new Dictionary<string, string>();
        adShow.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        adShow.Add("ADType", "RewardedAd");
        Flurry.LogEvent("ADShow", adShow, true);
    }

    private void updateRecordAni()
    {
        // Only a strictly faster time shows the new-best marker, sets SuccessTimeChange to 1 and
        // saves the time. Ties and slower times set the flag to 0.
        if (timeSpend < lastTime)
        {
            GamePlayerInfo.Instance.SuccessTimeChange = 1;
            newbestGo.SetActive(true);
            //记录这一关的最佳时间
            if (GameGlobal.CurrentLevelID == 0)
            {
                GamePlayerInfo.Instance.SetLastTimeToLevel(1, timeSpend);
            }
            else
            {
                GamePlayerInfo.Instance.SetLastTimeToLevel(GameGlobal.CurrentLevelID, timeSpend);
            }
        }
        else
        {
            GamePlayerInfo.Instance.SuccessTimeChange = 0;
        }
    }

    /// <summary>
    /// Lets other code set the flag that OnBack reads.
    /// </summary>
    public void IsTrigger(bool isbool)
    {
        isDoubleGet = isbool;
    }

    /// <summary>
    /// Runs when the slider fill completes and at the end of each multiplier roll. It always
    /// enables the normal claim, and enables the double claim only while no payout has been taken.
    /// </summary>
    private void OnBack()
    {
        GetBtn.interactable = true;
        if (isDoubleGet)
        {
            DoubleGetBtn.interactable = false;
        }
        else
        {
            DoubleGetBtn.interactable = true;
        }
    }

    /// <summary>
    /// 设置星级
    /// </summary>
    public void RateCal(string timeRate, string goldRate)
    {
        // Both tables need at least five comma-separated entries, or the indexing throws. Time
        // entries must parse with the invariant culture.
        string[] timeStr = timeRate.Split(',');
        float time0 = float.Parse(timeStr[0], CultureInfo.InvariantCulture);
        float time1 = float.Parse(timeStr[1], CultureInfo.InvariantCulture);
        float time2 = float.Parse(timeStr[2], CultureInfo.InvariantCulture);
        float time3 = float.Parse(timeStr[3], CultureInfo.InvariantCulture);
        float time4 = float.Parse(timeStr[4], CultureInfo.InvariantCulture);

        string[] goldStr = goldRate.Split(',');
        string gold0 = goldStr[0];
        string gold1 = goldStr[1];
        string gold2 = goldStr[2];
        string gold3 = goldStr[3];
        string gold4 = goldStr[4];
        // Grades by thresholds: under time1 gives 4 (SS, gold1), under time2 gives 3 (S, gold2),
        // under time3 gives 2 (A, gold3), and anything else gives 1 (B, gold4). With times
        // 30,45,60,90,120, a 50 s clear falls in the time2 band and gets grade 3 with gold2.
        if (timeSpend < time0)
        {
            rataGo = SSObj;
            pingji = 4;
            resultGold = gold1;
        }
        else if (timeSpend < time1 && timeSpend >= time0)
        {
            rataGo = SSObj;
            pingji = 4;
            resultGold = gold1;
        }
        else if (timeSpend < time2 && timeSpend >= time1)
        {
            rataGo = SObj;
            pingji = 3;
            // Only this band also writes its gold into the reward label. The later scroll
            // overwrites the label.
            RewardNumText.text = gold2;
            resultGold = gold2;
        }
        else if (timeSpend < time3 && timeSpend >= time2)
        {
            rataGo = AObj;
            pingji = 2;
            resultGold = gold3;
        }
        else if (timeSpend >= time3)
        {
            rataGo = BObj;
            pingji = 1;
            resultGold = gold4;
        }
        // A passing clear lifts the grade by one step, with the matching object and gold. Only
        // grade 4 becomes 5 (SSS, gold0), and only that case adds the level to the crown list.
        if (GamingUI.Instance.isPass)
        {
            switch (pingji)
            {
                case 1:
                    rataGo = AObj;
                    pingji = 2;
                    resultGold = gold3;
                    break;
                case 2:
                    rataGo = SObj;
                    pingji = 3;
                    resultGold = gold2;
                    break;
                case 3:
                    rataGo = SSObj;
                    pingji = 4;
                    resultGold = gold1;
                    break;
                case 4:
                    rataGo = SSSObj;
                    pingji = 5;
                    resultGold = gold0;
                    GamePlayerInfo.Instance.AddCrownLevelToList(LevelDataMgr.instance.GetCurentLevelCsvData().ID);
                    break;
            }
        }
    }

    public void PlayRateAni()
    {
        // Needs rataGo set by RateCal, carrying an Animation with a default clip.
        rateAni = rataGo.GetComponent<Animation>();
        rataGo.SetActive(true);

        aniClip = rateAni.clip;
        rateAni.Play(aniClip.name);
        // Timers chain the steps: after the clip length the coin labels are filled, 0.2 s later
        // the gold rolls from 0 to levelCoin, and 2 s after that the slider advances.
        vp_Timer.In(aniClip.length, () =>
        {
            LevelCoinObj.transform.GetChild(0).GetComponent<Text>().text = resultGold;
            ExtraCoinObj.transform.GetChild(0).GetComponent<Text>().text = BigIntegerUnitCsv.instance.Big2Str(GameGlobal.LevelGoldReward);
            levelCoin = BigIntegerUnitCsv.instance.Str2Big(resultGold);
            vp_Timer.In(0.2f, () =>
            {
                GoldImg.gameObject.SetActive(true);
                RewardNumText.gameObject.SetActive(true);
                StartCoroutine(ScrollNumEffect(0, levelCoin));
                vp_Timer.In(2.0f, () =>
                {
                    successUiSlotSlider.UpDataProgress(sliderNum, MultipleReward, OnBack);
                });
            });
        });
    }

    private void DoubleReward()
    {
        // Buttons stay off during the roll. isDoubleGet is still true from DoubleGet, so the final
        // OnBack leaves the double button disabled.
        GetBtn.interactable = false;
        DoubleGetBtn.interactable = false;
        BigInteger num = BigIntegerUnitCsv.instance.Str2Big(resultGold);
        StartCoroutine(MultipleRewardBack(num, 3));
    }

    /// <summary>
    /// Same roll as DoubleReward but with a caller-given multiple, and it sets the flag itself.
    /// With a multiple of 1 the loop never runs and OnBack is called at once.
    /// </summary>
    private void MultipleReward(int multiple)
    {
        isDoubleGet = true;
        GetBtn.interactable = false;
        DoubleGetBtn.interactable = false;
        BigInteger num = BigIntegerUnitCsv.instance.Str2Big(resultGold);
        StartCoroutine(MultipleRewardBack(num, multiple));
    }

    IEnumerator ScrollNumEffect(BigInteger big, BigInteger endValue)
    {
        RewardNumTextSound.PlaySound();
        float timer = 0;
        var startInt = big;
        var endInt = endValue;
        // The step is one fiftieth of the gap, with integer division and at least 1. A gap of 1000
        // moves 20 per step over about 50 frames, while a gap of 30 moves 1 per step over 30
        // frames.
        var addint = (endInt - startInt) / 50;
        if (addint <= 0)
        {
            addint = 1;
        }

        while (startInt < endInt)
        {
            timer += 0.02f;
            startInt += addint;
            if (startInt >= endInt)
            {
                startInt = endInt;
            }
            // Each step rewrites resultGold, so the claimed amount follows the displayed one.
            resultGold = BigIntegerUnitCsv.instance.Big2Str(startInt);

            RewardNumText.text = resultGold;

            // Pulses the label about every 0.1 s of steps.
            if (timer >= 0.1f)
            {
                PlayGoldAni();
                timer = 0;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator ScrollKillNumEffect(BigInteger big, int endValue)
    {
        RewardNumTextSound.PlaySound();
        float timer = 0;
        var startInt = big;
        var endInt = endValue;
        var addint = (endInt - startInt) / 50;
        if (addint <= 0)
        {
            addint = 1;
        }

        // Stops once the value reaches endValue - 1. With endValue 0 or 1 the loop body never
        // runs.
        while (startInt < endInt - 1)
        {
            timer += 0.02f;
            startInt += addint;
            // The text is formatted before the clamp, so it can show a value past endValue for one
            // frame before the final assignment below.
            var addStr = BigIntegerUnitCsv.instance.Big2Str(startInt);
            if (startInt >= endInt)
            {
                startInt = endInt;
            }

            KillVirusText1.text = addStr;

            if (timer >= 0.1f)
            {
                PlayGoldAni();
                timer = 0;
            }
            yield return new WaitForSeconds(0.02f);
        }
        // The label always ends on BoomNum itself.
        KillVirusText1.text = GameGlobal.BoomNum.ToString();
        // A passing clear turns both kill labels green.
        if (GamingUI.Instance.isPass)
        {
            KillVirusText1.color = Color.green;
            KillVirusText2.color = Color.green;
        }
    }

    IEnumerator MultipleRewardBack(BigInteger big, int multiple)
    {
        RewardNumTextSound.PlaySound();
        float timer = 0;
        var startInt = big;
        // Rolls to big times multiple. For example, 300 with multiple 3 goes to 900 in steps of
        // 12.
        var endInt = big * multiple;
        var addint = (endInt - startInt) / 50;
        if (addint <= 0)
        {
            addint = 1;
        }

        while (startInt < endInt)
        {
            timer += 0.02f;
            startInt += addint;
            if (startInt >= endInt)
            {
                startInt = endInt;
            }
            resultGold = BigIntegerUnitCsv.instance.Big2Str(startInt);

            RewardNumText.text = resultGold;

            if (timer >= 0.1f)
            {
                PlayGoldAni();
                timer = 0;
            }
            yield return new WaitForSeconds(0.02f);
        }
        // Re-enables the claim button once the roll finishes.
        OnBack();
    }

    private void PlayGoldAni()
    {
        // Scales the label to 1.2 over 0.1 s and back again, as two yoyo loops.
        rewardTf.DOScale(Vector3.one * 1.2f, 0.1f).SetEase(Ease.InOutBack).SetLoops(2, LoopType.Yoyo);
    }

    private void UpdateLevelRank()
    {
        GameHttps.UpRankData upRank = new GameHttps.UpRankData();
        upRank.token = GameGlobal.token;
        // Level 0 is posted as level 1, matching the best-time lookup in Start.
        if (GameGlobal.CurrentLevelID == 0)
        {
            upRank.message.Add("levelId", 1);
        }
        else
        {
            upRank.message.Add("levelId", GameGlobal.CurrentLevelID);
        }
        upRank.message.Add("time", timeSpend);
        upRank.message.Add("star", pingji);
        SingletonBehaviour<GameHttps.Https>.Instance.HttpsPost<GameHttps.UpRankData>(upRank, UpdateLevelRank);
    }

    private void UpdateLevelRank(string obj)
    {
        // Parses the reply as LoginData only to read errCode and err. A code of zero or above is
        // ignored.
        GameHttps.LoginData back = JsonConvert.DeserializeObject<GameHttps.LoginData>(obj);
        if (back.errCode < 0)
        {
            Debug.LogError(back.err);
        }
    }

    private void OnEnable()
    {
        // While the screen is shown, the main camera's depth of field and bloom are off. The
        // camera must carry both components, or these calls throw.
        if (Camera.main)
        {
            Camera.main.GetComponent<DepthOfFieldDeprecated>().enabled = false;
            Camera.main.GetComponent<FastMobileBloom>().enabled = false;
        }
    }

    private void OnDisable()
    {
        // The effects come back only when EffectSwitch is 1, so with effects switched off they
        // stay off after the screen closes.
        if (GamePlayerInfo.Instance.EffectSwitch == 1)
        {
            if (Camera.main)
            {
                Camera.main.GetComponent<DepthOfFieldDeprecated>().enabled = true;
                Camera.main.GetComponent<FastMobileBloom>().enabled = true;
            }
        }
    }

    private void OnLucky()
    {
        // Disabling the button keeps the TriggerMgr from being started twice. Its result is passed
        // to MultipleReward, and the double button is hidden.
        LuckyButton.interactable = false;
        if (triggerMgr == null)
        {
            triggerMgr = new TriggerMgr();
        }
        triggerMgr.ShowUI();
        triggerMgr.StartAllRotate(MultipleReward);
        DoubleGetBtn.gameObject.SetActive(false);
    }

    public void SetEffectTransPos(float f)
    {
        // Places the effect on the line from LeftObj to RightObj at fraction f: 0 puts it at
        // LeftObj, 1 at RightObj and 0.5 halfway. The slider calls this every LateUpdate with its
        // fill amount.
        var offset = RightObj.transform.position - LeftObj.transform.position;
        EffectTrans.position = LeftObj.transform.position + offset * f;
        EffectTrans.gameObject.SetActive(true);
    }

    private void SetKillVirusText()
    {
        KillVirusText1.text = GameGlobal.BoomNum.ToString();
        // Shows the kills as BoomNum over the level's NeedNum, for example 12 and /20.
        KillVirusText2.text = "/" + LevelDataMgr.instance.GetCurentLevelCsvData().NeedNum.ToString();
    }
}
