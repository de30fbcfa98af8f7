/*
 * Full ranking panel. GetRankList posts a request for a level, and GetRankListBack parses the
 * reply, hands the entries to the looping list renderer and fills the MyRank row. Clicking that
 * row calls SelectMyRank, which scrolls the list to the player's entry or shows a hint when the
 * player is unranked. Replies with errCode 0 or above are cached per level in GamePlayerInfo.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 榜单页面
/// </summary>
public class RankList : MonoBehaviour
{
    private GameObject upNameDataGo;
    private List<GameHttps.ListFrameRankData> listFrameRankDatas;
    private VerticalLoopListRenderer verticalLoopListRenderer;
    private GameObject renderGo;
    private int level;
    private MyRank myRankUI;
    private UIShopMsgHint uiShopBuyHint;
    private Button closeBtn;

    private void Awake()
    {
        closeBtn = transform.Find("RankBg/Button").GetComponent<Button>();
        closeBtn.onClick.AddListener(ClickClose);
        uiShopBuyHint = transform.Find("UIShopMsgHint").GetComponent<UIShopMsgHint>();

        myRankUI = transform.Find("MyRank").GetComponent<MyRank>();


        verticalLoopListRenderer = transform.Find("Scroll View/Content").GetComponent<VerticalLoopListRenderer>();
        // The item prefab is loaded once per instance, then given to the renderer as its row
        // template.
        if (!renderGo)
        {
            renderGo = GS2Runner.LoadRes<GameObject>("AssetLib/RankList/RankItem.prefab");
        }

        verticalLoopListRenderer.InitRendererList(null, null, renderGo);
    }

    private void ClickClose()
    {
        HideUI();
    }

    public void GetRankList(int levelID)
    {
        level = levelID;
        listFrameRankDatas = null;
        var listFrameData = new GameHttps.ListFrameData();
        listFrameData.token = GameGlobal.token;
        // Only levelId is sent here, so the reply is the full list rather than the nearby entries
        // that ListFrame requests with near.
        listFrameData.message.Add("levelId", levelID);
        GameHttps.Https.Instance.HttpsPost(listFrameData, GetRankListBack);
    }

    private void GetRankListBack(string obj)
    {
        var listFrameData = JsonConvert.DeserializeObject<GameHttps.ListFrameData>(obj);

        if (listFrameData.errCode < 0)
        {
            Debug.LogError(listFrameData.err);
        }
        else
        {
            // Cached before errCode is checked further, so any non-negative reply is stored.
            GamePlayerInfo.Instance.SetAllLevelRank(level, obj);
            if (listFrameData.errCode == 0)
            {
                Debug.Log("获取排行榜成功");

                var myRank = Convert.ToInt32(listFrameData.message["myRank"]);
                var rankConfig = Convert.ToString(listFrameData.message["ranks"]);

                listFrameRankDatas = JsonConvert.DeserializeObject<List<GameHttps.ListFrameRankData>>(rankConfig);
                // A null list leaves the renderer showing whatever data it had before.
                if (listFrameRankDatas != null)
                {
                    verticalLoopListRenderer.SetDataProvider(listFrameRankDatas);
                }

                // Assumes rank r sits at index r - 1.
                if (myRank != -1 && listFrameRankDatas != null && myRank <= listFrameRankDatas.Count)
                {
                    myRankUI.Show(myRank, listFrameRankDatas[myRank - 1], SelectMyRank);
                }
                else
                {
                    // An unranked player, or one whose rank the list does not reach, still gets a
                    // row with their own nickname, their rank (-1 if unranked) and 99.99 seconds.
                    var t3 = new GameHttps.ListFrameRankData();
                    t3.rank = myRank;
                    t3.nickName = GameGlobal.nickName;
                    t3.time = 99.99;
                    myRankUI.Show(myRank, t3, SelectMyRank);
                }
            }
        }
    }

    private void SelectMyRank(int myRank)
    {
        if (myRank==-1)
        {
            // Unranked players get a hint instead of a scroll, since there is no row to locate.
            uiShopBuyHint.ShowHind("未上榜","#FFFFFF");
        }
        else
        {
            // Rank r is located at index r - 1, the same layout GetRankListBack relies on.
            verticalLoopListRenderer.LocateRenderItemAtIndex(myRank - 1, 0.2f);
        }
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        // Only deactivates the panel; the last data stays in place until the next GetRankList
        // reply.
        gameObject.SetActive(false);
    }
}
