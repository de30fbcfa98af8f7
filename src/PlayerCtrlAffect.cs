/*
 * Controls the player during a level. Initial hooks OnUpdate into the target's UpdateAction, fixes
 * the camera offset and, after a 0.01 s delay, places the player at the saved death point or the
 * level start and reads the level end point. On each update the camera follows the target, the
 * rigidbody is held at y = 0, and reaching within one unit of the end on x and z starts a one-time
 * ending sequence. Two real-time seconds later, Update loads the success screen, may unlock the
 * next level, and stops track recording. ReturnGo removes the OnUpdate handler.
 */
using DG.Tweening;
using GS2;
using UnityEngine;

public class PlayerCtrlAffect : AffectBase
{
    /// <summary>
    /// Copied from the config in InitialAffectCData; within this class it is only stored.
    /// </summary>
    [SerializeField]
    public float playerY;

    /// <summary>
    /// Set in Initial to (0, 43.5, -12), so the camera sits 43.5 units above the target and 12
    /// units behind it on z.
    /// </summary>
    Vector3 cameraOffset;
    Transform cameraTrans;
    Vector3 startPos;//初始目标物体位置
    /// <summary>
    /// Placeholder far from any real end position so the arrival check fails until PlaceOnLevel copies in
    /// the level's end point.
    /// </summary>
    Vector3 endPos = new Vector3(99f, 99f, 99f);
    private Rigidbody rigi;
    /// <summary>
    /// Taken from realtimeSinceStartup, so the two-second wait in Update runs on wall-clock time
    /// whatever Time.timeScale is.
    /// </summary>
    float successTime;

    /// <summary>
    /// Latch cleared on the first frame inside the end zone, so the ending sequence runs once even
    /// though the player stays in the zone on later frames.
    /// </summary>
    private bool isCan = true;
    private bool isCanStartCount = true;

    /// <summary>
    /// Set when the ending sequence starts; Update polls it and clears it once the success screen
    /// is requested.
    /// </summary>
    private bool isSuccess;
    public override void ReturnGo()
    {
        base.ReturnGo();
        // Undoes the += from Initial; without it the handler would keep running for this target,
        // and a later Initial would add a second copy.
        target.UpdateAction -= OnUpdate;
    }

    public override void InitialAffectCData(AffectConfigData cData)
    {
        base.InitialAffectCData(cData);
        // A config of the wrong type is only logged.
        PlayerCtrlCD configData = cData as PlayerCtrlCD;
        if (configData == null)
        {
            Debug.LogError(" configData 类型不对");
        }
        playerY = configData.playerY;
    }

    public override void Initial(AffectData msg)
    {
        base.Initial(msg);
        target.UpdateAction += OnUpdate;

        cameraOffset = new Vector3(0, 43.5f, -12);
        cameraTrans = GameObject.Find("Main Camera").transform;
        // Placement is deferred instead of done here; until it runs, endPos keeps its placeholder,
        // so no early arrival is detected.
        vp_Timer.In(0.01f, PlaceOnLevel);
        rigi = target.gameObject.GetComponent<Rigidbody>();

    }

