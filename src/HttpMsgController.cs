/*
 * Pushes player data to the server and reads gold back. Each Update method builds a SaveDataMsg
 * with GameGlobal.token and a Hashtable holding one key (maxComposes, buyNums, money, cash,
 * prevItems or packs), then posts it through Https.Instance with its own callback. GetGold posts
 * an empty GetDataMsg. Most callbacks ignore the response; UpdateGold and GetGold only log it.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using GameHttps;

public class HttpMsgController : SingletonBehaviour<HttpMsgController>
{
    /// <summary>
    /// 最大道具属性集合
    /// </summary>
    /// <param name="dataList"></param>
    public void UpdateMaxComposes(List<int> dataList)
    {
        // Each message carries only its own key, so one call updates one field. The token is read
        // at call time, so these calls need GameLogin to have stored it first.
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        data.message.Add("maxComposes", dataList);
        Https.Instance.HttpsPost(data, UpMaxComposesCallBack);
    }
    private void UpMaxComposesCallBack(string str)
    {
    }

    /// <summary>
    /// 商城每日限购金币数量集合
    /// </summary>
    /// <param name="dataList"></param>
    public void UpdatePropBuyNum(List<int> dataList)
    {
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        data.message.Add("buyNums", dataList);
        Https.Instance.HttpsPost(data, UpdatePropBuyNumCallBack);
    }
    private void UpdatePropBuyNumCallBack(string str)
    {
    }

    /// <summary>
    /// 设置金币
    /// </summary>
    /// <param name="str"></param>
    public void UpdateGold(string str)
    {
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        // The amount is sent as a string, so the caller's formatting reaches the server unchanged.
        data.message.Add("money", str);
        Https.Instance.HttpsPost(data, UpdateGoldCallBack);
    }
    private void UpdateGoldCallBack(string str)
    {
        // Only logs the raw response; nothing is parsed or stored.
        Debug.LogError(str);
    }

    /// <summary>
    /// 设置钻石
    /// </summary>
    /// <param name="str"></param>
    public void UpdateDiamond(string str)
    {
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        data.message.Add("cash", str);
        Https.Instance.HttpsPost(data, UpdateDiamondCallBack);
    }
    private void UpdateDiamondCallBack(string str)
    {
    }

    /// <summary>
    /// 预留道具数量
    /// </summary>
    /// <param name="list"></param>
    public void UpdatePreProp(List<int> list)
    {
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        data.message.Add("prevItems", list);
        Https.Instance.HttpsPost(data, UpdatePrePropCallBack);
    }
    private void UpdatePrePropCallBack(string str)
    {
    }

    /// <summary>
    /// 商城购买卡包记录
    /// </summary>
    /// <param name="list"></param>
    public void UpdatePacks(List<int> list)
    {
        SaveDataMsg data = new SaveDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        data.message.Add("packs", list);
        Https.Instance.HttpsPost(data, UpdatePacksCallBack);
    }

    private void UpdatePacksCallBack(string str)
    {
    }
    /// <summary>
    /// 获取金币数量
    /// </summary>
    public void GetGold()
    {
        GetDataMsg data = new GetDataMsg();
        data.token = GameGlobal.token;
        data.message = new Hashtable();
        Https.Instance.HttpsPost(data, GetGoldCallBack);
    }
    private void GetGoldCallBack(string str)
    {
        // Parses twice: the reply is read as GetDataMsg, then its message["data"] value, turned
        // back into text, is parsed again as a Hashtable from which money is read. A missing
        // "data" key makes ToString throw on null.
        Hashtable mydata1 = JsonConvert.DeserializeObject<Hashtable>(
            JsonConvert.DeserializeObject<GetDataMsg>(str).message["data"].ToString()
            );
        Debug.LogError(mydata1["money"]);
        Debug.LogError(str);
    }
}
