/*
 * Draws one row of the side ranking: rank, nickname and time, colored by whether the row's rank
 * equals the player's rank.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 左侧按钮上的6个关卡排行榜的UI
/// </summary>
public class ListFrameItem : MonoBehaviour
{
    private Text rank;
    private Text nameText;
    private Text time;

    private void Awake()
    {
        rank = transform.Find("Rank").GetComponent<Text>();
        nameText = transform.Find("Name").GetComponent<Text>();
        time = transform.Find("Time").GetComponent<Text>();
    }

    public void UpItemData(int myrank, GameHttps.ListFrameRankData rankData)
    {
        Color col = new Color(1f, 0.83137255f, 0.20392157f);
        Color col2 = new Color(0.7372549f, 1f, 0.9372549f);

        // A row matching myrank uses the highlight color, and a matching -1 is shown as "100+"
        // instead of a number.
        if (myrank == rankData.rank)
        {
            rank.color = col;
            nameText.color = col;
            time.color = col;

            if (myrank == -1)
            {
                rank.text = "100+";
            }
            else
            {
                rank.text = myrank.ToString();
            }
        }
        else
        {
            rank.color = col2;
            nameText.color = col2;
            time.color = col2;
            rank.text = rankData.rank.ToString();
        }

        // Example: 83.25 seconds gives minute 1, second 23 and millisecond 250, shown as 01'23'25.
        // Hours are subtracted before the minutes but are not displayed.
        double allSeconds = rankData.time;

        //获取小时数
        int hour = (int)allSeconds / 3600;
        //获取分钟数
        int minute = ((int)allSeconds - hour * 3600) / 60;
        //获取秒数
        int second = (int)allSeconds - hour * 3600 - minute * 60;
        //获取毫秒数
        int millisecond = (int)((allSeconds - (int)allSeconds) * 1000);

        nameText.text = rankData.nickName;
        time.text = string.Format("{0:D2}'{1:D2}'{2:D2}", minute, second, millisecond / 10);
    }
}
