/*
 * Builds the reel item list from the SlotItem table sorted by itemID, so a result ID is a position
 * in that sorted list, and hands it to the TriggerWin window. During a full spin it collects one
 * item per reel index; when every reel has reported, the last reel's item num becomes the reward
 * multiplier, which is shown and then passed to the StartAllRotate callback when the window hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TriggerMgr
{
    public enum TriggerEnum
    {
        standby,
        run,
        cut,
        slide,
        results
    }

    private bool isInitial;
    private readonly List<SlotItem> slotItemLis = new List<SlotItem>();
    public TriggerEnum state;
    private Action<int> OnBack;
    /// <summary>
    /// Reward multiplier; -1 means no result yet and is what OnBack receives if the window closes
    /// before the spin ends.
    /// </summary>
    private int beishu = -1;
    private Dictionary<int, SlotItem> resultlisDic;

    public int win;
    private GameObject trigerGo;
    private TriggerWin triggerWin;

    public TriggerMgr()
    {
        var list = Tables.ModelManager.Instance.getModels<Tables.SlotItemModel>("SlotItem").Values;
        foreach (var slotItem in list)
        {
            var item = new SlotItem(slotItem.itemID, slotItem.picPath, slotItem.num, slotItem.content);
            slotItemLis.Add(item);
        }

        slotItemLis = slotItemLis.OrderBy(o => o.itemID).ToList();
        Initial(slotItemLis);
    }


    private void Initial(List<SlotItem> slotItemLis)
    {
        beishu = -1;
        trigerGo = GameObject.Find("TriggerWin(Clone)");
        if (!trigerGo)
        {
            GS2Runner.LoadPrefab("TriggerWin",
                obj => {

                    trigerGo = GameObject.Instantiate(obj);
                });
        }
      
        triggerWin = trigerGo.GetComponent<TriggerWin>();
        triggerWin.Initial(slotItemLis, OnResult);
        state = TriggerEnum.standby;
        isInitial = true;
    }

    private void OnResult(int index, SlotItem slotItem)
    {
        resultlisDic.Add(index, slotItem);
        if (resultlisDic.Count >= triggerWin.slotNum)
        {
            // Keys are reel indices 0 to slotNum - 1, so Count - 1 is the last reel: with three
            // reels, key 2.
            var item = resultlisDic[resultlisDic.Count - 1];
            Debug.Log("得到:" + item.num + "倍奖励");
            beishu = item.num;
            triggerWin.triggerResultShow.ShowResult(item.num);
            triggerWin.PlayeEndAni();
            // The window hides itself four seconds later, which also fires OnBack with the
            // multiplier.
            vp_Timer.In(4, HideUI);
        }
    }

    public void Release()
    {
        GameObject.Destroy(trigerGo);
        isInitial = false;
    }

    public void ShowUI()
    {
        if (!isInitial) Initial(slotItemLis);
        beishu = -1;
        triggerWin.ShowUI();
    }

    public void HideUI()
    {
        OnBack?.Invoke(beishu);
        triggerWin.HideUI();
    }

    public void StartRotate(int index, int resultsID)
    {
        triggerWin.StartRotate(index, resultsID);
    }

    public void StartAllRotate(Action<int> back)
    {
        OnBack = back;
        // A fresh dictionary per spin; Dictionary.Add throws if a reel index reports twice before
        // the next StartAllRotate.
        resultlisDic = new Dictionary<int, SlotItem>();
        triggerWin.StartAllRotate();
    }

    public void StopRoate(int index)
    {
        triggerWin.StopRoate(index);
    }

    public void StopAllRotate()
    {
        triggerWin.StopAllRotate();
    }

    public TriggerEnum GetState()
    {
        return state;
    }
}
