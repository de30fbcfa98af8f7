/*
 * Drives one slot reel as a per-frame state machine: StartRotate moves it from standby to run,
 * StopRoate (from a caller or from Timer) makes the acceleration negative and enters cut, falling
 * to minSpeed enters slide, and the slide lands the chosen item in the middle cell before TheEnd
 * reports it and returns to standby. Three pooled cells scroll down inside Content; each time the
 * bottom one crosses a threshold it moves to the top with the next item, giving an endless strip.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class SlotTrigger : MonoBehaviour
{
    /// <summary>
    /// Speed added each frame, not scaled by time: with 10 and an angleSpeed of 2000, full speed
    /// comes after 200 frames. StartRotate makes it positive and StopRoate negative.
    /// </summary>
    [SerializeField] internal float accelerat;

    [SerializeField] internal float angleSpeed;
    [SerializeField] internal float autoStopTime;
    [SerializeField] private bool isAutoStop = true;
    [SerializeField] internal float minSpeed;
    private int cellIndex;
    private RectTransform[] cellRt;
    private RectTransform contentTf;
    [SerializeField] internal int index = 0;
    /// <summary>
    /// Initial sets this to 2 because the cells already show items 1, 0 and the last one from top
    /// to bottom; with downward scrolling items then pass in ascending order.
    /// </summary>
    private int itemIndex;


    public Action<int, SlotItem> OnResult;

    [SerializeField] internal SlotCell[] slotCells;
    public List<SlotItem> slotItemLis = new List<SlotItem>();

    private float speedTmp;

    public event Action<int> OnCut;

    public event Action<int> OnResults;

    private float timer;

    [SerializeField] internal TriggerMgr.TriggerEnum triggerEnum;

    private int slideIndex;

    private VerticalLayoutGroup verticalLayoutGroup;

    private void Awake()
    {
        contentTf = transform.Find("Content").GetComponent<RectTransform>();
        verticalLayoutGroup = contentTf.GetComponent<VerticalLayoutGroup>();
        slotCells = new SlotCell[3];
        for (var i = 0; i < slotCells.Length; i++)
        {
            var cell = Instantiate(GS2Runner.LoadRes<GameObject>("AssetLib/TriggerWin/SlotItem.prefab"));
            cell.transform.SetParent(contentTf);
            slotCells[i] = cell.GetComponent<SlotCell>();
        }
    }

    public void Initial(List<SlotItem> slotItemLis, Action<int, SlotItem> action)
    {
        OnResult = action;
        this.slotItemLis = slotItemLis;
        itemIndex = 2;
        cellIndex = 2;
        // With fewer than three items the method returns before cellRt is built, and the reel's
        // state is not set to standby.
        if (slotItemLis.Count < 3)
        {
            Debug.LogError("数据量不能小于三个");
            return;
        }

        slotCells[0].UpdateCell(slotItemLis[1]);
        slotCells[1].UpdateCell(slotItemLis[0]);
        slotCells[2].UpdateCell(slotItemLis[slotItemLis.Count-1]);
        cellRt = new RectTransform[slotCells.Length];
        for (var i = 0; i < slotCells.Length; i++) cellRt[i] = slotCells[i].GetComponent<RectTransform>();
        triggerEnum = TriggerMgr.TriggerEnum.standby;
        Debug.Log("滑轮ID:" + index + "进入待机状态");
    }

    private void Update()
    {
        Timer();
        Rolling();
        Slideing();
    }

    private void Timer()
    {
        // Counts only while auto-stop is on and the time is positive; the last reel gets -1 from
        // TriggerWin and never stops by itself. StopRoate ignores the call unless the reel is in
        // run.
        if (!isAutoStop) return;
        if (autoStopTime <= 0) return;
        timer += Time.deltaTime;
        if (timer >= autoStopTime) StopRoate();
    }

    private void Rolling()
    {
        if (triggerEnum != TriggerMgr.TriggerEnum.run && triggerEnum != TriggerMgr.TriggerEnum.cut) return;
        // Speed climbs while accelerating and falls after StopRoate, capped at angleSpeed; once
        // decelerating and at or below minSpeed it is pinned there and the reel switches to slide
        // without moving this frame.
        speedTmp += accelerat;
        if (speedTmp >= angleSpeed)
            speedTmp = angleSpeed;
        if (accelerat <= 0)
            if (speedTmp <= minSpeed)
            {
                speedTmp = minSpeed;
                triggerEnum = TriggerMgr.TriggerEnum.slide;
                Debug.Log("滑轮ID:" + index + "进入滑行状态");
                return;
            }

        UpdatePos();
    }

    private void UpdatePos()
    {
        contentTf.Translate(Vector3.down * speedTmp * Time.deltaTime);
        // Wraps once Content has moved down half a cell plus half the spacing. Example: cell
        // height 200 and spacing 20 give a threshold of -110; after the bottom cell moves to the
        // top, Content is raised by 220 to about 110, so the visible strip does not jump.
        if (contentTf.anchoredPosition.y <= -cellRt[cellIndex].rect.height / 2 - verticalLayoutGroup.spacing /2)
        {
            cellRt[cellIndex].anchoredPosition =
                new Vector2(cellRt[cellIndex].anchoredPosition.x, -cellRt[cellIndex].rect.height / 2);
            cellRt[cellIndex].SetAsFirstSibling();
            UpdateCellData(slotCells[cellIndex], slotItemLis[itemIndex]);
            contentTf.anchoredPosition =
                new Vector2(contentTf.anchoredPosition.x, contentTf.anchoredPosition.y + cellRt[cellIndex].rect.height + verticalLayoutGroup.spacing);
        }
    }

    private void Slideing()
    {
        if (triggerEnum != TriggerMgr.TriggerEnum.slide) return;

        // After the second slide wrap Content sits above zero; it keeps moving down at minSpeed
        // until it crosses zero, then snaps to zero so the result rests centered in the middle
        // cell.
        if (contentTf.anchoredPosition.y > 0 && slideIndex == 2)
        {
            contentTf.Translate(Vector3.down * speedTmp * Time.deltaTime);
            if (contentTf.anchoredPosition.y <= 0)
            {
                contentTf.anchoredPosition = Vector2.zero;
                triggerEnum = TriggerMgr.TriggerEnum.results;
                Debug.Log("滑轮ID:" + index + "处于获取结果状态");
                TheEnd();
            }
        }
        else
        {
            contentTf.Translate(Vector3.down * speedTmp * Time.deltaTime);
            if (contentTf.anchoredPosition.y <= -cellRt[cellIndex].rect.height / 2 - verticalLayoutGroup.spacing /2)
            {
                if (slideIndex == 0)
                {
                    // On the first wrap in slide the cursor jumps to resultsID, so the cell
                    // entering at the top shows the result; the next wrap adds resultsID + 1 above
                    // it and pushes the result into the middle.
                    if (itemIndex!=resultsID)
                    {
                        itemIndex = resultsID;
                    }
                }
                cellRt[cellIndex].anchoredPosition =
                    new Vector2(cellRt[cellIndex].anchoredPosition.x, -cellRt[cellIndex].rect.height / 2);
                cellRt[cellIndex].SetAsFirstSibling();
                UpdateCellData(slotCells[cellIndex], slotItemLis[itemIndex]);
                contentTf.anchoredPosition = new Vector2(contentTf.anchoredPosition.x,
                    contentTf.anchoredPosition.y + cellRt[cellIndex].rect.height + verticalLayoutGroup.spacing);
                slideIndex++;
            }
        }
    }


    private void UpdateCellData(SlotCell slotCell, SlotItem slotItem)
    {
        slotCell.UpdateCell(slotItem);
        itemIndex++;
        if (itemIndex >= slotItemLis.Count) itemIndex = 0;
        cellIndex--;
        if (cellIndex < 0) cellIndex = slotCells.Length - 1;
    }


    public void StartRotate(int resultsID)
    {
       
        if (triggerEnum != TriggerMgr.TriggerEnum.standby)
        {
            Debug.Log("滑轮DI:" + index + "没有处于待机状态");
            return;
        }

        timer = 0;
        slideIndex = 0;
        isGetResult = false;
        accelerat = Math.Abs(accelerat);
        isAutoStop = true;
        speedTmp = 0;
        Debug.Log("滑轮ID:"+index+"指定结果为:"+resultsID);
        this.resultsID = resultsID;
        triggerEnum = TriggerMgr.TriggerEnum.run;
        Debug.Log("滑轮ID:" + index + "进入旋转状态");
    }

    public void StopRoate()
    {
        if (triggerEnum != TriggerMgr.TriggerEnum.run) return;
        isAutoStop = false;
        // Only a running reel can be stopped; turning auto-stop off keeps Timer from calling
        // again, and the negative acceleration is what lets Rolling reach slide.
        accelerat = -Math.Abs(accelerat);
        triggerEnum = TriggerMgr.TriggerEnum.cut;
        OnCut?.Invoke(index);
        Debug.Log("滑轮ID:" + index + "进入减速状态");
    }

    private void TheEnd()
    {
        OnResults?.Invoke(index);
        
        OnResult?.Invoke(index, slotItemLis[resultsID]);
        triggerEnum = TriggerMgr.TriggerEnum.standby;
        Debug.Log("滑轮ID:" + index + "进入待机状态");
    }

    public object GetResult()
    {
        return slotItemLis[resultsID];
    }


    private int resultsID;
    private bool isGetResult = false;
}
