/*
 * Plain data holders with no behaviour: a cache entry that pairs a key and count with a GameObject
 * and a tick value, an asset and bundle name pair, price and reward settings, bonus words
 * collected per level, a start/end selection range, a letter-to-item mapping and a mail item
 * record.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.UI;
using DG.Tweening;

public class CacheObj
{
    public string key;
    public int count;
    public GameObject obj;
    public long tick; 
}

public class ABResource
{
    public string name;
    public string abName;
}

/// <summary>
/// The field initializers are the values an instance has until serialized data overwrites them.
/// </summary>
[Serializable]
public class SystemConfig
{
    //道具提示价格
    public long TipsPrice = 100;
    //关卡提示道具价格
    public long ClickTipsPrice = 200;
    //HardLevel字母提示价格
    public long FirstLetterTipsPrice = 300;
    //观看广告加钱金额
    public long WatchAdGold = 25;
    //界面签到广告奖励
    public long DailyRewardWatchAdGlod = 50;
    //字符提示数量
    public int FirstLetterTipsCount = 5;
}

[Serializable]
public class CollectedBonus
{
    //已经收集的奖励
    public List<BonusWord> BonusList;
}
[Serializable]
public class BonusWord
{
    //已经完成关卡
    public int Level;
    public string Word;
}

/// <summary>
/// StartPos and EndPos are UnityEngine.Vector2 through the alias at the top of the file. The alias
/// resolves the clash with System.Numerics.Vector2, which the same file also imports.
/// </summary>
public class FitMoneyWord
{
    //选中区域起始坐标
    public Vector2 StartPos;
    //截至坐标
    public Vector2 EndPos;
}

public class LetterItem
{
    //对应动物道具ID
    public int ID;
    //字母名称
    public string Letter;
}

public class MailItemInfo
{
    //动物道具或字母 0 动物道具 1 字母
    public int MailType;
    //对应动物道具 或 lettleID
    public int ItemID;
    //道具数量
    public int ItemNum;
    //邮件发送者facebookid
    public string FaceBookID;
    //邮件id
    public string MailID;
}
