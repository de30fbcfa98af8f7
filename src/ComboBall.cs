/*
 * Marks one ball in a combo chain. A trigger contact either scores a perfect and extends the
 * streak, or resets the streak. It then counts the ball, spawns a one-second effect and hides the
 * ball. The last sibling under the parent triggers the forced-disappear UI after one second. Other
 * balls trigger the perfect-disappear UI after the level's time interval and run the progress bar
 * over that same span. OnEnable restores the ball and renames it by its sibling index.
 */
using UnityEngine;
using GS2;
public class ComboBall : MonoBehaviour
{
    public int LineID;

    public SkinnedMeshRenderer render;
    private void Awake()
    {
        // The renderer is expected on the second child of the first child.
        render = transform.GetChild(0).GetChild(1).GetComponent<SkinnedMeshRenderer>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!GamingUI.Instance)
        {
            return;
        }
        if (GamingUI.Instance.CheckIsCombo())
        {
            GameGlobal.PlayerPerfectNum += 1;
            GamingUI.Instance.PlayPerfectAdd();
        } else
        {
            GameGlobal.PlayerPerfectNum = 0;
            GamingUI.Instance.PlayPerfectShow();
        }
        GameGlobal.BoomNum++;
        // 更新自己小球个数的 NUI
        GamingUI.Instance.RefreshEliminateNum();

        GameObject effect = Instantiate(GS2Runner.LoadRes<GameObject>("AssetLib/BBBArt/Effect/xijun005_effect.prefab"));

        effect.transform.position = transform.position;
        Destroy(effect, 1);

        // Disabling the collider keeps this ball from being counted twice.
        gameObject.transform.GetComponent<SphereCollider>().enabled = false;
        RenderHide();

        if (transform.GetSiblingIndex() == transform.parent.childCount - 1)
        {
            vp_Timer.In(1, ForceDisappear);
            return;
        }

        float timeintervalVaule = LevelDataMgr.instance.GetCurentLevelCsvData().Timeinterval;
        vp_Timer.In(timeintervalVaule, Disappear);
        GamingUI.Instance.StartProgressByTime(timeintervalVaule);

    }

    void ForceDisappear()
    {
        if (GamingUI.Instance)
        {
            GamingUI.Instance.PlayForceDisappear();
        }
    }

    void Disappear()
    {
        if (GamingUI.Instance)
        {
            GamingUI.Instance.PlayPerfecDisappear();
        }
    }

    public void RenderShow()
    {
        render.enabled = true;
    }
    public void RenderHide()
    {
        render.enabled = false;
    }

    private void OnEnable()
    {
        this.gameObject.transform.GetComponent<SphereCollider>().enabled = true;
        RenderShow();

        int nowID = transform.GetSiblingIndex();
        gameObject.name = nowID.ToString();
    }


}