    private void OnUpdate()
    {
        // The position is set directly from the target every update, so the camera follows without
        // rotating.
        cameraTrans.position = target.transform.position + cameraOffset;
        if (rigi)
        {
            // Forces the body back to y = 0 on every update, keeping it on the ground plane.
            rigi.position = new Vector3(rigi.position.x, 0, rigi.position.z);
        }
        // Tests this component's own transform against the end point, on x and z only.
        if (JudgePlace(transform.position, endPos))
        {
            if (isCan == false)
                return;
            isCan = false;
            // The ending runs only while no success UI instance exists.
            if (!SuccessUI.Instance)
            {
                // Hides the joystick by scaling it to zero rather than deactivating it.
                GameObject.Find("VariableJoystickAss(Clone)").transform.localScale = Vector3.zero;
                GamingUI.Instance.timeSwitch = false;
                foreach (var unit in FieldManager.Instance.units)
                {
                    // Takes the first unit whose unitPName equals this fixed identifier and tweens
                    // it over 1 s to 0.3 units above the level end point; break stops after that
                    // first match.
                    if (unit.unitPName == "39ceca75-8f40-4511-80c4-f79047d26e4e")
                    {
                        var levelEndPos = LevelDataMgr.instance.GetCurrentLevelEndPos();
                        unit.transform.DOMove(new Vector3(levelEndPos.x, levelEndPos.y + 0.3f, levelEndPos.z), 1f);
                        break;
                    }
                }
                var endObj = GameObject.Find("CubeBar(Clone)");
                endObj.transform.GetComponent<SoundHelp>().PlaySound();
                var ani = endObj.GetComponent<Animation>();
                StartCoroutine(IgnoreTimeScaleAnimation.Play(ani, "gameEnd"));
                // Start of the two-second real-time wait checked in Update.
                successTime = Time.realtimeSinceStartup;
                isSuccess = true;
            }
        }
    }

    /// <summary>
    /// The prefab loads through a callback. The next level is unlocked only when the current level
    /// ID equals the highest playable level and that level is below 28. For example, finishing
    /// level 5 with a maximum of 5 raises the maximum to 6, finishing level 3 with a maximum of 5
    /// leaves it unchanged, and a maximum of 28 is never raised.
    /// </summary>
    void LoadSuccessUI() {
        GS2Runner.LoadPrefab("UISuccess", (obj) => {
            if ((LevelDataMgr.instance.GetCurentLevelCsvData().ID == GamePlayerInfo.Instance.PlayerMaxCanPlayLevel) && (GamePlayerInfo.Instance.PlayerMaxCanPlayLevel<28))
            {
                GamePlayerInfo.Instance.PlayerMaxCanPlayLevel++;
                GameGlobal.isOpenNewLevel = true;
            }
            Instantiate(obj);
        });
    }

    /// <summary>
    /// Unity's own Update, separate from the target's UpdateAction; it only waits for the success
    /// delay.
    /// </summary>
    private void Update()
    {
        if (isSuccess) {
            if (Time.realtimeSinceStartup - successTime >= 2f) {
                LoadSuccessUI();
                // Restores normal time scale as the success screen is requested.
                Time.timeScale = 1f;
                isSuccess = false;
                // Recording always stops; the track is saved only when the launcher's isTrack flag
                // is set.
                this.target.actor.transform.GetComponent<TrackRecord>().enabled = false;
                if (GS2GameLauncher.Instance.isTrack)
                {
                    this.target.actor.transform.GetComponent<TrackRecord>().SaveTrack();
                }
            }
        }
    }

    private void PlaceOnLevel()
    {
        // Vector3.zero means no saved death point. Otherwise the player resumes at the death
        // position and angles.
        if(GamePlayerInfo.Instance.PlayerDeadPos != Vector3.zero)
        {
            target.transform.position = GamePlayerInfo.Instance.PlayerDeadPos;
            target.transform.localEulerAngles = GamePlayerInfo.Instance.PlayerDeadeAngles;
        }
        else
        {
            target.transform.position = LevelDataMgr.instance.GetCurrentLevelStartPos();
        }
        // Replaces the placeholder, which enables the arrival check in OnUpdate.
        endPos = LevelDataMgr.instance.GetCurrentLevelEndPos();
    }

    //只比较x，z 轴上的距离
    private bool JudgePlace(Vector3 v1, Vector3 v2)
    {
        // Open box of half-width 1 around the end point, with strict bounds. With end (10, 0, 5),
        // the player at (10.5, 3, 4.2) passes, but x = 11 fails because 11 < 11 is false.
        if ((v1.x < v2.x + 1) && (v1.x > v2.x - 1) && (v1.z < v2.z + 1) && (v1.z > v2.z - 1))
        {
            return true;
        }
        return false;
    }
}
