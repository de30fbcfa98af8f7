/*
 * Runs the in-level HUD: a countdown and start of each run, the play clock, HP bar and heart row,
 * pause and return buttons, a rewarded ad that refills HP, the perfect-combo window with its gold
 * reward, and the kill counter. Start parses the level's time thresholds and finds the player's
 * AttrVHAffect, and most later methods read that affect. PlayAni plays the countdown, and an
 * unscaled two-second tween then calls StartRun, which turns the clock on. LateUpdate copies the
 * player's current HP from the affect every frame, so other HP writes only last until then.
 * Restart paths call ReSetData before a new countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using GS2;
using System.Collections;
using Tables;
using DarkTonic.MasterAudio;
using System;
using System.Collections.Generic;
using System.Globalization;
using BigInteger = System.Numerics.BigInteger;
using UnityEngine.Playables;
using UnityEngine.UI.Extensions;
using UnityEngine.Advertisements;

/// <summary>
/// Scene singleton attached to the HUD prefab. Pausing works through Time.timeScale, so the clock,
/// combo window and colour tween all stop while paused.
/// </summary>
public class GamingUI : MonoBehaviour
{

    #region 血量显示

    public UnityEngine.UI.Image HpImg;
    public UnityEngine.UI.Text HpText;
    [HideInInspector]
    public int totalHp;

    [HideInInspector]
    public int curHp;
    #endregion

    /// <summary>
    /// 游戏时间
    /// </summary>
    [HideInInspector]
    public float timeSpend = 0;
    #region 暂停显示
    public UnityEngine.UI.Button PauseBtn;
    public UnityEngine.UI.Button ContinueBtn;

    public UnityEngine.UI.Button ReturnBtn;
    public UnityEngine.UI.Button RestartBtn;
    public UnityEngine.UI.Button SettingBtn;
    #endregion
    public UnityEngine.GameObject SSSLight;
    public UnityEngine.GameObject SSLight;
    public UnityEngine.GameObject SLight;
    public UnityEngine.GameObject ALight;
    public UnityEngine.GameObject BLight;
    public UnityEngine.Transform Trans;

    public UnityEngine.UI.Text TipsText;
    public UnityEngine.UI.Text CountTimeText;
    public UnityEngine.GameObject ItemObj;
    public UnityEngine.UI.Text RateText;

    private List<UnityEngine.GameObject> ItemList = new List<UnityEngine.GameObject>();
    public UnityEngine.Animation ani;
    public Animation perfectAni;
    public bool timeSwitch = false;

    private bool isNeedUpdate = true;
    private bool isCanRate = true;

    /// <summary>
    /// Set by the first Awake. The Instance getter reports null once that object is destroyed.
    /// </summary>
    private static GamingUI instance;

    public UIShopMsgHint hint;
    public SoundHelp BeforeStartSound;
    public Animation HitAni;
    public static GamingUI Instance
    {
        get
        {
            return GetInstance();
        }
    }
    private static GamingUI GetInstance()
    {
        // Unity's bool conversion is false for a destroyed object, so callers get null rather than
        // a stale reference.
        if (instance)
        {
            return instance;
        }
        return null;
    }
    void Awake()
    {
        if (GamingUI.instance != null)
        {

            // A second HUD destroys itself at once, so the first one stays as the instance.
            UnityEngine.Object.DestroyImmediate(this.gameObject);
            return;
        }
        GamingUI.instance = this;
    }

    public void PlayHitAni()
    {
        HitAni.Play("hit");
    }
    #region 提示语
    public void ShowHind(string msg)
    {

        hint.ShowHind(msg, "#FFFFFF");
    }
    #endregion

    public void SetPauseBtnActive(bool isActive)
    {
    }
    #region 指示语

    public void HideTipsText()
    {
        TipsText.gameObject.SetActive(false);
    }

    public void ShowTipsText()
    {
        TipsText.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// 初始化状态显示UI；
    /// </summary>
    private void InitStateUI()
    {
        // Makes ten bars with heights from 1.0 down to 0.1, so ItemList[0] is the tallest. Each
        // bar's first child is the green fill that the rate methods toggle.
        for (int i = 10; i > 0; i--)
        {
            UnityEngine.GameObject obj = Instantiate(ItemObj);
            obj.gameObject.SetActive(true);
            obj.transform.position = Vector3.zero;
            obj.transform.localScale = new Vector3(1, 0.1f * i, 1);
            obj.transform.SetParent(ItemObj.transform.parent, false);
            ItemList.Add(obj);
        }
        ItemObj.SetActive(false);
        // TimeRates must hold at least five comma-separated numbers in the order sss, ss, s, a, b.
        // A shorter list throws here.
        string[] perfectRate = LevelDataMgr.instance.GetCurentLevelCsvData().TimeRates.Split(',');

        sss = float.Parse(perfectRate[0], CultureInfo.InvariantCulture);
        ss = float.Parse(perfectRate[1], CultureInfo.InvariantCulture);
        s = float.Parse(perfectRate[2], CultureInfo.InvariantCulture);
        a = float.Parse(perfectRate[3], CultureInfo.InvariantCulture);
        b = float.Parse(perfectRate[4], CultureInfo.InvariantCulture);
    }

    private void HideAllGreenBar()
    {
        foreach (var i in ItemList)
        {
            i.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void ShowAllGreenBar()
    {
        foreach (var i in ItemList)
        {
            i.transform.GetChild(0).gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Runs at the physics rate. The effect marker and the time bar both follow values that Update
    /// and LateUpdate change.
    /// </summary>
    void FixedUpdate()
    {
        UpdateEffect();
        // The bar drains as time passes the a threshold. For example, with a = 60 and timeSpend =
        // 15, the fill is 0.75.
        ProgressBar.fillAmount = 1 - timeSpend / a;
    }

    private void ChangeRateState(float time1, float time2)
    {
        // isCanRate blocks a second countdown while one is still running. ChangeRateByTime sets it
        // back after ten steps.
        if (isCanRate)
        {
            vp_Timer.CancelAll("ChangeRateByTime");
            isCanRate = false;
            ShowAllGreenBar();
            num = 0;
            // Splits the span into ten equal steps. For example, time1 = 0 and time2 = 5 give 0.5
            // seconds per bar.
            fLevelTime = (time2 - time1) / 10f;
            vp_Timer.In(fLevelTime, ChangeRateByTime, -1);
        }
    }

    private void ChangeRateByTime()
    {
        // On step num, bars 0 to num lose their green fill. After the tenth call num reaches 10,
        // the timer is cancelled and a new countdown is allowed.
        for (int i = 0; i < 10; i++)
        {
            if (i <= num)
            {
                ItemList[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                ItemList[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        num++;
        if (num >= 10)
        {
            vp_Timer.CancelAll("ChangeRateByTime");
            isCanRate = true;
        }
    }

    private void OnDisable()
    {
        // Stops the bar timer so it does not fire after the HUD is disabled.
        vp_Timer.CancelAll("ChangeRateByTime");
    }
    private void Start()
    {
        InitEliminateNum();
        PlayAni();
        // Must come before the tag placement below and before the first FixedUpdate, because both
        // divide by a.
        InitStateUI();
        GameGlobal.PlayerPerfectNum = 0;
        Unit unit = new Unit();
        foreach (var i in SingletonBehaviour<global::FieldManager>.Instance.units)
        {
            // Finds the player unit by a fixed unitPName. The same search is repeated in ADActive,
            // ReSetData and HandleShowResult.
            if (i.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                unit = i;
                break;
            }
        }
        AttrVHAffect attr = unit.GetAffect<AttrVHAffect>();

        ava = attr;
        if (attr)
        {
            totalHp = curHp = (int)attr.cur;
        }
        // The heart row holds one heart for each point of ava.max. The HP text uses ava.cur.
        Hhu.Init((int)ava.max);
        // Saved so that OnRestart can return the player to this facing.
        GameGlobal.CurrentLevelPlayerAngular = unit.transform.eulerAngles;
        PauseBtn.onClick.AddListener(OnPause);
        ContinueBtn.onClick.AddListener(OnContinue);
        ReturnBtn.onClick.AddListener(OnReturn);
        RestartBtn.onClick.AddListener(OnRestart);
        FullHpAdBtn.onClick.AddListener(OnFullHpAd);
        // A looping yoyo scale between 1 and 1.05 makes the ad button pulse.
        FullHpAdBtn.transform.DOScale(Vector3.one * 1.05f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        Vector3 deltaProgressPos = ProgressRight.position - ProgressLeft.position;
        // Each grade tag sits at its threshold's fraction of the bar. For example, sss = 20 and a
        // = 60 put SSSTag one third of the way from ProgressLeft to ProgressRight.
        SSSTag.transform.position = ProgressLeft.position + deltaProgressPos * (sss / a);
        SSTag.transform.position = ProgressLeft.position + deltaProgressPos * (ss / a);
        STag.transform.position = ProgressLeft.position + deltaProgressPos * (s / a);
        ATag.transform.position = ProgressRight.position;
    }
    #region 按钮区域	
    /// <summary>
    /// Resumes play and closes the pause panel. It then refills the player to totalHp and rebuilds
    /// the hearts from the affect's max.
    /// </summary>
    public void ADActive()
    {
        Time.timeScale = 1;
        Trans.gameObject.SetActive(false);
        Unit unit = new Unit();
        foreach (var i in SingletonBehaviour<global::FieldManager>.Instance.units)
        {
            if (i.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                unit = i;
                break;
            }
        }
        ava = unit.GetAffect<AttrVHAffect>();
        Hhu.Init((int)ava.max);
        SetData(totalHp);
        ava.cur = totalHp;
    }
    public void OnContinue()
    {
        Time.timeScale = 1;
        Trans.gameObject.SetActive(false);
    }

    public void OnReturn()
    {
        // Clears the stored death position, resets the level and destroys this HUD. MainUI is then
        // loaded asynchronously, and level selection opens inside the load callback.
        GamePlayerInfo.Instance.PlayerDeadPos = Vector3.zero;
        Time.timeScale = 1;
        Trans.gameObject.SetActive(false);
        ReSetData();
        DestoryGamingUI();
        GS2Runner.LoadPrefab("MainUI", (obj) =>
        {
            Instantiate(obj);
            if (MainUI.Instance)
            {
                MainUI.Instance.LoadSelectLevelUI();
            }
        });
    }

    /// <summary>
    /// Resets the level and refills HP without a new countdown. The clock state is left as it was.
    /// </summary>
    public void Restart()
    {
        ReSetData();
        Time.timeScale = 1;
        Trans.gameObject.SetActive(false);
        SetData(totalHp);
        ava.cur = totalHp;
    }

    /// <summary>
    /// Full restart: resets the kill text and level state and stops the clock. PlayAni is scheduled
    /// 0.02 seconds later to run the countdown again, and the player's facing is restored from the
    /// value saved in Start.
    /// </summary>
    public void OnRestart()
    {
        InitEliminateNum();
        ReSetData();
        timeSwitch = false;
        Time.timeScale = 1;
        Trans.gameObject.SetActive(false);
        SetData(totalHp);
        ava.cur = totalHp;
        vp_Timer.In(0.02f, PlayAni);
        ava.GetTarget().transform.eulerAngles = GameGlobal.CurrentLevelPlayerAngular;
    }

    void OnSetting()
    {
        GS2Runner.LoadPrefab("SettingUI", (obj) =>
        {
            Instantiate(obj);
        });
    }

    void OnPause()
    {
        // A time scale of zero freezes scaled time. Update's clock and LateUpdate's combo
        // countdown both read Time.deltaTime, so they stop too.
        Time.timeScale = 0;
        Trans.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(int hp)
    {
        // Sets current and total HP to the same value, so the bar shows full.
        curHp = hp;
        totalHp = hp;
        HpImg.fillAmount = 1;
        HpText.text = curHp + "/" + totalHp;
    }


    /// <summary>
    /// 数据减少
    /// </summary>
    /// <param name="dHp">减少的生命</param>

    public void DecHp(int dHp)
    {
        // HP never goes below zero. For example, curHp 3 with dHp 5 becomes -2 and is clamped to
        // 0, so the text shows 0/total.
        if (curHp <= 0)
        {
            curHp = 0;
        }
        else
        {
            curHp -= dHp;
        }

        if (curHp <= 0)
        {
            curHp = 0;
        }

        HpImg.fillAmount = (float)curHp / totalHp;
        HpText.text = curHp + "/" + totalHp;
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }
    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void AddTimeSpend(float fTime)
    {
        timeSpend += fTime;
    }
    /// <summary>
    /// 重新初始化数据
    /// </summary>
    public void ReSetData()
    {
        // Removes the track cube that StartRun may spawn, so restarts do not pile up copies.
        GameObject cube = GameObject.Find("Cube(Clone)");
        if (cube)
        {
            Destroy(cube);
        }
        HeartBeatObj.SetActive(false);
        StopHeartBeatSound();
        HidePerfectAni();
        // Combo balls collected in the last run are shown again and their colliders are turned
        // back on, so they can be hit again.
        ComboBall[] balls = FindObjectsOfType<ComboBall>();
        for (int i = 0; i < balls.Length; i++)
        {
            ComboBall b = balls[i];
            b.RenderShow();
            b.transform.GetComponent<SphereCollider>().enabled = true;
        }
        CountTimeText.text = string.Format("{0:D2}'{1:D2}'{2:D2}", 0, 0, 0);
        if (tColor != null)
        {
            // The running colour tween is killed first, so it cannot overwrite the colour set
            // below.
            tColor.Kill();
        }
        // Returns the bar to its starting gold colour; StartRun tweens it toward red over a seconds.
        ProgressBar.color = new Color(1f, 0.8156f, 0.149f);
        GamePlayerInfo.Instance.PlayerAngleSpeed = 0;
        SSSLight.gameObject.SetActive(false);
        SSLight.gameObject.SetActive(false);
        SLight.gameObject.SetActive(false);
        ALight.gameObject.SetActive(false);
        BLight.gameObject.SetActive(false);
        isNeedUpdate = true;
        isCanRate = true;
        num = 0;
        fLevelTime = 0;
        vp_Timer.CancelAll("ChangeRateByTime");
        isCanCount = false;
        timeSpend = 0;
        isPass = false;

        Unit unit = new Unit();
        foreach (var i in SingletonBehaviour<global::FieldManager>.Instance.units)
        {
            if (i.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
            {
                unit = i;
                break;
            }
        }
        ava = unit.GetAffect<AttrVHAffect>();
        if (ava)
        {
            ava.GetTarget().transform.position = LevelDataMgr.instance.GetCurrentLevelStartPos();
            ava.GetTarget().GetAffect<IMover>().SetSpeed(Vector3.zero);
        }

        // EffectHpLevel is 1-based, and level 1 reads row 0. A value of zero or one past the
        // table's size throws here.
        curHp = totalHp = RacketItemDataManagerCsv.instance.Type1Datalist[GamePlayerInfo.Instance.EffectHpLevel - 1].MaxHp;
        // Both checks are needed because the player unit may have no affect.
        if (Hhu && ava)
        {
            Hhu.Init((int)ava.max);
        }
    }

    public void StartCount()
    {
        isCanCount = true;
    }

    public void StopCount()
    {
        isCanCount = false;
    }
    public void DestoryGamingUI()
    {
        Destroy(gameObject);
    }
    public void StopHeartBeatSound()
    {
        HeartBeatObj.transform.GetComponent<SoundAutoHelp>().StopSound();
    }
    void Update()
    {
        // The clock stops for good once SuccessUI exists, and it only runs after StartRun sets
        // timeSwitch.
        if (SuccessUI.Instance)
        {
            return;
        }
        if (!timeSwitch)
        {
            return;
        }
        timeSpend += Time.deltaTime;
        // hourNum is only used to work out the minutes. The text shows minutes, seconds and
        // hundredths. For example, timeSpend 75.437 gives 1 minute, 15 seconds and 437 ms, shown
        // as 01'15'43.
        int hourNum = ((int)timeSpend) / 3600;
        int minuteNum = (((int)timeSpend) - hourNum * 3600) / 60;
        int secondNum = ((int)timeSpend) - hourNum * 3600 - minuteNum * 60;
        int millisecondsNum = ((int)((timeSpend - (int)timeSpend) * 1000f));
        CountTimeText.text = string.Format("{0:D2}'{1:D2}'{2:D2}", minuteNum, secondNum, millisecondsNum / 10);

        // curHp is an int, so the middle branch means exactly 1 HP. That branch shows the fast
        // pulse and the heartbeat object, and zero or less shows the stopped pulse.
        if (curHp > 1)
        {
            PulseNormal.gameObject.SetActive(true);
            PulseFast.gameObject.SetActive(false);
            PulseStop.gameObject.SetActive(false);
            HeartBeatObj.gameObject.SetActive(false);
        }
        else if (curHp <= 1 && curHp > 0)
        {
            HeartBeatObj.gameObject.SetActive(true);
            PulseNormal.gameObject.SetActive(false);
            PulseFast.gameObject.SetActive(true);
            PulseStop.gameObject.SetActive(false);
        }
        else
        {
            PulseNormal.gameObject.SetActive(false);
            PulseFast.gameObject.SetActive(false);
            PulseStop.gameObject.SetActive(true);
            HeartBeatObj.gameObject.SetActive(false);
        }
    }

    public void PlayAni()
    {
        BeforeStartSound.PlaySound();
        // The joystick is shrunk to zero scale during the countdown so it cannot be seen or used.
        GameObject joystick = GameObject.Find("VariableJoystickAss(Clone)");
        if (joystick)
        {
            joystick.transform.localScale = Vector3.zero;
        }
        PauseBtn.interactable = false;
        Time.timeScale = 1;
        // The countdown animation runs unscaled, so it plays even if the time scale is changed
        // during it.
        StartCoroutine(IgnoreTimeScaleAnimation.Play(ani, "beforeStart", true));
        // A shake with zero strength moves nothing. It only serves as a two-second unscaled timer
        // whose completion runs StartRun.
        Tweener t = transform.DOShakePosition(2, Vector3.zero, 10, 90, false, true);
        t.SetUpdate(true);
        t.OnComplete(StartRun);
    }

    private void StartRun()
    {
        // Runs when the countdown tween ends. SetData comes after AddPlayerBuff, so it reads
        // ava.cur as that call left it.
        ShowPerfectAni();
        LevelResManager.instance.AddPlayerBuff();
        SetData((int)ava.cur);
        Hhu.Init((int)ava.max);
        if (GS2GameLauncher.Instance.isTrack)
        {
            ava.GetTarget().actor.GetComponent<TrackRecord>().enabled = true;
            ava.GetTarget().actor.GetComponent<TrackRecord>().ResetList();
        }

        timeSwitch = true;
        ComboBall[] balls = FindObjectsOfType<ComboBall>();
        foreach (var b in balls)
        {
            b.RenderShow();
            b.transform.GetComponent<SphereCollider>().enabled = true;
        }
        // The gold reward is zeroed, and combo and perfect calls add to it during the run.
        GameGlobal.LevelGoldReward = 0;
        GameObject game3D = GameObject.Find("Game3D");
        if (game3D)
        {
            game3D.transform.GetChild(0).localScale = Vector3.one;
        }
        PauseBtn.interactable = true;
        Time.timeScale = 1;
        if (GS2GameLauncher.Instance.isShowTrack)
        {
            GS2Runner.LoadPrefab("Cube", (obj) =>
            {
                Instantiate(obj);
            });
        }

        if (tColor != null)
        {
            tColor.Kill();
        }
        ProgressBar.color = new Color(1f, 0.8156f, 0.149f);
        // The bar goes from gold to red over a seconds, the same span that the FixedUpdate fill
        // uses.
        tColor = ProgressBar.DOColor(new Color(1f, 0.1568f, 0.2156f), a);
        Vector3 deltaProgressPos = ProgressRight.position - ProgressLeft.position;
        SSSTag.transform.position = ProgressLeft.position + deltaProgressPos * (sss / a);
        SSSTag.gameObject.SetActive(false);
        SSTag.transform.position = ProgressLeft.position + deltaProgressPos * (ss / a);
        STag.transform.position = ProgressLeft.position + deltaProgressPos * (s / a);
        ATag.transform.position = ProgressRight.position;
        InitEliminateNum();
        // Cleared here after InitEliminateNum has already shown zero, so the count and the text
        // agree.
        GameGlobal.BoomNum = 0;

    }
    #region 广告

    public UnityEngine.UI.Button FullHpAdBtn;

    public void OnFullHpAd()
    {
        // With no network, only a hint is shown. Otherwise a click event is logged and the
        // rewarded ad's result goes to HandleShowResult.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            IDictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("DevID", SystemInfo.deviceUniqueIdentifier);
            eventParams.Add("ADType", "RewardedAd");
            FlurrySDK.Flurry.LogEvent("ADClick", eventParams, true);
            SingletonBehaviour<UnityADSMgr>.Instance.ShowRewardedAd(HandleShowResult);
        }
        else
        {
            ShowHind("无法获取广告");
        }
    }


    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad refills HP to the affect's max and rebuilds the heart row. A
            // skipped or failed ad changes nothing.
            case ShowResult.Finished:
                Unit unit = new Unit();
                foreach (var i in SingletonBehaviour<global::FieldManager>.Instance.units)
                {
                    if (i.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
                    {
                        unit = i;
                        break;
                    }
                }
                ava = unit.GetAffect<AttrVHAffect>();
                ava.cur = ava.max;
                Hhu.Init((int)ava.max);
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                break;
            default:
                break;
        }
    }
    #endregion

    #region 完美
    public void PlayPerfectShow()
    {
        // Level ID 0 is read as level 1. The ID is used directly as an index into the level data
        // list.
        int levelID = GameGlobal.CurrentLevelID == 0 ? 1 : GameGlobal.CurrentLevelID;
        BigInteger value = BigIntegerUnitCsv.instance.Str2Big(LevelDataManagerCsv.instance.GetLevelDataList()[levelID].GoldVaue);
        GoldBuff.text = "+" + LevelDataManagerCsv.instance.GetLevelDataList()[levelID].GoldVaue;
        GameGlobal.LevelGoldReward += value;
        ComboNum.gameObject.SetActive(false);
        ComboNum_Glow.gameObject.SetActive(false);
        perfectAni.Play("perfect_show");
        ShowEffectObj.gameObject.SetActive(true);
    }

    public void PlayPerfectAdd()
    {
        int levelID = GameGlobal.CurrentLevelID == 0 ? 1 : GameGlobal.CurrentLevelID;
        // The rate is scaled to thousandths and truncated, so the arithmetic stays in BigInteger.
        // For example, gold 500 and rate 1.5 give compose 1500 and a reward of 500 × 1500 / 1000 =
        // 750.
        int compose = (int)(ModelManager.Instance.getModel<rateModel>("rate", levelID).rate * 1000);
        BigInteger value = BigIntegerUnitCsv.instance.Str2Big(LevelDataManagerCsv.instance.GetLevelDataList()[levelID].GoldVaue) * compose / 1000;
        GoldBuff.text = "+" + BigIntegerUnitCsv.instance.Big2Str(value);
        GameGlobal.LevelGoldReward += value;
        ComboNum.text = (GameGlobal.PlayerPerfectNum + 1).ToString();
        // The combo numbers are shown only for the first perfect of a chain, when PlayerPerfectNum
        // is zero.
        ComboNum.gameObject.SetActive(GameGlobal.PlayerPerfectNum == 0);
        ComboNum_Glow.text = (GameGlobal.PlayerPerfectNum + 1).ToString();
        ComboNum_Glow.gameObject.SetActive(GameGlobal.PlayerPerfectNum == 0);
        perfectAni.Play("perfect_add");
        AddEffectObj.gameObject.SetActive(true);
        // Cancels any pending "Disappear" timers, so a new add is not hidden by an older scheduled
        // fade.
        vp_Timer.CancelAll("Disappear");
    }
    public void PlayPerfecDisappear()
    {
        // A running add animation is never cut off here. PlayForceDisappear skips this check.
        if (perfectAni.IsPlaying("perfect_add"))
        {
            return;
        }
        perfectAni.Play("perfect_disappear");
    }

    public void PlayForceDisappear()
    {
        perfectAni.Play("perfect_disappear");
    }
    public void HidePerfectAni()
    {
        PerfectTransRoot.gameObject.SetActive(false);
    }
    public void ShowPerfectAni()
    {
        PerfectTransRoot.gameObject.SetActive(true);
    }
    #endregion
    #region 连击
    public UnityEngine.GameObject HeartBeatObj;
    public Transform ProgressLeft;
    public Transform ProgressRight;

    public Transform SSSTag;
    public Transform SSTag;
    public Transform STag;
    public Transform ATag;
    public UnityEngine.GameObject PulseNormal;
    public UnityEngine.GameObject PulseFast;
    public UnityEngine.GameObject PulseStop;

    public UnityEngine.UI.Image ProgressBar;

    /// <summary>
    /// Step counter for the ten-bar countdown in ChangeRateByTime.
    /// </summary>
    private int num = 0;

    private float fLevelTime = 0;
    private bool isCanCount;

    /// <summary>
    /// The progress-bar colour tween started in StartRun. It is killed before each reset or
    /// restart.
    /// </summary>
    private Tween tColor;

    /// <summary>
    /// The player's HP affect. It is fetched again by the same name search wherever it is
    /// refreshed.
    /// </summary>
    private AttrVHAffect ava;
    public HeartHpUI Hhu;

    #region 积分


    /// <summary>
    /// Grade thresholds in seconds, parsed from the level's TimeRates in InitStateUI. a sets the
    /// full bar length and the colour-tween duration.
    /// </summary>
    float sss = 0f;
    float ss = 0f;
    float s = 0f;
    float a = 0f;
    float b = 0f;

    #endregion

    #endregion
    #region UI绑定设置HP
    /// <summary>
    /// 
    /// 减生命
    /// </summary>
    public void DecHeartHp(int curHp)
    {
        // Forwards the value to the heart row, which hides the heart at that child index.
        Hhu.DecHp(curHp);
    }
    #endregion

    #region
    public Transform PerfectTransRoot;
    public Transform PerfectProgressTrans;
    public Image PerfectProgressBarImg;
    /// <summary>
    /// Length of the current combo window. LateUpdate divides leftTime by it to get the bar's fill.
    /// </summary>
    public float PerfectDuration;
    public float leftTime = 0;
    public Text ComboNum;
    public Text ComboNum_Glow;
    public GameObject ShowEffectObj;
    public GameObject AddEffectObj;
    public Text GoldBuff;
    public Text EliminateNumText;
    public bool isPass = false;
    public GameObject LeftObj;
    public GameObject RightObj;
    public Transform EffectTrans;
    void LateUpdate()
    {
        // The affect is the source of HP, so any curHp set by SetData or DecHp is replaced here
        // each frame.
        if (ava)
        {
            curHp = (int)ava.cur;
        }
        // The ad button shows at about half HP or less. For example, totalHp 5 gives 5 / 2 + 1 = 3
        // in integer division, so it appears at 3 HP or below.
        if (curHp <= totalHp / 2 + 1)
        {
            FullHpAdBtn.gameObject.SetActive(true);
        }
        else
        {
            FullHpAdBtn.gameObject.SetActive(false);
        }

        HpImg.fillAmount = (float)curHp / totalHp;
        HpText.text = curHp + "/" + totalHp;

        // leftTime counts down while it is zero or more, so it can end slightly below zero. After
        // that it holds until StartProgressByTime sets it again.
        if (leftTime >= 0)
        {
            leftTime -= Time.deltaTime;
            PerfectProgressBarImg.fillAmount = leftTime / PerfectDuration;
        }

        if (leftTime > 0)
        {
            PerfectProgressTrans.gameObject.SetActive(true);
        }
        else
        {
            PerfectProgressTrans.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// True while the combo window is still open, the same test LateUpdate uses to show the
    /// window's bar.
    /// </summary>
    public bool CheckIsCombo()
    {
        if (leftTime <= 0)
        {
            return false;
        }
        return true;
    }

    public void StartProgressByTime(float time)
    {
        PerfectDuration = time;
        leftTime = time;
    }
    #endregion

    #region 消灭数
    /// <summary>
    /// 初始化消灭值
    /// </summary>
    private void InitEliminateNum()
    {
        EliminateNumText.text = "消灭病毒数:  " + 0 + "/" + LevelDataMgr.instance.GetCurentLevelCsvData().NeedNum;
    }
    /// <summary>
    /// 增加消灭值
    /// </summary>
    public void RefreshEliminateNum()
    {
        int needNum = LevelDataMgr.instance.GetCurentLevelCsvData().NeedNum;
        // The match must be exact, so the pass effect fires once when the count reaches the
        // target. BoomNum must already be updated before this call.
        if (GameGlobal.BoomNum == needNum)
        {
            EliminateNumText.transform.GetComponent<Animation>().Play("Condition");
            EliminateNumText.color = Color.green;
            isPass = true;
        }
        EliminateNumText.text = "消灭病毒数:  " + GameGlobal.BoomNum + "/" + LevelDataMgr.instance.GetCurentLevelCsvData().NeedNum;
    }
    #endregion
    public void SetEffectTransPos(float f)
    {
        // Places the effect at fraction f along the line from LeftObj to RightObj. For example, f
        // = 0.75 puts it three quarters of the way across.
        Vector3 offset = RightObj.transform.position - LeftObj.transform.position;
        EffectTrans.position = LeftObj.transform.position + offset * f;
        EffectTrans.gameObject.SetActive(true);
    }
    public void UpdateEffect()
    {
        // The marker moves toward RightObj as the combo window drains. A fill of 0.25 puts it at
        // 0.75 of the span.
        SetEffectTransPos(1 - PerfectProgressBarImg.fillAmount);
    }
}
