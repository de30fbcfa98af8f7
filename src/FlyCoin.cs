/*
 * Spawns bursts of pooled coin items that jump from a start point to a random nearby point and
 * then fly to an end point. Fly takes each item from a queue, cloning the hidden template when the
 * queue is empty. It passes PushItem as the finish callback, so each item that completes its
 * flight goes back into the queue for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 货币飞行组件
/// </summary>
public class FlyCoin : MonoBehaviour
{
    /// <summary>
    /// 生成范围
    /// </summary>
    private float radius = 50;
    /// <summary>
    /// 生成数量
    /// </summary>
    private int count = 10;
    /// <summary>
    /// 起始坐标
    /// </summary>
    private Vector3 starPos;
    /// <summary>
    /// 终结坐标
    /// </summary>
    private Vector3 endPos;

    /// <summary>
    /// 金币预制体
    /// </summary>
    public GameObject coinDemo;

    /// <summary>
    /// Holds only finished, inactive items; PushItem adds them and PopItem takes them.
    /// </summary>
    Queue<FlyCoinItem> pool= new Queue<FlyCoinItem>();

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="start">起始点</param>
    /// <param name="end">终点</param>
    /// <param name="radius">范围</param>
    /// <param name="num">数量</param>
    public void Fly(Vector3 start, Vector3 end,float radius,int num, float time1, float time2)
    {
        starPos = start;
        this.radius = radius;
        endPos = end;
        count = num;
         for (int i = 0; i < num; i++)
        {
            FlyCoinItem item = PopItem();
            //在范围内随机生成坐标
            float x = UnityEngine.Random.RandomRange(radius * -1, radius);
            float y = UnityEngine.Random.RandomRange(radius * -1, radius);
           // time1 and time2 become absolute times here, so the first hop lasts time1 seconds and
           // the whole flight time2; 0.6 and 1.2 give a 0.6 s second leg.
           item.Initial(starPos, starPos + new Vector3(x, y, 0), end, Time.time, Time.time + time1,
               Time.time + time2, PushItem);
        }
    }

    private void Start()
    {
        // The template stays hidden; clones of an inactive object are inactive too, until
        // FlyCoinItem.Initial turns them on.
        coinDemo.gameObject.SetActive(false);
    }

    public void PushItem(FlyCoinItem item)
    {
        pool.Enqueue(item);
    }

    public FlyCoinItem PopItem()
    {
        if (pool.Count > 0)
        {
            return pool.Dequeue();
        }
       

      // Parenting keeps local values, so the local positions the item tweens match the coordinates
      // Fly receives.
      var  item = GameObject.Instantiate(coinDemo);
        item.transform.SetParent(transform, false);
        return item.GetComponent<FlyCoinItem>();
    }
}
