/*
 * Shows the player's own ranking row with a badge, rank text, nickname and time, and reports the
 * rank back to the caller when the row is clicked. Show must run before any click, because it
 * stores the rank and the callback that ClickBtn invokes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyRank : MonoBehaviour
{
    /// <summary>
    /// Badge objects: indices 0 to 2 are for ranks 1 to 3, and index 3 is for -1 and for ranks
    /// above 3.
    /// </summary>
    [SerializeField] private GameObject[] gos;
    private Text nameText;
    private Text rankText;
    private Text timeText;
    private Button btn;
    private Action<int> onAction;
    private int myranktmp;

    private void Awake()
    {
        rankText = transform.Find("Rank/Text").GetComponent<Text>();
        nameText = transform.Find("Name").GetComponent<Text>();
        timeText = transform.Find("Time").GetComponent<Text>();
        btn = GetComponent<Button>();
        btn.onClick.AddListener(ClickBtn);
    }

    private void ClickBtn()
    {
        onAction(myranktmp);
    }

    public void Show(int myRank, GameHttps.ListFrameRankData listFrameRankData,Action<int> OnBack)
    {
        myranktmp = myRank;
        // Replaced on every Show call, so a click reports to the most recent caller.
        onAction = OnBack;

        int badgeIndex;
        if (myRank <= 3 && myRank != -1)
        {
            badgeIndex = myRank - 1;
        }
        else
        {
            badgeIndex = 3;
        }

        for (var i = 0; i < gos.Length; i++)
        {
            if (i == badgeIndex)
            {
                gos[i].SetActive(true);
            }
            else
            {
                gos[i].SetActive(false);
            }
        }

        // Same split as the side list: minutes, seconds and hundredths, with hours left out of the
        // text.
        double allSeconds = listFrameRankData.time;

        //获取小时数
        int hour = (int)allSeconds / 3600;
        //获取分钟数
        int minute = ((int)allSeconds - hour * 3600) / 60;
        //获取秒数
        int second = (int)allSeconds - hour * 3600 - minute * 60;
        //获取毫秒数
        int millisecond = (int)((allSeconds - (int)allSeconds) * 1000);

        if (myRank == -1)
        {
            // -1 shows the unranked label instead of a number.
            rankText.text = "未上榜";
        }
        else
        {
            rankText.text = myRank.ToString();
        }

        nameText.text = listFrameRankData.nickName;
        timeText.text = string.Format("{0:D2}'{1:D2}'{2:D2}", minute, second, millisecond / 10);
    }
}
