/*
 * Launches coin bursts on the UI. Fly maps a screen-space start point into this window's local
 * space and sends either the gold or the diamond FlyCoin toward its target transform. All bursts
 * share this window's timing and burst radius. LoadWin instantiates the window from the Resources
 * prefab named FlyCoinWin under the UI tip root.
 */
using UnityEngine;
public class FlyCoinWin : MonoBehaviour
{
    //金币飞行组件
    public FlyCoin goldFly;
    //钻石飞行组件
    public FlyCoin diamond;

    /// <summary>
    /// 第一阶段的时间
    /// </summary>
    [Tooltip("第一阶段飞行时间")]
    public float time1 = 0.6f;

    /// <summary>
    /// 第二阶段的飞行时间
    /// </summary>
    [Tooltip("第二阶段飞行时间")]
    public float time2 = 1.2f;

    /// <summary>
    /// 第一阶段的 炸开半径
    /// </summary>
    [Tooltip("第一阶段 ，金币炸裂的半径")]
    public float radius = 100;

    /// <summary>
    /// 金币飞行到的终点 transform
    /// </summary>
    [Tooltip("金币飞行的 目标点")]
    public Transform goldEndPos;

    [Tooltip("钻石飞行的 目标点")]
    public Transform diamondPos;
    /// <summary>
    /// 发射飞行组件
    /// </summary>
    /// <param name="type">货币类型</param>
    /// <param name="start">起点</param>
    /// <param name="num">数量</param>
    public void Fly(int type, Vector3 start,int num)
    {
        Vector3 point = start;
        //屏幕坐标转 UI坐标
        Vector2 pos;
        // start is read as a screen point with z dropped, and is mapped through the UI camera into
        // this RectTransform's local space.
        UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, new Vector2(point.x, point.y), UI2D.Instance.uiCamera, out pos);
        Debug.Log("  点击位置" + start.ToString() + " 屏幕位置 " + point.ToString() + "  名字位置 "+pos.ToString());
        Vector3 starPos = pos;
        // Type 0 is gold and 1 is diamond; any other value is only logged and nothing flies.
        switch (type)
        {
            case 0:
                goldFly.Fly(starPos, goldEndPos.localPosition, radius, num, time1, time2);
                break;
            case 1:
                diamond.Fly(starPos, diamondPos.localPosition, radius, num, time1, time2);
                break;
            default:
                Debug.Log("无法识别的货币种类"+type);
                break;
        }

    }

    public static FlyCoinWin LoadWin()
    {
        // Every call instantiates a new window, so callers such as FlyCoinSystem keep the returned
        // instance rather than calling this again.
        GameObject go = MonoBehaviour.Instantiate(Resources.Load<GameObject>("FlyCoinWin"));
        go.transform.SetParent(UI2D.Instance.tipRoot,false);
        return go.GetComponent<FlyCoinWin>();
    }
}
