using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 财富栏<br/>
/// Shows the player's gold and diamonds.
/// </summary>
public class WealthBar : MonoBehaviour
{
    public Text goldText;
    public Text diamondText;

    private void OnEnable()
    {
        UpWealthBarData();
    }

    public void UpWealthBarData()
    {
        goldText.text = BigIntegerUnitCsv.instance.Big2Str(BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Gold));
        diamondText.text = BigIntegerUnitCsv.instance.Big2Str(BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Diamond));
    }
}
