/*
 * Plain class that finds or loads the RankList panel and the nickname dialog, then drives them.
 * ShowUI shows the panel. If no nickname is set yet (GameGlobal.isUpName false), it opens
 * UpNameData with RankListUpdata as the callback; otherwise it requests the ranking for the
 * current level at once.
 */
using UnityEngine;

public class RankListMgr
{
    private RankList rankList;
    private GameObject rankListGo;
    private UpNameData upNameData;
    private GameObject upNameGo;

    public RankListMgr()
    {
        Initial();
    }

    public void Initial()
    {
        if (rankListGo == null)
        {
            // An instance already in the scene is found by its clone name and reused instead of
            // being loaded again.
            rankListGo = GameObject.Find("RankList(Clone)");
        }

        if (rankListGo == null)
        {
            GS2Runner.LoadPrefab("RankList", (GameObject obj) =>
            {
                rankListGo = GameObject.Instantiate(obj);
            });
        }

        if (rankList == null)
        {
            rankList = rankListGo.GetComponent<RankList>();
        }
    }

    public void ShowUI()
    {
        rankList.ShowUI();
        NameSelect();
    }

    void RankListUpdata()
    {
        // Always requests GameGlobal.CurrentLevelID, not a level passed in.
        rankList.GetRankList(GameGlobal.CurrentLevelID);
    }

    public void HideUI()
    {
        rankListGo.SetActive(false);
        if (upNameGo)
        {
            upNameGo.SetActive(false);
        }
    }

    public void Release()
    {
        GameObject.Destroy(rankListGo);
        if (upNameGo)
        {
            GameObject.Destroy(upNameGo);
        }
    }


    void NameSelect()
    {
        if (!GameGlobal.isUpName)
        {
            //没有昵称弹出昵称界面
            if (upNameGo == null)
            {
                // The same find-then-load order as Initial, applied to the nickname dialog.
                upNameGo = GameObject.Find("UpNameData(Clone)");
            }

            if (upNameGo == null)
            {
                GS2Runner.LoadPrefab("UpNameData", (GameObject obj) =>
                {
                    upNameGo = GameObject.Instantiate(obj);
                });
            }

            if (upNameData == null)
            {
                upNameData = upNameGo.GetComponent<UpNameData>();
            }

            // The dialog is handed RankListUpdata, so the ranking request is left to it.
            upNameData.Initial(RankListUpdata);


            upNameData.Show();
        }
        else
        {
            RankListUpdata();
        }
    }
}
