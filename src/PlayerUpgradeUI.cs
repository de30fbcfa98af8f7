/*
 * Runs the upgrade panel for five parts, one toggle each. Start sorts the "Upgrade" table into
 * five lists by type 1–5. Each part's 1-based level in GamePlayerInfo indexes its list: level - 1
 * gives the current stats and level gives the next. Selecting a toggle sets currentSelectID, and
 * RefreshInfoPanel fills the detail panel and stores the next level's cost in price. OnUpgrade
 * compares that price with the player's gold as big integers, raises the level, deducts gold,
 * refreshes every view, logs an analytics event and reapplies the player buff.
 */
using System.Collections.Generic;
using Tables;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUpgradeUI : MonoBehaviour {

    /// <summary>
    /// Toggles 1 to 5 select parts 1 to 5: HP, recovery, width, speed and length.
    /// </summary>
    public Toggle Tog1;
    public Toggle Tog2;
    public Toggle Tog3;
    public Toggle Tog4;
    public Toggle Tog5;

    /// <summary>
    /// Show the current levels of HP, recovery, width, speed and length, in that order.
    /// </summary>
    public Text Level1;
    public Text Level2;
    public Text Level3;
    public Text Level4;
    public Text Level5;

    /// <summary>
    /// Attr1–Attr5 and the five named texts below receive identical strings from RefreshAttr.
    /// </summary>
    public Text Attr1;
    public Text Attr2;
    public Text Attr3;
    public Text Attr4;
    public Text Attr5;

    public Text RecoverText;
    public Text WidthText;
    public Text HpText;
    public Text LengthText;
    public Text SpeedText;


    public Text InfoName;
    public Text InfoAttribute;
    public Text PriceText;
    public Image InfoIcon;
    public Image SignImg;


    /// <summary>
    /// The detail panel (SelectInfoTrans) and the default panel (InfoTrans); RefreshInfoPanel shows
    /// the first and hides the second, and OnDisable switches them back.
    /// </summary>
    public Transform SelectInfoTrans;
    public Transform InfoTrans;

    public Button UpgradeBtn;
    public Button CloseBtn;

    public Transform PriceTrans;

    /// <summary>
    /// One list per part type, in the order the "Upgrade" models enumerate. Index level - 1 holds
    /// that level's stats, and Count is the maximum level.
    /// </summary>
    List<UpgradeModel> list1 = new List<UpgradeModel>();
    List<UpgradeModel> list2 = new List<UpgradeModel>();
    List<UpgradeModel> list3 = new List<UpgradeModel>();
    List<UpgradeModel> list4 = new List<UpgradeModel>();
    List<UpgradeModel> list5 = new List<UpgradeModel>();

    private int currentSelectID = 1;

    /// <summary>
    /// Filled only by RefreshInfoPanel: the next level's upgradeCost string, or empty at the
    /// maximum level.
    /// </summary>
    private string price;
    void Start () {
        Tog1.onValueChanged.AddListener(OnTog1);
        Tog2.onValueChanged.AddListener(OnTog2);
        Tog3.onValueChanged.AddListener(OnTog3);
        Tog4.onValueChanged.AddListener(OnTog4);
        Tog5.onValueChanged.AddListener(OnTog5);

        UpgradeBtn.onClick.AddListener(OnUpgrade);
        CloseBtn.onClick.AddListener(OnClose);

        // Rows with a type outside 1–5 are left out of every list.
        foreach (var k in ModelManager.Instance.getModels<UpgradeModel>("Upgrade"))
        {
            UpgradeModel model = k.Value;
            if (model.type == 1)
                list1.Add(model);
            if (model.type == 2)
                list2.Add(model);
            if (model.type == 3)
                list3.Add(model);
            if (model.type == 4)
                list4.Add(model);
            if (model.type == 5)
                list5.Add(model);
        }
        // Runs after the lists are filled; RefreshAttr returns early while list1 is still empty.
        RefreshLevel();
        RefreshAttr();
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so here RefreshAttr returns early
    /// until Start has filled the lists.
    /// </summary>
    private void OnEnable()
    {
        RefreshLevel();
        RefreshAttr();
        // The loop clip is started and rewound, then upgradeOpen is played. Animation.Play's
        // default mode stops other clips on the same layer, and the timer restarts the loop 2.5 s
        // later.
        GetComponent<Animation>().Play("upgradeLoop");
        GetComponent<Animation>()["upgradeLoop"].time = 0;
        GetComponent<Animation>().Play("upgradeOpen");
        vp_Timer.In(2.5f, PlayAni);
    }

    private void OnDisable()
    {
        // Returns to the default panel, so the next opening shows no part selected.
        SelectInfoTrans.gameObject.SetActive(false);
        InfoTrans.gameObject.SetActive(true);
        vp_Timer.CancelAll("PlayAni");

    }

    private void PlayAni()
    {
        GetComponent<Animation>().Play("upgradeLoop");
    }

    private void RefreshLevel()
    {
        Level1.text = GamePlayerInfo.Instance.EffectHpLevel.ToString();
        Level2.text = GamePlayerInfo.Instance.EffectRecover.ToString();
        Level3.text = GamePlayerInfo.Instance.EffectWidth.ToString();
        Level4.text = GamePlayerInfo.Instance.EffectSpeed.ToString();
        Level5.text = GamePlayerInfo.Instance.EffectLength.ToString();
    }
    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Gold and price strings are parsed by BigIntegerUnitCsv. If gold is at least the price, the
    /// selected part's level goes up by one and the price is deducted; for example, gold 500 and
    /// price 120 leave 380. A part already at its list Count returns before any gold is spent.
    /// </summary>
    private void OnUpgrade()
    {
        System.Numerics.BigInteger p = BigIntegerUnitCsv.instance.Str2Big(price);
        System.Numerics.BigInteger b = BigIntegerUnitCsv.instance.Str2Big(GamePlayerInfo.Instance.Gold);

        int level = 0;
        if (b >= p)
        {
            switch (currentSelectID)
            {
                case 1:
                    // At the maximum level, returns without refreshing or deducting.
                    if (GamePlayerInfo.Instance.EffectHpLevel >= list1.Count)
                    {
                        return;
                    }
                    else
                    {
                        GamePlayerInfo.Instance.EffectHpLevel++;
                        level = GamePlayerInfo.Instance.EffectHpLevel;
                    }

                    break;
                case 2:
                    if (GamePlayerInfo.Instance.EffectRecover >= list2.Count)
                    {
                        return ;
                    }
                    else
                    {
                        GamePlayerInfo.Instance.EffectRecover++;
                        level = GamePlayerInfo.Instance.EffectRecover;
                    }

                    break;
                case 3:
                    if (GamePlayerInfo.Instance.EffectWidth >= list3.Count)
                    {
                        return ;
                    }
                    else
                    {
                        GamePlayerInfo.Instance.EffectWidth++;
                        level = GamePlayerInfo.Instance.EffectWidth;
                    }

                    break;
                case 4:
                    if (GamePlayerInfo.Instance.EffectSpeed >= list4.Count)
                    {
                        return ;
                    }
                    else
                    {
                        GamePlayerInfo.Instance.EffectSpeed++;
                        level = GamePlayerInfo.Instance.EffectSpeed;
                    }

                    break;
                case 5:
                    if (GamePlayerInfo.Instance.EffectLength >= list5.Count)
                    {
                        return ;
                    }
                    else
                    {
                        GamePlayerInfo.Instance.EffectLength++;
                        level = GamePlayerInfo.Instance.EffectLength;
                    }

                    break;
            }
            // RefreshInfoPanel recomputes price for the new level, but the deduction below uses p,
            // which was read before the click.
            RefreshLevel();
            RefreshAttr();
            RefreshInfoPanel();
            // The difference is never negative here, because this branch requires b >= p.
            System.Numerics.BigInteger z = b - p;
            GamePlayerInfo.Instance.Gold = BigIntegerUnitCsv.instance.Big2Str(z);
            MainFrameUI.Instance.ShowHind("升级成功","#FFFFFF");
            transform.GetComponent<SoundHelp>().PlaySound();

            // Records the device identifier, the part type and the level reached.
            Dictionary<string, string> eventData = new Dictionary<string, string>();
            eventData.Add("DevID", SystemInfo.deviceUniqueIdentifier);
            eventData.Add("PartType", currentSelectID.ToString());
            eventData.Add("LevelAfter", level.ToString());
            FlurrySDK.Flurry.LogEvent("PartUpgrade", eventData, true);

            LevelResManager.instance.AddPlayerBuff();//更新机体属性
        }
        else
        {
            MainFrameUI.Instance.ShowHind("金币不足，升级失败","#FF0000");
        }
    }

    /// <summary>
    /// Indexes each list at level - 1, so every stored level must be at least 1 and at most its
    /// list's Count. Recovery is rounded to 2 decimals. Width, speed and length are shown as
    /// percentages rounded to 3 decimals; for example, width 0.1234 displays as 12.34%.
    /// </summary>
    private void RefreshAttr()
    {
        if (list1.Count == 0)
        {
            return;
        }
        // PartDetail rows 1–5 supply the label for each part; a space separates label and value.
        string Condition1 = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", 1).describe + " ";
        string Condition2 = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", 2).describe + " ";
        string Condition3 = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", 3).describe + " ";
        string Condition4 = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", 4).describe + " ";
        string Condition5 = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", 5).describe + " ";


        Attr1.text = Condition1 + list1[GamePlayerInfo.Instance.EffectHpLevel - 1].maxHp;
        Attr2.text = Condition2 + System.Math.Round(list2[GamePlayerInfo.Instance.EffectRecover - 1].recoveryInterval, 2);
        Attr3.text = Condition3 + System.Math.Round(list3[GamePlayerInfo.Instance.EffectWidth - 1].width * 100, 3) + "%";
        Attr4.text = Condition4 + System.Math.Round(list4[GamePlayerInfo.Instance.EffectSpeed - 1].speed * 100, 3) + "%";
        Attr5.text = Condition5 + System.Math.Round(list5[GamePlayerInfo.Instance.EffectLength - 1].length * 100, 3) + "%";

        HpText.text = Condition1 + list1[GamePlayerInfo.Instance.EffectHpLevel - 1].maxHp;
        RecoverText.text = Condition2 + System.Math.Round(list2[GamePlayerInfo.Instance.EffectRecover - 1].recoveryInterval, 2);
        WidthText.text = Condition3 + System.Math.Round( list3[GamePlayerInfo.Instance.EffectWidth - 1].width * 100, 3) + "%";
        SpeedText.text = Condition4 + System.Math.Round( list4[GamePlayerInfo.Instance.EffectSpeed - 1].speed * 100, 3) + "%";
        LengthText.text = Condition5 + System.Math.Round(list5[GamePlayerInfo.Instance.EffectLength - 1].length * 100, 3) + "%";
    }


    private void OnTog1(bool arg0)
    {
        if (arg0)
        {
            currentSelectID = 1;
            RefreshInfoPanel();
        }
    }
    private void OnTog2(bool arg0)
    {
        if (arg0)
        {
            currentSelectID = 2;
            RefreshInfoPanel();
        }
    }
    private void OnTog3(bool arg0)
    {
        if (arg0)
        {
            currentSelectID = 3;
            RefreshInfoPanel();
        }
    }
    private void OnTog4(bool arg0)
    {
        if (arg0)
        {
            currentSelectID = 4;
            RefreshInfoPanel();
        }
    }
    private void OnTog5(bool arg0)
    {
        if (arg0)
        {
            currentSelectID = 5;
            RefreshInfoPanel();
        }
    }

    /// <summary>
    /// At the maximum level, the price is hidden and the button is relabelled and disabled;
    /// NormalLevel reverses all three.
    /// </summary>
    private void MaxLevel()
    {
        PriceTrans.gameObject.SetActive(false);
        UpgradeBtn.transform.GetChild(0).GetComponent<Text>().text = "等级已满";
        UpgradeBtn.interactable = false;
    }
    private void NormalLevel()
    {
        PriceTrans.gameObject.SetActive(true);
        UpgradeBtn.transform.GetChild(0).GetComponent<Text>().text = "升 级";
        UpgradeBtn.interactable = true;
    }
    /// <summary>
    /// 刷新详情面板
    /// </summary>
    private void RefreshInfoPanel()
    {
        SelectInfoTrans.gameObject.SetActive(true);
        InfoTrans.gameObject.SetActive(false);

        int level = 0;
        float oldAttr = 0;
        price = "";
        float newAttr = 0;
        switch (currentSelectID)
        {
            case 1:
                
                level = GamePlayerInfo.Instance.EffectHpLevel;
                
                if (level == list1.Count)
                {
                    MaxLevel();
                    oldAttr = list1[level - 1].maxHp;
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail",
                                             currentSelectID).describe + "   " + oldAttr;
                }
                else
                {
                    NormalLevel();
                    oldAttr = list1[level - 1].maxHp;
                    float newAttr1 = list1[level].maxHp;
                    price = list1[level].upgradeCost;
                    // Mathf.Abs drops the computed sign, so the displayed sign is fixed by the
                    // text: + for HP and speed, - for recovery, width and length.
                    newAttr = newAttr1 - oldAttr;
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr + "   +" + Mathf.Abs(newAttr);
                }
                break;
            case 2:
                level = GamePlayerInfo.Instance.EffectRecover;
                if (level == list2.Count)
                {
                    MaxLevel();
                    oldAttr = list2[level - 1].recoveryInterval;
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr;
                }
                else
                {
                    NormalLevel();
                    oldAttr = list2[level - 1].recoveryInterval;
                    float newAttr2 = list2[level].recoveryInterval;
                    price = list2[level].upgradeCost;
                    newAttr = newAttr2 - oldAttr;
                    // The recovery step is rounded to 2 decimals. The ratio steps below are
                    // rounded to 3 decimals before being multiplied by 100; for example, width
                    // 0.15 to 0.12 displays as -3%.
                    newAttr = (float)System.Math.Round(newAttr, 2);
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr + "   -" + Mathf.Abs(newAttr);
                }
                break;
            case 3:
                level = GamePlayerInfo.Instance.EffectWidth;
                if (level == list3.Count)
                {
                    MaxLevel();
                    oldAttr = list3[level - 1].width;
                    // At the maximum level, the percentage is oldAttr * 100 without the rounding
                    // used in RefreshAttr.
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%";
                }
                else
                {
                    NormalLevel();
                    oldAttr = list3[level - 1].width;
                    float newAttr3 = list3[level].width;
                    price = list3[level].upgradeCost;
                    newAttr = (newAttr3 - oldAttr);
                    newAttr = (float)System.Math.Round(newAttr, 3);
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%" + "   -" + Mathf.Abs(newAttr*100) + "%";
                }
                break;
            case 4:
                level = GamePlayerInfo.Instance.EffectSpeed;
                if (level == list4.Count)
                {
                    MaxLevel();
                    oldAttr = list4[level - 1].speed;
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%";
                }
                else
                {
                    NormalLevel();
                    oldAttr = list4[level - 1].speed;
                    float newAttr4 = list4[level].speed;
                    price = list4[level].upgradeCost;
                    newAttr = (newAttr4 - oldAttr);
                    newAttr = (float)System.Math.Round(newAttr, 3);
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%" + "   +" + Mathf.Abs(newAttr*100) + "%";
                }
                break;
            case 5:
                level = GamePlayerInfo.Instance.EffectLength;
                if (level == list5.Count)
                {
                    MaxLevel();
                    oldAttr = list5[level - 1].length;
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%";
                }
                else
                {
                    NormalLevel();
                    oldAttr = list5[level - 1].length;
                    float newAttr5 = list5[level].length;
                    price = list5[level].upgradeCost;
                    newAttr = (newAttr5 - oldAttr);
                    newAttr = (float)System.Math.Round(newAttr, 3);
                    InfoAttribute.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).describe + "   " + oldAttr*100 + "%" + "   -" + Mathf.Abs(newAttr*100) + "%";
                }
                break;
        }
        // Shows the part name with its current level, for example "Lv3".
        InfoName.text = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).itemName
        + "   " + "Lv" + level;

        string signpath = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).signPath;
        // Textures load from "AssetLib/Art/Texture/<path>.png" and are wrapped in a new sprite
        // covering the full texture, pivot centred, 100 pixels per unit; icon and sign are rebuilt
        // on every refresh.
        Texture2D signtex = GS2Runner.LoadRes<Texture2D>("AssetLib/Art/Texture/" + signpath + ".png");
        Sprite signSprite = Sprite.Create(signtex, new Rect(0, 0, signtex.width, signtex.height), new Vector2(0.5f, 0.5f),100);
        SignImg.sprite = signSprite;

        string iconpath = ModelManager.Instance.getModel<PartDetailModel>("PartDetail", currentSelectID).iconPath;
        Texture2D icontex = GS2Runner.LoadRes<Texture2D>("AssetLib/Art/Texture/" + iconpath + ".png");
        Sprite iconSprite = Sprite.Create(icontex, new Rect(0, 0, icontex.width, icontex.height), new Vector2(0.5f, 0.5f), 100);
        InfoIcon.sprite = iconSprite;


        // Empty at the maximum level, because only the non-max branches set price.
        PriceText.text = price;
    }

}
