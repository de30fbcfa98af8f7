/*
 * Renders one row of the full ranking from the VerticalLoopListItem's data, which must be a
 * ListFrameRankData.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankListItem : VerticalLoopListItem
{
    [SerializeField] private GameObject[] gos;
    private Text nameText;
    private Text rankText;
    private Text timeText;

    private void Awake()
    {
        rankText = transform.Find("Rank/Text").GetComponent<Text>();
        nameText = transform.Find("Name").GetComponent<Text>();
        timeText = transform.Find("Time").GetComponent<Text>();
    }

    protected override void OnRenderer()
    {
        // The direct cast throws InvalidCastException for any other data type.
        var data = (GameHttps.ListFrameRankData)mData;
        base.OnRenderer();

        int badgeIndex;
        // Ranks 1 to 3 pick badges 0 to 2; 0, negative ranks and ranks above 3 pick badge 3.
        if (data.rank <= 3 && data.rank > 0)
        {
            badgeIndex = data.rank - 1;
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

        // Same time format as the side list: minutes, seconds and hundredths, without hours.
        double allSeconds = data.time;

        //获取小时数
        int hour = (int)allSeconds / 3600;
        //获取分钟数
        int minute = ((int)allSeconds - hour * 3600) / 60;
        //获取秒数
        int second = (int)allSeconds - hour * 3600 - minute * 60;
        //获取毫秒数
        int millisecond = (int)((allSeconds - (int)allSeconds) * 1000);

        rankText.text = data.rank.ToString();
        nameText.text = data.nickName;
        timeText.text = string.Format("{0:D2}'{1:D2}'{2:D2}", minute, second, millisecond / 10);
    }
}
