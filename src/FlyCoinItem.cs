using DG.Tweening;
using UnityEngine;

public class FlyCoinItem : MonoBehaviour
{
    //起始点坐标
    public Vector3 startPos;
    //第一跳终点坐标
    public Vector3 firtPos;
    //终点坐标
    public Vector3 endPod;

    //开始时间
    public float startTime;
    //第一跳终点时间
    public float time1;
    //终结时间
    public float endTime;
    System.Action<FlyCoinItem> callBack;
    /// <summary>
    ///初始化
    /// </summary>
    /// <param name="start">开始坐标</param>
    /// <param name="first">第一跳</param>
    /// <param name="end">终点坐标</param>
    /// <param name="startTime">开始时间</param>
    /// <param name="time1">第一跳时间</param>
    /// <param name="endTime">结束时间</param>
    public void Initial(Vector3 start, Vector3 first, Vector3 end, float startTime, float time1, float endTime, System.Action<FlyCoinItem> callBack)
    {
        // The three times are absolute, and durations are their differences. For example, 10, 10.6
        // and 11.2 give a 0.6 s burst and a 0.6 s flight.
        this.gameObject.SetActive(true);
        //定义数据
        startPos = start;//起始点
        firtPos = first;//第一跳 终点
        endPod = end;//最终点
        this.startTime = startTime;//开始时间
        this.time1 = time1;//第一跳时间
        this.endTime = endTime;//最终点时间
        this.callBack = callBack;
        //自身位置置为开始点
        transform.localPosition = startPos;

        //起跳
        var tween1 = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, first, time1 - startTime).SetEase(Ease.OutQuint);

        //第二次飞行
        var tween2 = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, endPod, endTime - time1).SetEase(Ease.InQuad);

        // The burst eases out quickly, then the flight accelerates toward the end point. On
        // completion, the coin hides and is pooled.
        DOTween.Sequence().Append(tween1).Append(tween2).OnComplete(HideCoint).Play();
    }

    //隐藏自己
    public void HideCoint()
    {
        // Runs once per Initial, when the sequence completes. It relies on callBack having been
        // set by Initial.
        this.gameObject.SetActive(false);
        callBack(this);
    }

}
