/*
 * Logs in with the device's unique identifier over HTTPS as login type 7. On success it stores the
 * returned token, nickname and account id in GameGlobal, and sets whether the rename page should
 * appear. LoginBack is the response callback. The token it stores is what every HttpMsgController
 * request sends, so those requests depend on it having run.
 */
using Newtonsoft.Json;
using System;
using System.Numerics;
using UnityEngine;
using GameHttps;

//登陆方式
//0 手机
//1 微信
//2 QQ
//3 微博
//4 facebook
//5 twitter
//6 email
//7 机器码
public class GameLogin {
    public void Login() {
        LoginData data = new LoginData();
        data.message.Add("gameName", "viruscombat");
        data.message.Add("mac", SystemInfo.deviceUniqueIdentifier);
        data.message.Add("type", 7);
        Https.Instance.HttpsPost(data, LoginBack);
    }
    private void LoginBack(string str)
    {
        // A timeout reply is dropped, leaving all session fields as they were.
        if (str == "Request timeout")
        {
            return;
        }
        LoginData back = JsonConvert.DeserializeObject<LoginData>(str);
        // A negative errCode logs the server error. Positive codes match neither branch and change
        // nothing.
        if (back.errCode < 0)
        {
            Debug.LogError(back.err);
            return;
        }
        else if (back.errCode == 0)
        {
            Debug.Log("登陆成功");
            //获取到的游戏参数
            if (Convert.ToInt32(back.message["type"]) == 7)
            {
                Debug.Log("当前为机器码登陆");
            }

            GameGlobal.token = (string)back.message["token"];
            GameGlobal.nickName = (string)back.message["nickName"];
            GameGlobal.accId = Convert.ToInt64(back.message["accId"]);
            // isUpName is true only when datas is present and its chgName equals 1; any other
            // value, or a missing datas, sets it false.
            if (back.message.ContainsKey("datas"))
            {
                LoginUserData backData = JsonConvert.DeserializeObject<LoginUserData>(Convert.ToString(back.message["datas"]));
                //登陆获取是否改变了名字
                if (backData.chgName == 1)
                {
                    GameGlobal.isUpName = true;
                }
                else
                {
                    GameGlobal.isUpName = false;
                }
            }
            else
            {
                GameGlobal.isUpName = false;
            }
        }
    }
}
