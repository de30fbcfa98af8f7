/*
 * Keeps the player's saved progress, currency, shop upgrades, merge-board layout and settings in
 * PlayerPrefs, behind one component that is created on first use and survives scene loads. Most
 * properties read and write a single key with a fixed default, while per-level and per-type values
 * append the number to a shared key prefix. Structured data is stored as strings: the shop
 * purchase counts as a comma-separated list, and item purchase counts and crown levels as JSON.
 * Setting Gold or Diamond also refreshes the wealth displays that are open, and the shop list must
 * be initialized before it is read or modified.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GamePlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake. This makes the first awakened component the one shared for the rest of
    /// the session.
    /// </summary>
    private static GamePlayerInfo instance;
    /// <summary>
    /// Size of each racket type's block of IDs. Type t owns IDs (t-1)*20+1 through t*20.
    /// </summary>
    private int typeNum = 20;
    public static GamePlayerInfo Instance
    {
        get => GetInstance();
    }
    /// <summary>
    /// When no instance exists yet, this creates a GameObject with the component attached. That
    /// runs Awake immediately, so the field is assigned before GetComponent returns the component.
    /// </summary>
    private static GamePlayerInfo GetInstance()
    {
        if (instance)
        {
            return instance;
        }
        var obj = new GameObject("PingpongGamePlayerInfo", typeof(GamePlayerInfo));
        return obj.GetComponent<GamePlayerInfo>();
    }

    private void Awake()
    {
        // A second copy, for example one placed in a newly loaded scene, destroys its own
        // GameObject so that only one instance stays alive.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);
    }

    //金币数量
    public string Gold
    {
        // The amount is stored as a string, and "0" is returned when no value has been saved.
        get => PlayerPrefs.GetString("Player.Gold","0");
        set
        {
            PlayerPrefs.SetString("Player.Gold", value);

            // UI refresh runs only while the main UI exists. SelectLevelUI.Instance is then
            // dereferenced without a check of its own.
            if (MainUI.Instance)
            {
                SelectLevelUI.Instance.UpdateGoldAndDiamond();
                //更新所有财富栏
                var uis = MainUI.Instance.GetComponentsInChildren<WealthBar>();
                foreach (var varUI in uis)
                {
                    varUI.UpWealthBarData();
                }
            }
            // The shop is located by its instantiated object name, so its wealth bar refreshes
            // only while a shop instance with exactly that name is in the scene.
            var ui = GameObject.Find("UIShop(Clone)");
            if (ui)
            {

                var shopMoudle = ui.GetComponentInChildren<WealthBar>();
                shopMoudle.UpWealthBarData();
            }
        }
    }

    //钻石
    public string Diamond
    {
        get => PlayerPrefs.GetString("Player.Diamond", "0");
        set
        {
            PlayerPrefs.SetString("Player.Diamond", value);

            if (MainUI.Instance)
            {
                SelectLevelUI.Instance.UpdateGoldAndDiamond();
                //更新所有财富栏
                var uis = MainUI.Instance.GetComponentsInChildren<WealthBar>();
                foreach (var varUI in uis)
                {
                    varUI.UpWealthBarData();
                }
            }
            // Same shop lookup as in the Gold setter, so diamonds refresh both displays in the
            // same way.
            var ui = GameObject.Find("UIShop(Clone)");
            if (ui)
            {

                var shopMoudle = ui.GetComponentInChildren<WealthBar>();
                shopMoudle.UpWealthBarData();
            }
        }
    }

    //最大的开启案件等级
    public int MaxLevelItemNum
    {
        get => PlayerPrefs.GetInt("Player.MaxLevelItemNum", 1);
        set => PlayerPrefs.SetInt("Player.MaxLevelItemNum", value);
    }
    //商店购买参数存储
    public string ShopBuyNumList
    {
        get => PlayerPrefs.GetString("Player.ShopBuyNumList", "");
        set => PlayerPrefs.SetString("Player.ShopBuyNumList", value);
    }

    //获取商店购买参数
    public int GetShopBuyNumDataById(int id)
    {
        // IDs are 1-based, so id 1 reads element 0. If the list was never initialized, Split
        // returns a single empty string and int.Parse fails on it.
        var arr = Instance.ShopBuyNumList.Split(',');
        return int.Parse(arr[id - 1]);
    }

    //修改来商店购买参数
    public void ModifyShopBuyNumDataById(int id, int num)
    {
        // The list needs at least 30 entries, normally from InitShopBuyNumListData, or the loop
        // below runs past the end of the array.
        var arr = Instance.ShopBuyNumList.Split(',');
        arr[id - 1] = num.ToString();
        string tmp = "";
        // This loop appends a comma after every one of the 30 entries. A later Split therefore
        // gives an extra empty final element, which nothing here reads.
        for (int i = 0; i < 30; i++)
        {
            if (i != 30)
            {
                tmp += arr[i] + ",";
            }
            else
            {
                tmp += arr[i];
            }
        }
        ShopBuyNumList = tmp;

    }

    //离线奖励数值
    public string OfflineRewardPerSecond
    {
        get => PlayerPrefs.GetString("Player.OfflineRewardPerSecond", "");
        set => PlayerPrefs.SetString("Player.OfflineRewardPerSecond", value);
    }
    //获上次得关卡通关时间
    public double GetLastTimeToLevel(int level)
    {
        // Levels with no stored time read as 9999. The value is saved with double.ToString and
        // read back with double.Parse.
        return double.Parse(PlayerPrefs.GetString("Player.LasTime" + level, "9999"));
    }
    public void SetLastTimeToLevel(int level, double time)
    {
        PlayerPrefs.SetString("Player.LasTime" + level, time.ToString());
    }
    public string LastTimeToLevel
    {
        // This uses the bare key with no level suffix, so it is stored separately from the
        // per-level times above.
        get => PlayerPrefs.GetString("Player.LasTime", "");
        set => PlayerPrefs.SetString("Player.LasTime", value);
    }
    //最大关卡
    public int MaxLevel
    {
        get => PlayerPrefs.GetInt("Player.MaxLevel", 1);
        set => PlayerPrefs.SetInt("Player.MaxLevel", value);
    }
    //当前最高等级的球拍数据CSV
    public RacketDataCsv GetCurrentRackDataCsv()
    {
        return RacketItemDataManagerCsv.instance.GetDataById(MaxLevelItemNum);
    }

    //根据球拍类型获取最高的所拥有的球拍
    public RacketDataCsv GetCurrentBirdDataByMaxLevelID(int type)
    {
        int _temp = GetUserItemLevelMax(type);
        // Maps a type and its highest owned level to a global racket ID. For example, type 3 at
        // level 4 gives (3-1)*20+4 = 44.
        _temp = (type - 1) * typeNum + _temp;
        return RacketItemDataManagerCsv.instance.GetDataById(_temp);
    }

    //根据每种类型获取购买的次数

    /// <returns>0代表没有满足条件的类型</returns>
    public int GetLeastBoughtItemID()
    {
        // These are the first IDs of types 1 to 5, following the typeNum spacing of 20.
        List<int> lists = new List<int>();
        lists.Add(1);
        lists.Add(21);
        lists.Add(41);
        lists.Add(61);
        lists.Add(81);
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (var item in lists)
        {
            dic.Add(item, GetUserItemBuyNum(item));
        }
        // The starting minimum of 999999 means 0 is returned only if every count is at least
        // 999999.
        int tmp = 999999;
        foreach (var item in dic)
        {
            if (item.Value < tmp)
            {
                tmp = item.Value;
            }
        }
        int tmp1 = 0;
        // On ties, the last matching key in enumeration order wins. For example, counts {1:2,
        // 21:0, 41:0, 61:5, 81:1} give a minimum of 0, and the result is whichever of 21 and 41 is
        // enumerated later.
        foreach (var item in dic)
        {
            if (item.Value == tmp)
            {
                tmp1 = item.Key;
            }
        }
        return tmp1;
    }
    //初始化商店的购买记录
    public void InitShopBuyNumListData()
    {
        //初始化 30个 shop 
        string str = "";
        // Builds thirty zeros joined by 29 commas with no trailing comma. This is the layout the
        // two methods above index into.
        for (int i = 1; i <= 30; i++)
        {
            if (i != 30)
            {
                str += 0 + ",";
            }
            else
            {
                str = str + 0;
            }
        }
        Instance.ShopBuyNumList = str;
    }
    //合球位置列表
    public string MergeSlotPosList
    {
        get => PlayerPrefs.GetString("Player.MergeSlotPosList", "");
        set => PlayerPrefs.SetString("Player.MergeSlotPosList", value);
    }

    //合球列表
    public string MergeItemPosList
    {
        get => PlayerPrefs.GetString("Player.MergeItemPosList", "");
        set => PlayerPrefs.SetString("Player.MergeItemPosList", value);
    }
    //合球等级列表
    public string MergeItemLevelList
    {
        get => PlayerPrefs.GetString("Player.MergeItemLevelList", "");
        set => PlayerPrefs.SetString("Player.MergeItemLevelList", value);
    }
    //合球类型列表
    public string MergeItemTypeList
    {
        get => PlayerPrefs.GetString("Player.MergeItemTypeList", "");
        set => PlayerPrefs.SetString("Player.MergeItemTypeList", value);
    }
    //是否是第一次登录
    public int IsFirstLogin
    {
        get => PlayerPrefs.GetInt("Player.IsFirstLogin", 1);
        set => PlayerPrefs.SetInt("Player.IsFirstLogin", value);
    }
    //商店强化血量的list
    public int EffectHpLevel
    {
        get => PlayerPrefs.GetInt("Player.EffectHpLevel", 1);
        set => PlayerPrefs.SetInt("Player.EffectHpLevel", value);
    }
    //商店强化玩家恢复的list
    public int EffectRecover
    {
        get => PlayerPrefs.GetInt("Player.EffectRecover", 1);
        set => PlayerPrefs.SetInt("Player.EffectRecover", value);
    }
    //商店强化宽度的list
    public int EffectWidth
    {
        get => PlayerPrefs.GetInt("Player.EffectWidth", 1);
        set => PlayerPrefs.SetInt("Player.EffectWidth", value);
    }
    //商店增加球移动速度的list
    public int EffectSpeed
    {
        get => PlayerPrefs.GetInt("Player.EffectSpeed", 1);
        set => PlayerPrefs.SetInt("Player.EffectSpeed", value);
    }
    //商店增加球拍长度的list
    public int EffectLength
    {
        get => PlayerPrefs.GetInt("Player.EffectLength", 1);
        set => PlayerPrefs.SetInt("Player.EffectLength", value);
    }
    //玩家成功胜利次数
    public int SuccessNum
    {
        get => PlayerPrefs.GetInt("Player.SuccessNum", 0);
        set => PlayerPrefs.SetInt("Player.SuccessNum", value);
    }
    //玩家每关上次等级
    public int GetLevelLastRank(int level)
    {
        // A level with no stored rank reads as 99999.
        return PlayerPrefs.GetInt("Player.GetLevelLastRank" + level, 99999);
    }
    public void SetLevelLastRank(int level, int rank)
    {
        PlayerPrefs.SetInt("Player.GetLevelLastRank" + level, rank);
    }
    //玩家成功胜利次数
    public int SuccessTimeChange
    {
        get => PlayerPrefs.GetInt("Player.SuccessTimeChange", 0);
        set => PlayerPrefs.SetInt("Player.SuccessTimeChange", value);
    }

    //球拍升级相关信息记录

    //每种类型的已经拥有的最大等级
    public string PreItemDataNumList
    {
        get => PlayerPrefs.GetString("Player.PreItemDataList", "");
        set => PlayerPrefs.SetString("Player.PreItemDataList", value);
    }

    /// <summary>
    /// 根据类型获取当前球拍最高等级
    /// <param name="type"></param>球拍类型
    /// </summary>
    public int GetUserItemLevelMax(int type)
    {
        return PlayerPrefs.GetInt("Player.ItemLevelMax" + type, 1);
    }
    /// <summary>
    /// 按照类型设置对应球拍等级
    /// </summary>
    public void SetUserItemLevelMax(int type, int level)
    {
        PlayerPrefs.SetInt("Player.ItemLevelMax" + type, level);
    }

    /// <summary>
    /// 根据itemID获取用户当前购买次数
    /// </summary>
    public int GetUserItemBuyNum(int itemID)
    {
        // A missing value is saved as an empty string. When deserialization yields null, the
        // method falls back to an empty map, so an unknown itemID reads as 0.
        var _temp = JsonConvert.DeserializeObject<Dictionary<int, int>>(BuyItmeNum);
        if (_temp == null)
        {
            _temp = new Dictionary<int, int>();
        }
        if (_temp.ContainsKey(itemID))
        {
            return _temp[itemID];
        }
        return 0;
    }

    /// <summary>
    /// 设置当前球拍的购买次数
    /// </summary>
    public void SetUserItemBuyNum(int itemID, int num)
    {
        // Reads the whole JSON map, inserts or overwrites one entry, and writes the whole map
        // back. Entries for other IDs are kept.
        var _temp = JsonConvert.DeserializeObject<Dictionary<int, int>>(BuyItmeNum);
        if (_temp == null)
        {
            _temp = new Dictionary<int, int>();
        }
        if (_temp.ContainsKey(itemID))
        {
            _temp[itemID] = num;
        }
        else
        {
            _temp.Add(itemID, num);
        }
        BuyItmeNum = JsonConvert.SerializeObject(_temp);
    }

    private string BuyItmeNum
    {
        get => PlayerPrefs.GetString("Player.BuyItmeNum", "");
        set => PlayerPrefs.SetString("Player.BuyItmeNum", value);
    }
    //主界面个人排名
    public string GetHomeLevelRank(int level)
    {
        // This uses the same key as GetAllLevelRank, so the home rank and the leaderboard for a
        // level share one stored string. When nothing is stored, the default JSON below is
        // returned.
        return PlayerPrefs.GetString("Player.ListFrame" + level, defaultRankListJson);
    }
    public void SetHomeLevelRank(int level, string str)
    {
        PlayerPrefs.SetString("Player.ListFrame" + level, str);
    }
    //排行榜
    public string GetAllLevelRank(int level)
    {
        return PlayerPrefs.GetString("Player.ListFrame" + level, defaultRankListJson);
    }
    public void SetAllLevelRank(int level, string str)
    {
        PlayerPrefs.SetString("Player.ListFrame" + level, str);
    }
    /// <summary>
    /// The fallback text both rank getters return for a level with nothing saved.
    /// </summary>
    private string defaultRankListJson = "{\"cmd\":10062,\"errCode\":0,\"message\":{\"levelId\":1,\"ranks\":[{\"accId\":7,\"rank\":1,\"time\":11.02,\"nickName\":\"player_10001\"},{\"accId\":8,\"rank\":2,\"time\":11.02,\"nickName\":\"player_10002\"}],\"myRank\":-1},\"token\":\"00000000-0000-0000-0000-000000000000\"}";
    public int PlayerMaxCanPlayLevel
    {
        get => PlayerPrefs.GetInt("Player.PlayerMaxCanPlayLevel", 1);
        set => PlayerPrefs.SetInt("Player.PlayerMaxCanPlayLevel", value);
    }
    public List<int> GetCrownLevelList()
    {
        // The crown list is parsed again from JSON on every call, and a missing value gives an
        // empty list.
        var _temp = JsonConvert.DeserializeObject<List<int>>(CrownLevelList);
        if (_temp == null)
        {
            _temp = new List<int>();
        }
        return _temp;
    }
    public void AddCrownLevelToList(int level)
    {
        var _temp = JsonConvert.DeserializeObject<List<int>>(CrownLevelList);
        if (_temp == null)
        {
            _temp = new List<int>();
        }
        // Levels are added only once, so repeated calls leave a single entry. The list is
        // rewritten even when nothing changed.
        if (!_temp.Contains(level))
        {
            _temp.Add(level);

        }
        CrownLevelList = JsonConvert.SerializeObject(_temp);
    }

    /// <summary>
    /// Equivalent to GetCrownLevelList().Contains(level), with the JSON parsed on each call.
    /// </summary>
    public bool IsContainCrownLevel(int level)
    {
        var _temp = JsonConvert.DeserializeObject<List<int>>(CrownLevelList);
        if (_temp == null)
        {
            _temp = new List<int>();
        }
        if (_temp.Contains(level))
        {
            return true;
        }
        return false;
    }

    public string PlayerItemPosIndexList
    {
        get => PlayerPrefs.GetString("Player.PlayerItemPosIndexList", "");
        set => PlayerPrefs.SetString("Player.PlayerItemPosIndexList", value);
    }
    //玩家 通关是否获取王冠
    public string CrownLevelList
    {
        get => PlayerPrefs.GetString("Player.CrownLevelList", "");
        set => PlayerPrefs.SetString("Player.CrownLevelList", value);
    }
    //玩家声音开关
    public int SoundSwitch
    {
        get => PlayerPrefs.GetInt("Player.SoundSwitch", 1);
        set => PlayerPrefs.SetInt("Player.SoundSwitch", value);
    }
    //玩家特效开关
    public int EffectSwitch
    {
        get => PlayerPrefs.GetInt("Player.EffectSwitch", 1);
        set => PlayerPrefs.SetInt("Player.EffectSwitch", value);
    }

    /// <summary>
    /// These public fields are not saved to PlayerPrefs. They hold values only for the lifetime of
    /// the singleton object.
    /// </summary>
    public int UsingPreItemID;
    /// <summary>
    /// 球拍被选中角动动画移动速度
    /// </summary>
    public float PlayerAngleSpeed;
    /// <summary>
    /// 玩家死亡后被击落的位置
    /// </summary>
    public Vector3 PlayerDeadPos;
    /// <summary>
    /// 玩家死亡后被击落的位置的 角度
    /// </summary>
    public Vector3 PlayerDeadeAngles;
}
