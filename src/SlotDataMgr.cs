/*
 * Keeps the board of a merge game: slot transforms under one root and piece transforms under
 * another, with slot layouts read from config tables and pieces from player data. Init gathers
 * existing children, builds slots for the player's level, restores saved pieces, then a short
 * timer snaps pieces onto slots by recorded index. Dragging fills the static MoveItem and
 * ChangeItem, which CheckItem merges or swaps. Slot rebuilds record which slot indices are
 * occupied before destroying the slots, and replay that list once the new slots exist. The Save
 * methods flatten the lists into '#'-separated strings on GamePlayerInfo, in the form
 * CreateItemByData parses.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Sirenix.Utilities;
using System.Globalization;

public class SlotDataMgr : MonoBehaviour
{
    private static SlotDataMgr instance;
    public static SlotDataMgr Instance
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// Returns the registered instance, or creates a GameObject carrying this component; its Awake
    /// registers it, so later calls return that same object.
    /// </summary>
    private static SlotDataMgr GetInstance()
    {
        if (instance)
            return instance;

        var go = new GameObject("PingPongPlace", typeof(SlotDataMgr));
        return go.GetComponent<SlotDataMgr>();
    }



    /// <summary>
    /// Slot transforms in creation order; the indices recorded by SaveCurrentItemPosIndex and
    /// replayed by ChangeItemPosBySlotIndex refer to this order.
    /// </summary>
    public List<Transform> PlaceList = new List<Transform>();
    /// <summary>
    /// Piece transforms; each must carry an Item component, which the save, merge and frame methods
    /// read.
    /// </summary>
    public List<Transform> ItemList = new List<Transform>();


    public Transform PlaceTrans;
    public Transform ItemTrans;


    /// <summary>
    /// Dragged piece and the piece it is dropped on, set outside this class and consumed by
    /// CheckItem.
    /// </summary>
    public static Item MoveItem;
    public static Item ChangeItem;


    /// <summary>
    /// Occupied slot indices in ascending order, captured before a slot rebuild.
    /// </summary>
    public List<int> ItemPosIndexList;


    private bool isCanFind = true;
    private Vector3 tempV3;
    private GameObject tempObj;
    private List<Transform> TempFrameList = new List<Transform>();

    void Awake()
    {
        // A second copy destroys itself at once, so only the first registered instance remains.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {


    }

   private void ClearListData()
   {
       if(PlaceList != null)
       {
           PlaceList.Clear();
       }

       if(ItemList != null)
       {
           ItemList.Clear();
       }
   }

    /// <summary>
    /// Lists are cleared, then refilled with whatever children the two roots already hold before
    /// the config slots are added.
    /// </summary>
    public void Init()
    {
        //清空
        ClearListData();

        PlaceTrans = GameObject.Find("CircleBirdPlaceRoot").transform;
        //给placelist赋值
        foreach (Transform trans in PlaceTrans)
        {
            PlaceList.Add(trans);
        }

        ItemTrans = GameObject.Find("CircleBirdItemRoot").transform;

        foreach (Transform trans in ItemTrans)
        {
            ItemList.Add(trans);
        }

        InitSlotPos();

        InitItemPosAndLevel();

        // The 0.01 second delay defers repositioning until after this call returns; it does
        // nothing unless ItemPosIndexList already holds indices.
        vp_Timer.In(0.01f, ChangeItemPosBySlotIndex);
    }

    /// <summary>
    /// Resolves a drop: a level-30 dragged piece is neither merged nor moved, equal level and
    /// effect type merge, anything else swaps places.
    /// </summary>
    public static void CheckItem()
    {
        if (!MoveItem || !ChangeItem)
            return;
        if (MoveItem.transform.GetComponent<Item>().level == 30)
            return;
        if (MoveItem.level == ChangeItem.level && MoveItem._effectType == ChangeItem._effectType)
        {
            if (MoveItem == ChangeItem)
            {
                return;
            }
            // The dragged piece leaves ItemList before it is destroyed, so saves and occupancy
            // checks no longer count it; the target then gains a level.
            Instance.RemoveItem(MoveItem.transform);
            GameObject.Destroy(MoveItem.gameObject);
            ChangeItem.UpLevel();
        }
        else
        {
            MoveItem.transform.position = ChangeItem.transform.position;
            // ChangeItem must read MoveItem.originalV3 here, before the next line replaces it with
            // the dragged piece's new position.
            ChangeItem.originalV3 = ChangeItem.transform.position = MoveItem.originalV3;
            MoveItem.originalV3 = MoveItem.transform.position;
        }
    }

    private void InitSlotPos()
    {
        CreateSlotByCsv();
    }

    private void InitItemPosAndLevel()
    {
        // Pieces are restored only when the save key exists and the saved position string is
        // non-empty; SaveItemPosList writes an empty string when there were no pieces.
        if (PlayerPrefs.HasKey("Player.MergeItemPosList"))
        {
            if (GamePlayerInfo.Instance.MergeItemPosList == "")
                return;
            //不是第一次游戏，则读取玩家保存的球
            CreateItemByData();
        }
    }

    private void CreateItemByData()
    {
        //  "1#1#1#1#1"
        string[] levelArray = GamePlayerInfo.Instance.MergeItemLevelList.Split('#');
        // Index i in each of the three strings describes one piece. Example: levels "1#3",
        // positions "10.5,20#-4,8" and types "2#1" give a level-1 type-2 piece at (10.5, 20) and a
        // level-3 type-1 piece at (-4, 8). The loop count comes from the level string, so the
        // other two need at least as many entries.
        string[] posArray = GamePlayerInfo.Instance.MergeItemPosList.Split('#');
        string[] typeArray = GamePlayerInfo.Instance.MergeItemTypeList.Split('#');

        for (int i = 0; i < levelArray.Length; i++)
        {
            string[] strPosArray = posArray[i].Split(',');
            // World coordinates parsed with the invariant culture, matching how SaveItemPosList
            // writes them; z is always 0.
            var itemPos = new Vector3(float.Parse(strPosArray[0], CultureInfo.InvariantCulture), float.Parse(strPosArray[1], CultureInfo.InvariantCulture), 0);

            int level = int.Parse(levelArray[i]);
            PlayerEffectType type = (PlayerEffectType)int.Parse(typeArray[i]);
            // level, type and itemPos are declared inside the loop, so each load callback captures
            // its own values.
            GS2Runner.LoadPrefab("PingpongItem", (obj) =>
            {
                GameObject temp = GameObject.Instantiate(obj);
                temp.GetComponent<Item>().SetLevel(level);
                temp.GetComponent<Item>()._effectType = type;

                tempObj = temp;
                ItemList.Add(temp.transform);
                temp.transform.SetParent(ItemTrans, false);
                temp.GetComponent<Item>().SetOriginalPos(itemPos);
                temp.transform.position = itemPos;
            });
        }
    }

    private void CreateSlotByCsv()
    {//读配置表从数组变成字符串
        // The unlocked slot count comes from the level table row at the player's highest playable
        // level, and it selects one position string from the slot table.
        int MergeSlotUnlock = LevelDataManagerCsv.instance.GetLevelDataList()[GamePlayerInfo.Instance.PlayerMaxCanPlayLevel].MergeSlotUnlock;
        string strPosList = MergeSlotDataManagerCsv.instance.GetPosListByNum(MergeSlotUnlock);
        string[] PositionArray = strPosList.Split('#');
        foreach (string s in PositionArray)
        {
            string[] strPosArray = s.Split(',');
            // An entry whose x text is "0" creates no slot; the others are placed by anchored
            // position, so the Place prefab needs a RectTransform.
            if (strPosArray[0] != "0")
            {
                GS2Runner.LoadPrefab("Place", (obj) =>
                {
                    GameObject temp = GameObject.Instantiate(obj);
                    temp.transform.SetParent(PlaceTrans);
                    temp.transform.localScale = new Vector3(1f, 1f, 1f);

                    RectTransform rect = temp.transform as RectTransform;
                    rect.anchoredPosition = new Vector3(float.Parse(strPosArray[0], CultureInfo.InvariantCulture), float.Parse(strPosArray[1], CultureInfo.InvariantCulture), 0);

                    PlaceList.Add(temp.transform);
                });
            }
        }

    }

    private void CreateSlotByData()
    {

        //读玩家数据
        string[] posArray = GamePlayerInfo.Instance.MergeSlotPosList.Split('#');

        foreach (string s in posArray)
        {
            string[] strPosArray = s.Split(',');
            if (strPosArray[0] != "0")
            {
                GS2Runner.LoadPrefab("Place", (obj) =>
                {
                    GameObject temp = GameObject.Instantiate(obj);
                    temp.transform.SetParent(PlaceTrans);
                    temp.transform.localScale = new Vector3(1f, 1f, 1f);
                    temp.transform.localPosition = new Vector3(float.Parse(strPosArray[0], CultureInfo.InvariantCulture), float.Parse(strPosArray[1], CultureInfo.InvariantCulture), 0);
                    PlaceList.Add(temp.transform);
                });
            }
        }
    }
    #region 保存玩家数据



    /// <summary>
    /// 保存槽位置
    /// </summary>
    public void SaveSlotPosList()
    {
        // Builds "x,y" pairs joined by '#' with no trailing separator: slots at (100, 50) and
        // (200, -50) give "100,50#200,-50".
        string posList = "";

        for (int i = 0; i < PlaceList.Count; i++)
        {
            // Slots are saved by local position, while pieces are saved in world space.
            string temp = "" + PlaceList[i].transform.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," + PlaceList[i].transform.localPosition.y.ToString(CultureInfo.InvariantCulture) + "";
            if (i != PlaceList.Count - 1)
            {
                posList += temp + "#";
            }

            else
            {
                posList += temp;
            }
        }
        GamePlayerInfo.Instance.MergeSlotPosList = posList;

    }

    /// <summary>
    /// 保存孔里面球的等级
    /// </summary>
    public void SaveItemLevelList()
    {
        string levelList = "";

        for (int i = 0; i < ItemList.Count; i++)
        {
            // Levels are written in ItemList order, which keeps them aligned with the position and
            // type strings built from the same list.
            var tempLevel = ItemList[i].transform.GetComponent<Item>().level;
            if (i != ItemList.Count - 1)
            {
                levelList += tempLevel + "#";
            }
            else
            {
                levelList += tempLevel;
            }
        }
        GamePlayerInfo.Instance.MergeItemLevelList = levelList;
    }


    /// <summary>
    /// 保存孔里面球的位置
    /// </summary>
    public void SaveItemPosList()
    {
        string posList = "";

        for (int i = 0; i < ItemList.Count; i++)
        {
            string temp = "" + ItemList[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + ItemList[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "";
            if (i != ItemList.Count - 1)
            {
                posList += temp + "#";
            }
            else
            {
                posList += temp;
            }
        }
        GamePlayerInfo.Instance.MergeItemPosList = posList;
    }

    /// <summary>
    /// 保存孔里的球的效果类型
    /// </summary>
    public void SaveItemTypeList()
    {
        string typeList = "";
        for (int i = 0; i < ItemList.Count; i++)
        {
            // The effect type is stored as its integer value and cast back on load.
            int type = (int)ItemList[i].transform.GetComponent<Item>()._effectType;
            if (i != ItemList.Count - 1)
            {
                typeList += type + "#";
            }
            else
            {
                typeList += type;
            }
        }
        GamePlayerInfo.Instance.MergeItemTypeList = typeList;
    }







    /// <summary>
    /// 暂存当前球的序号，用于升级以后归位
    /// </summary>
    public void SaveCurrentItemPosIndex()
    {
        // Either a missing or an empty list ends up as an empty list here.
        if (ItemPosIndexList.IsNullOrEmpty())
        {
            ItemPosIndexList = new List<int>();
        }
        else
        {
            ItemPosIndexList.Clear();
        }

        // Example: five slots with pieces over slots 1 and 3 give [1, 3].
        for (var i = 0; i < PlaceList.Count; i++)
        {
            if (CheckPlaceHasItem(PlaceList[i]))
            {
                ItemPosIndexList.Add(i);
            }
        }
    }
    #endregion

    #region 格子数变化触发事件

    //parame1:格子数
    public void CreateNewSlotByNum(int slotNum)
    {
        //升级某一条线以后，改变了格子数，所以需要归零、暂存和重新排列
        //1.暂存每一个球的位置
        SaveCurrentItemPosIndex();

        //2.根据当前点击的 某条线 + 1 从配置表获取格子数，构建新格子数
        foreach (Transform child in PlaceTrans)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect later in the frame, so the list is emptied now to count new
        // slots from zero.
        PlaceList.Clear();
        string strPosList = MergeSlotDataManagerCsv.instance.GetPosListByNum(slotNum);
        string[] PositionArray = strPosList.Split('#');
        // Example: "0,0#10,20#30,40" gives placeNum 2.
        int placeNum = Array.FindAll(PositionArray, p => p.Split(',')[0] != "0").Length;
        foreach (string s in PositionArray)
        {
            string[] strPosArray = s.Split(',');
            if (strPosArray[0] != "0")
            {
                GS2Runner.LoadPrefab("Place", (obj) =>
                {
                    GameObject temp = GameObject.Instantiate(obj);
                    temp.transform.SetParent(PlaceTrans);
                    temp.transform.localScale = new Vector3(1f, 1f, 1f);

                    RectTransform rect = temp.transform as RectTransform;
                    rect.anchoredPosition = new Vector3(float.Parse(strPosArray[0], CultureInfo.InvariantCulture), float.Parse(strPosArray[1], CultureInfo.InvariantCulture), 0);


                    PlaceList.Add(temp.transform);
                    // Pieces are repositioned once the last slot has loaded; entries with x "0"
                    // make no slot and are not counted.
                    if (PlaceList.Count == placeNum)
                    {
                        vp_Timer.In(0.01f, ChangeItemPosBySlotIndex);
                    }
                });
            }
        }

        //3.储存孔
        Instance.SaveSlotPosList();
    }

    //用于升级
    public void AddNewSlot()
    {
        // Taken before PlaceList is cleared; with four slots it requests the layout for five.
        int newCount = PlaceList.Count + 1;
        //1.暂存每一个球的位置
        SaveCurrentItemPosIndex();

        //2.根据当前点击的 某条线 + 1 从配置表获取格子数，构建新格子数

        foreach (Transform child in PlaceTrans)
        {
            Destroy(child.gameObject);
        }
        PlaceList.Clear();


        string strPosList = MergeSlotDataManagerCsv.instance.GetPosListByNum(newCount);
        string[] PositionArray = strPosList.Split('#');
        int placeNum = Array.FindAll(PositionArray, p => p.Split(',')[0] != "0").Length;
        foreach (string s in PositionArray)
        {
            string[] strPosArray = s.Split(',');
            if (strPosArray[0] != "0")
            {
                GS2Runner.LoadPrefab("Place", (obj) =>
                {
                    GameObject temp = GameObject.Instantiate(obj);
                    temp.transform.SetParent(PlaceTrans);
                    temp.transform.localScale = new Vector3(1f, 1f, 1f);

                    RectTransform rect = temp.transform as RectTransform;
                    rect.anchoredPosition = new Vector3(float.Parse(strPosArray[0], CultureInfo.InvariantCulture), float.Parse(strPosArray[1], CultureInfo.InvariantCulture), 0);

                    PlaceList.Add(temp.transform);
                    if (PlaceList.Count == placeNum)
                    {
                        vp_Timer.In(0.01f, ChangeItemPosBySlotIndex);
                    }
                });

            }
        }
        
        //3.储存孔
        Instance.SaveSlotPosList();
    }




    //用于移动位置
    private void ChangeItemPosBySlotIndex()
    {
        // Pairs by list position: ItemList[i] moves onto slot ItemPosIndexList[i] and its origin
        // is reset there, so later swaps return to it. With indices [1, 3], the first piece goes
        // to slot 1 and the second to slot 3. ItemPosIndexList needs at least as many entries as
        // ItemList, each below PlaceList.Count.
        if (ItemPosIndexList.IsNullOrEmpty())
            return;

        if (ItemList.IsNullOrEmpty())
            return;


        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].position = PlaceList[ItemPosIndexList[i]].position;
            ItemList[i].GetComponent<Item>().SetOriginalPos(ItemList[i].position);
        }

    }


    public List<Transform> GetPlaceList()
    {
        return PlaceList;
    }


    #endregion
    #region 合并功能
    /// <summary>
    /// 小孔合球判定
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public bool CheckPlaceHasItem(Transform trans)
    {
        // A slot is occupied when any piece lies within 1 unit of it on both x and y in world
        // space: a slot at (100, 200) with a piece at (100.6, 199.2) is occupied, with one at
        // (101.5, 200) it is not.
        foreach (var item in ItemList)
        {
            if (Mathf.Abs(trans.position.x - item.position.x) <= 1 && Mathf.Abs(trans.position.y - item.position.y) <= 1)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveItem(Transform trans)
    {
        foreach (var item in ItemList)
        {
            if (trans == item)
            {
                // Returning straight after Remove keeps the foreach from advancing over a list it
                // just changed, which would throw; only the first match is removed.
                ItemList.Remove(item);
                return;
            }
        }
    }

    public bool FindPlaceAndAddItemByLevel(int type = 1, int level = 1)
    {
        // Fills the first empty slot in PlaceList order and returns true once the load is
        // requested; false means every slot is occupied. At most one piece is added per call.
        for (int i = 0; i < PlaceList.Count; i++)
        {
            if (!CheckPlaceHasItem(PlaceList[i]))
            {
                // The position goes into the shared tempV3 field, and the callback reads that
                // field when it runs, not a local copy.
                tempV3 = PlaceList[i].position;
                GS2Runner.LoadPrefab("PingpongItem", (obj) =>
                {
                    GameObject temp = GameObject.Instantiate(obj);
                    temp.GetComponent<Item>().SetLevel(level);
                    temp.GetComponent<Item>()._effectType = (PlayerEffectType)type;

                    tempObj = temp;
                    ItemList.Add(temp.transform);
                    temp.transform.SetParent(ItemTrans, false);
                    temp.GetComponent<Item>().SetOriginalPos(tempV3);

                    temp.transform.position = tempV3;
                });
                return true;
            }
        }
        return false;
    }


    void DoAnimation()
    {
        // Starts the piece 800 units above its target and tweens only Y back down in 0.1 seconds;
        // tempObj and tempV3 must already refer to that piece.
        tempObj.transform.position = tempV3 + Vector3.up * 800;
        tempObj.transform.DOMoveY(tempV3.y, 0.1f);
    }

    //获取当前剩余小孔的数量
    public int GetEmptyPlaceNum()
    {
        int num = 0;

        foreach (var item in PlaceList)
        {
            // Same proximity test as FindPlaceAndAddItemByLevel, so this count matches the slots
            // it could fill.
            if (!CheckPlaceHasItem(item))
            {
                num++;
            }
        }
        return num;
    }

    //获取当前空孔的位置
    public List<Vector3> GetEmptyPlacePosList()
    {
        List<Vector3> emptyPlaceList = new List<Vector3>();
        foreach (var item in PlaceList)
        {
            if (!CheckPlaceHasItem(item))
            {
                emptyPlaceList.Add(item.position);
            }
        }
        return emptyPlaceList;
    }
    #endregion

    #region 影子
    public void ShowAllFrame(int level, PlayerEffectType type)
    {
        // Matching pieces are gathered first, then each one's slot plays the outline animation.
        List<Transform> tempList = new List<Transform>();
        foreach (var item in ItemList)
        {
            Item itemScript = item.GetComponent<Item>();
            if (itemScript.level == level && itemScript._effectType == type)
            {
                tempList.Add(item);
            }
        }

        foreach (var item in tempList)
        {
            TempFrameList.Add(ShowFrameByPos(item));
        }
    }

    public void HideAllFrame()
    {
        if (TempFrameList != null)
        {
            foreach (var item in TempFrameList)
            {
                // Unity's boolean test skips null entries from ShowFrameByPos and slots destroyed
                // by a rebuild; hiding stops the outline animation and turns off the slot's first
                // child.
                if (item)
                {
                    item.GetComponent<Animation>().Stop("mergeOutline");
                    item.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
    }

    private Transform ShowFrameByPos(Transform trans)
    {
        foreach (var item in PlaceList)
        {
            // Unity's Vector3 equality allows only a tiny tolerance, so the piece must sit on the
            // slot's exact position, unlike the 1-unit test in CheckPlaceHasItem.
            if (trans.position == item.position)
            {
                item.GetComponent<Animation>().Play("mergeOutline");
                return item;
            }
        }
        return null;
    }
    #endregion

    #region 信仰

    //通过位置添加某个球
    public void AddItemByPosAndLevel(Vector3 v3, int level = 1, int type = 1, bool isNeedAnimation = false)
    {
        // Unlike FindPlaceAndAddItemByLevel, tempV3 is set inside the callback and no emptiness
        // check is made.
        GS2Runner.LoadPrefab("PingpongItem", (obj) =>
        {
            tempV3 = v3;
            GameObject temp = GameObject.Instantiate(obj);
            temp.GetComponent<Item>().SetLevel(level);
            temp.GetComponent<Item>()._effectType = (PlayerEffectType)type;

            tempObj = temp;
            ItemList.Add(temp.transform);
            temp.GetComponent<Item>().SetOriginalPos(tempV3);
            temp.transform.SetParent(ItemTrans, false);
            temp.transform.position = tempV3;
            if (isNeedAnimation)
            {
                // tempObj and tempV3 are set again because another add during the 0.05 second wait
                // may have overwritten those shared fields.
                vp_Timer.In(0.05f, () => { tempObj = temp; tempV3 = v3; DoAnimation(); });
            }
        });
    }
    #endregion
}
