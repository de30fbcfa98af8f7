/*
 * Requests the nearby ranking for a level, fills the fixed set of ListFrameItem rows under "List",
 * and opens the full ranking through RankListMgr when its button is pressed. GetListFarme posts
 * the request and starts a 5-second timer. ListFarmeBack then either shows the timeout text or
 * parses the reply. When it parses, it caches the reply per level in GamePlayerInfo, pads the
 * entries to three with generated rows, and draws them. The button stays disabled until a reply
 * with errCode 0 arrives, and PlayEffect runs from there. UpName later renames the player's row
 * using the item and data remembered from the last draw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂载在游戏对象身上<br/>
/// 管理左侧页面
/// </summary>
public class ListFrame : MonoBehaviour
{
    private Button btn;
    private int level;
    /// <summary>
    /// Entries parsed from the last successful reply; cleared to null at the start of each request.
    /// </summary>
    private List<GameHttps.ListFrameRankData> listFrameRankDatas;
    private ListFrameItem[] listFrames;
    /// <summary>
    /// The row and entry whose rank equals the player's rank in the last draw, used by UpName and
    /// PlayEffect.
    /// </summary>
    private ListFrameItem myListFrameItem;
    private GameHttps.ListFrameRankData myListFrameRankData;
    /// <summary>
    /// Created on the first button click and reused on later clicks.
    /// </summary>
    private RankListMgr rankListMgr;
    /// <summary>
    /// Set to the same id as level in GetListFarme; read only by the session-error fallback in
    /// ListFarmeBack.
    /// </summary>
    private int GetListlevel;
    /// <summary>
    /// Both effect objects are replayed by switching them off and on.
    /// </summary>
    private GameObject paihangbangEffect;
    private GameObject shuxingshuaxinEffect;
    /// <summary>
    /// Text shown in place of the list when a request times out.
    /// </summary>
    private GameObject timeOut;
    private GameObject listGo;

    private void Awake()
    {
        btn = transform.Find("Button").GetComponent<Button>();
        btn.onClick.AddListener(ClickBtn);
        listFrames = transform.Find("List").GetComponentsInChildren<ListFrameItem>();
        listGo = transform.Find("List").gameObject;
        paihangbangEffect = transform.Find("paihangbang").gameObject;
        shuxingshuaxinEffect = transform.Find("shuxingshuaxin").gameObject;
        timeOut = transform.Find("Text (1)").gameObject;
        // Stays disabled until a reply with errCode 0 has been drawn, so the full ranking cannot
        // be opened before there is data.
        btn.interactable = false;
    }

    private void ClickBtn()
    {
        // Created lazily so the panel lookup happens only when the player first asks for it.
        if (rankListMgr == null)
        {
            rankListMgr = new RankListMgr();
        }
        rankListMgr.ShowUI();
    }

    public void GetListFarme(int levelID)
    {
        GetListlevel = levelID;
        listFrameRankDatas = null;
        level = levelID;
        var listFrameData = new GameHttps.ListFrameData();
        listFrameData.token = GameGlobal.token;
        // Only levelId and near are sent; the full ranking request in RankList omits near.
        listFrameData.message.Add("levelId", levelID);
        listFrameData.message.Add("near", 1);
        GameHttps.Https.Instance.HttpsPost(listFrameData, ListFarmeBack);
        // NoMessageTimeout fires after 5 seconds unless the timer is cancelled; only a reply with
        // errCode 0 cancels it, so a reply with another code leaves it pending.
        vp_Timer.In(5, NoMessageTimeout);
    }

    private void NoMessageTimeout()
    {
        // Unity's bool check on a GameObject also skips objects that were already destroyed.
        if (listGo)
        {
            listGo.SetActive(false);
        }

        if (timeOut)
        {
            timeOut.SetActive(true);
        }
    }


    private void OnDestroy()
    {
        // Asks vp_Timer to cancel pending NoMessageTimeout calls so none run after this object is
        // gone.
        vp_Timer.CancelAll("NoMessageTimeout");
    }

    private void ListFarmeBack(string obj)
    {
        // A reply equal to this literal is treated as a timeout and is never parsed. The list is
        // hidden and the timeout text shown, as NoMessageTimeout does.
        if (obj.Equals("Request timeout"))
        {
            if (listGo)
            {
                listGo.SetActive(false);
            }
            if (timeOut)
            {
                timeOut.SetActive(true);
            }
            return;
        }
        // Any other reply restores the list view before parsing, which undoes an earlier timeout
        // display.
        if (listGo)
        {
            listGo.SetActive(true);
        }
        if (timeOut)
        {
            timeOut.SetActive(false);
        }
        var listFrameData = JsonConvert.DeserializeObject<GameHttps.ListFrameData>(obj);

        if (listFrameData.errCode < 0)
        {
            // On this session error, the reply cached for this level by SetHomeLevelRank on an
            // earlier reply is passed back through this method and drawn instead.
            if (listFrameData.err == "userSession 空")
            {
                ListFarmeBack(GamePlayerInfo.Instance.GetHomeLevelRank(GetListlevel));
            }
            else
            {
                Debug.LogError( listFrameData.err);
            }
        }
        else
        {
            // Each reply with errCode 0 or above is cached per level before its code is checked
            // further, which is what the fallback above reads.
            GamePlayerInfo.Instance.SetHomeLevelRank(level, obj);
            if (listFrameData.errCode == 0)
            {
                vp_Timer.CancelAll("NoMessageTimeout");
                btn.interactable = true;
                Debug.Log("获取排行榜成功");

                // -1 means unranked; ListFrameItem shows that rank as "100+".
                var myRank = Convert.ToInt32(listFrameData.message["myRank"]);
                var rankConfig = Convert.ToString(listFrameData.message["ranks"]);

                // The ranks value is turned back into text and deserialized a second time into
                // rank entries.
                listFrameRankDatas = JsonConvert.DeserializeObject<List<GameHttps.ListFrameRankData>>(rankConfig);
                // The branches below pad short lists to exactly three entries. A filler row gets a
                // random nickname from player_1000 to player_9998 and the level's RankedTime from
                // the level table, with level 0 reading row 1. The player's own row gets their
                // nickname, myRank and 99.99 seconds. An empty list becomes fillers at ranks 1 and
                // 2 followed by the player's row.
                if (listFrameRankDatas == null || listFrameRankDatas.Count == 0)
                {
                    listFrameRankDatas = new List<GameHttps.ListFrameRankData>();

                    var t = new GameHttps.ListFrameRankData();
                    t.rank = 1;
                    if (GameGlobal.CurrentLevelID == 0)
                    {
                        t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                    }
                    t.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                    listFrameRankDatas.Add(t);

                    var t2 = new GameHttps.ListFrameRankData();
                    t2.rank = 2;
                    if (GameGlobal.CurrentLevelID == 0)
                    {
                        t2.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        t2.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                    }
                    t2.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                    listFrameRankDatas.Add(t2);

                    var t3 = new GameHttps.ListFrameRankData();
                    t3.rank = myRank;
                    t3.time = 99.99;
                    t3.nickName = GameGlobal.nickName;
                    listFrameRankDatas.Add(t3);
                }
                else if (listFrameRankDatas.Count == 1)
                {
                    // A single entry that is the player's gets fillers at ranks 2 and 3. Any other
                    // single entry gets a rank-2 filler and the player's row; for example, entry
                    // rank 1 with myRank 5 gives ranks 1, 2, 5.
                    if (listFrameRankDatas[0].rank == myRank)
                    {
                        var t = new GameHttps.ListFrameRankData();
                        t.rank = 2;

                        if (GameGlobal.CurrentLevelID == 0)
                        {
                            t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                        }
                        t.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                        listFrameRankDatas.Add(t);

                        var t2 = new GameHttps.ListFrameRankData();
                        t2.rank = 3;
                        t2.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                        if (GameGlobal.CurrentLevelID == 0)
                        {
                            t2.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            t2.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                        }
                        listFrameRankDatas.Add(t2);
                    }
                    else
                    {
                        var t = new GameHttps.ListFrameRankData();
                        t.rank = 2;

                        if (GameGlobal.CurrentLevelID == 0)
                        {
                            t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[1].RankedTime, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                        }
                        t.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                        listFrameRankDatas.Add(t);

                        var t2 = new GameHttps.ListFrameRankData();
                        t2.rank = myRank;
                        t2.nickName = GameGlobal.nickName;
                        t2.time = 99.99;
                        listFrameRankDatas.Add(t2);
                    }
                }
                else if (listFrameRankDatas.Count == 2)
                {
                    // Two entries get the player's row only if neither is theirs, otherwise a
                    // rank-3 filler. For example, ranks 1 and 2 with myRank 7 give 1, 2, 7, while
                    // ranks 1 and 2 with myRank 2 give 1, 2, 3. Lists of three or more are drawn
                    // as received.
                    if (listFrameRankDatas[0].rank != myRank && listFrameRankDatas[1].rank != myRank)
                    {
                        var t = new GameHttps.ListFrameRankData();
                        t.rank = myRank;
                        t.nickName = GameGlobal.nickName;
                        t.time = 99.99;
                        listFrameRankDatas.Add(t);
                    }
                    else
                    {
                        var t = new GameHttps.ListFrameRankData();
                        t.rank = 3;
                        t.time = double.Parse(LevelDataManagerCsv.instance.GetLevelDataList()[GameGlobal.CurrentLevelID == 0 ? 1 : GameGlobal.CurrentLevelID].RankedTime, CultureInfo.InvariantCulture);
                        t.nickName = "player_" + UnityEngine.Random.Range(1000, 9999);
                        listFrameRankDatas.Add(t);
                    }
                }

                // Needs at least listFrames.Length entries; extra entries are not shown. The
                // player's item and data are set only when a shown entry's rank equals myRank, and
                // stay null otherwise.
                myListFrameItem = null;
                myListFrameRankData = null;
                for (var i = 0; i < listFrames.Length; i++)
                {
                    // Each item receives myRank so it can highlight the player's own row.
                    listFrames[i].UpItemData(myRank, listFrameRankDatas[i]);
                    if (myRank == listFrameRankDatas[i].rank)
                    {
                        myListFrameItem = listFrames[i];
                        myListFrameRankData = listFrameRankDatas[i];
                    }
                }

                // btn was enabled earlier in this same branch, so this check passes on every reply
                // with errCode 0.
                if (btn.interactable)
                {
                    PlayEffect(level, myRank);
                }
            }
        }
    }

    /// <summary>
    /// Renames the player's shown entry; does nothing while the last successful response showed no
    /// entry with the player's rank.
    /// </summary>
    public void UpName(string name)
    {
        if (myListFrameItem == null)
        {
            return;
        }
        // Edits the remembered entry in place, then redraws the item with the entry's own rank so
        // the row stays highlighted.
        myListFrameRankData.nickName = name;
        myListFrameItem.UpItemData(myListFrameRankData.rank, myListFrameRankData);
    }

    /// <summary>
    /// A lower number than the stored rank counts as an improvement: it is stored and the ranking
    /// effect replays. Otherwise a pending SuccessTimeChange flag is consumed and the other effect
    /// plays, once a response shows the player's entry.
    /// </summary>
    public void PlayEffect(int level, int myRank)
    {
        // -1 is excluded so an unranked player never counts as improving. For example, with a
        // stored last rank of 8, a new rank of 5 is stored and the ranking effect plays; a new
        // rank of 8 or more falls to the other branch.
        if (myRank != -1 && myRank < GamePlayerInfo.Instance.GetLevelLastRank(level))
        {
            GamePlayerInfo.Instance.SetLevelLastRank(level, myRank);
            // Turned off and then on so the object is re-enabled on each play, even when it is
            // already active.
            paihangbangEffect.gameObject.SetActive(false);
            paihangbangEffect.gameObject.SetActive(true);
        }
        else
        {
            if (GamePlayerInfo.Instance.SuccessTimeChange == 1 && myListFrameItem != null)
            {
                GamePlayerInfo.Instance.SuccessTimeChange = 0;
                // Placed 2 units above the player's row before it is replayed.
                shuxingshuaxinEffect.transform.position = myListFrameItem.transform.position + new Vector3(0, 2, 0);
                shuxingshuaxinEffect.gameObject.SetActive(false);
                shuxingshuaxinEffect.gameObject.SetActive(true);
            }
        }
    }
}
