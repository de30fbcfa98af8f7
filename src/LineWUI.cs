/*
 * Draws a two-segment connector on the UI. A sloped segment runs from a tracked target to a
 * corner; the target is a world object projected through the main camera or a RectTransform. A
 * horizontal segment runs from the corner to a point on a UI object. Initial stores the targets,
 * computes the geometry, starts a DOTween sequence that grows the segments' widths, and subscribes
 * to the Updater. Each frame the geometry is then recomputed so the line follows moving targets.
 * ReturnGO unsubscribes, kills the sequence and hands the object back through its vhPoolGo
 * component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DORLAVEL;

/// <summary>
/// 宠物手册图鉴里 由UI激活3D触发的滑线
/// 该功能可能被废弃
/// </summary>
public class LineWUI : MonoBehaviour
{
    public RectTransform lineHorizontal;
    public RectTransform lineSlope;

    /// <summary>
    /// 横线的 目标物体
    /// </summary>
    private Transform worldGO;
    private Vector3 worldOffset;

    /// <summary>
    /// 斜线的 目标物体
    /// </summary>
    private Transform uiGO;
    private Vector3 uiOffset;
    

    [Tooltip("斜线的宽度占总体的比例，0-1之间的数字")]
    public float slopRatio = 0.3f;
    
    private bool dir = true; // true 左向右，false 右向左
    private float apperTime;// 出现时间
    private float durTime;
    private float startTime;
    /// <summary>
    /// Set only by ReturnGoAfterShowTime and cleared by Initial; while set, OnUpdater returns the
    /// object once 0.9 s of unscaled time have passed since Initial.
    /// </summary>
    private bool AutoReturn = true;
    /// <summary>
    /// In state 1 OnUpdater reapplies positions and rotations only, while the tweens drive widths;
    /// in state 2 it also forces widths to the full computed lengths.
    /// </summary>
    private int animState; // 0显示 1 滑入中 2滑入后常驻
    
    private DORLAVEL.vhPoolGo poolGO;
    /// <summary>
    /// Kept so ReturnGO can kill the running sequence before the object goes back to the pool.
    /// </summary>
    private Sequence seq;


    /// <summary>
    /// Geometry from CaculuerLine, all in this object's local UI space: slope end, corner and
    /// horizontal end.
    /// </summary>
    public Vector3 slopLinePont;
    public Vector3 connerPint;
    public Vector3 horizontalLinePoint;

    public float slopLenth;
    public float horizontalLenth;

    /// <summary>
    /// Degrees about z, used as local rotations for the two segments.
    /// </summary>
    public float slopeAngle;
    public float horizontalAngle;

    public Transform GetSlopGo()
    {
        return worldGO;
    }
    
    
    /// <summary>
    /// 新的功能
    /// 
    /// 宠物图鉴里 UI呼出3D滑线
    /// </summary>
    /// <param name="horizontalLineGo"></param>
    /// <param name="horizonLinePointOffset">目标点的 偏移量</param>
    /// <param name="uiGO"></param>
    /// <param name="apperTime"></param>
    /// <param name="durTime"></param>
    /// <param name="dir">true表示飞入，false表示UI呼出</param>
    public void Initial(Transform horizontalLineGo, Vector3 horizonLinePointOffset,Transform uiGO,Vector3 uiOffset, float apperTime, float durTime, bool dir = true)
    {
        this.worldGO = horizontalLineGo;
        this.worldOffset = horizonLinePointOffset;

        this.uiGO = uiGO;
        this.uiOffset = uiOffset;

        this.apperTime = apperTime;
        this.durTime = durTime;
        this.dir = dir;
        // Every field is reset so an instance reused from the pool starts fresh, and an earlier
        // auto-return request does not carry over.
        animState = 0;
        AutoReturn = false;
        // Unscaled time since startup, matching the sequence's SetUpdate(true), so the 0.9 s
        // auto-return ignores Time.timeScale.
        startTime = Time.realtimeSinceStartup;
        // 计算3,1象限的线
        // 注意 3  1 的方向  和相对位置关系
        CaculuerLine();
        // 出线动画
        ApperTween();
        // Each Initial adds one handler that only ReturnGO removes, so the object has to be
        // returned before it is initialised again.
        SingletonBehaviour<Updater>.Instance.onUpdate += OnUpdater;
    }

    public void ReturnGO()
    {
        SingletonBehaviour<Updater>.Instance.onUpdate -= OnUpdater;
        // Killing without completing skips the sequence's OnComplete, so a manual return does not
        // run ReturnGO a second time later.
        seq.Kill();
        if (poolGO == null)
        {
            // The pool component is looked up once and then cached.
            poolGO = this.GetComponent<DORLAVEL.vhPoolGo>();
        }
        poolGO.ReturnGo();
    }

    /// <summary>
    /// 入场动画结束后回收自身
    /// </summary>
    public void ReturnGoAfterShowTime()
    {
        // Only sets a flag; the return itself happens in OnUpdater after 0.9 s, which can be
        // before the sequence ends.
        AutoReturn = true;
    }

    private void OnUpdater(float dt)
    {
        // Geometry is recomputed first so positions and widths use this frame's target positions.
        CaculuerLine();
        if (animState == 1)
        {
            SetLine2();
        }

        if (animState == 2)
        {
            SetLine();
        }

        if (AutoReturn && Time.realtimeSinceStartup - startTime > 0.9f)
        {
            ReturnGO();
            AutoReturn = false;
        }
    }

    private void CaculuerLine()
    {
        // A world target's position plus offset is projected by Camera.main to the screen and then
        // into this RectTransform through the UI camera. A RectTransform target is converted
        // directly with InverseTransformPoint, and its offset is added in local space.
        if (!(worldGO is RectTransform))
        {
            Vector2 pos;
            var point = Camera.main.WorldToScreenPoint((worldGO.position + worldOffset));
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, new Vector2(point.x, point.y), UI2D.Instance.uiCamera, out pos);

            slopLinePont = pos;
        }
        else
        {
            slopLinePont = transform.InverseTransformPoint(worldGO.position) + worldOffset;
        }

        horizontalLinePoint = transform.InverseTransformPoint(uiGO.position) + uiOffset;
        //水平线x
        float x = 0;
        {
            // The corner sits slopRatio of the horizontal gap away from the slope point, toward
            // the UI point. Example: slope x 0, UI x 200, ratio 0.3 gives 60, leaving 140 for the
            // horizontal segment.
            if (horizontalLinePoint.x > slopLinePont.x)
            {
                x = (horizontalLinePoint.x - slopLinePont.x) * slopRatio;
            }
            else
            {
                x = (slopLinePont.x - horizontalLinePoint.x) * slopRatio * -1;
            }
        }

        // Taking the UI point's y keeps the second segment horizontal.
        connerPint = new Vector3(slopLinePont.x + x, horizontalLinePoint.y, 0);

        slopLenth = (connerPint - slopLinePont).magnitude;
        horizontalLenth = (horizontalLinePoint - connerPint).magnitude;

        slopeAngle = Angle360(Vector3.right, connerPint - slopLinePont);
        if (connerPint.x < horizontalLinePoint.x)
        {
            // The horizontal segment points along +x when the UI point is right of the corner,
            // otherwise it is turned to 180.
            horizontalAngle = 0;
        }
        else
        {
            horizontalAngle = 180;
        }
    }

    /// <summary>
    /// 返回以from为准的，to相对于from的角度（0-360）
    /// </summary>
    /// <param name="from_">原来的向量</param>
    /// <param name="to_">相对于from_的新向量</param>
    /// <returns></returns>
    public static float Angle360(Vector3 from_, Vector3 to_)
    {
        // Vector3.Angle gives only 0-180, so the sign of the cross product's z picks the side.
        // Example: to (0,1,0) gives 90, to (0,-1,0) gives 360-90=270, and a vector along +x gives
        // 360 rather than 0.
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
            return Vector3.Angle(from_, to_);
        else
            return 360 - Vector3.Angle(from_, to_);
    }

    private void ApperTween()
    {
        if (apperTime <= 0)
        {
            animState = 2;
        }
        else
        {
            animState = 1; //播放动画中 动画
        }

        // Places and rotates the segments at once, before the first Updater tick; in state 2 this
        // also sets full widths, which the steps below then zero.
        OnUpdater(1f);

        // The getter always reports width 0, so each segment grows from empty. Each segment gets a
        // share of apperTime in proportion to its length: apperTime 1 with lengths 60 and 140
        // gives 0.3 s and 0.7 s. The end widths are fixed at this moment's lengths.
        var tween1 = DOTween.To(() => new Vector2(0, lineSlope.sizeDelta.y), x => lineSlope.sizeDelta = x, new Vector2(slopLenth, lineSlope.sizeDelta.y), apperTime * (slopLenth / (slopLenth + horizontalLenth)));

        var tween2 = DOTween.To(() => new Vector2(0, lineHorizontal.sizeDelta.y), x => lineHorizontal.sizeDelta = x, new Vector2(horizontalLenth, lineHorizontal.sizeDelta.y), apperTime * (horizontalLenth / (slopLenth + horizontalLenth)));

        seq = DOTween.Sequence();
        // Unscaled updates keep the animation playing while Time.timeScale is 0.
        seq.SetUpdate(true);

        // When dir is true, the sloped segment grows first from the tracked target; when false,
        // the horizontal one grows first from the UI side. Either way the sequence then enters
        // state 2, holds for durTime and returns the object.
        if (dir)
        {
            lineSlope.sizeDelta = new Vector2(0, lineSlope.sizeDelta.y);
            lineHorizontal.sizeDelta = new Vector2(0, lineHorizontal.sizeDelta.y);
            seq.Append(tween1).Append(tween2).AppendCallback(InState2).AppendInterval(durTime).OnComplete(this.ReturnGO).Play();
        }
        else
        {
            lineSlope.sizeDelta = new Vector2(0, lineSlope.sizeDelta.y);
            lineHorizontal.sizeDelta = new Vector2(0, lineHorizontal.sizeDelta.y);
            seq.Append(tween2).Append(tween1).AppendCallback(InState2).AppendInterval(durTime).OnComplete(this.ReturnGO).Play();
        }

    }

    public void InState2()
    {
        animState = 2;
    }

    private void SetLine()
    {
        SetLine2();
        // Forcing widths every frame in state 2 lets the finished line stretch with moving
        // targets.
        lineSlope.sizeDelta = new Vector2(slopLenth, lineSlope.sizeDelta.y);
        lineHorizontal.sizeDelta = new Vector2(horizontalLenth, lineHorizontal.sizeDelta.y);
    }

    private void SetLine2()
    {
        // When dir is false, each segment is anchored at its other end and turned a further 180
        // degrees, so it covers the same span but grows from the opposite end.
        if (dir)
        {
            lineSlope.anchoredPosition3D = slopLinePont;
            lineHorizontal.anchoredPosition3D = connerPint;

            lineSlope.localRotation = Quaternion.Euler(0, 0, slopeAngle);
            lineHorizontal.localRotation = Quaternion.Euler(0, 0, horizontalAngle);
        }
        else
        {
            lineSlope.anchoredPosition3D = connerPint;
            lineHorizontal.anchoredPosition3D = horizontalLinePoint;

            lineSlope.localRotation = Quaternion.Euler(0, 0, slopeAngle+180);
            lineHorizontal.localRotation = Quaternion.Euler(0, 0, horizontalAngle+180);
        }
        
    }
}
