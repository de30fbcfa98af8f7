/*
 * Process-wide static state and helpers. It holds the login session values, level and reward
 * counters, and utility functions for transforms, curves, timestamps, strings, colours, particles
 * and UI open/close tweens. Nothing here is instance-based: callers read and write the static
 * fields directly. GameLogin fills the session fields after a successful login, and
 * HttpMsgController reads the token for every request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using DG.Tweening;
using DG;
using UnityEngine.UI;

public class GameGlobal
{
    /// <summary>
    /// Null until GameLogin.LoginBack stores the server token; each HttpMsgController request
    /// copies it at call time.
    /// </summary>
    internal static string token;
    internal static string nickName;
    internal static long accId;
    public static float LastPlayADTime;

    /// <summary>
    /// True only for the Windows and macOS editor platforms.
    /// </summary>
    public static bool IsEditorPlatform {
        get {
            return Application.platform == RuntimePlatform.WindowsEditor||Application.platform == RuntimePlatform.OSXEditor ;
        }
    }

    /// <summary>
    /// Gate for DebugLog and DebugLogError; it is private, so only code in this class can switch
    /// the logging off.
    /// </summary>
    static bool PrintLog = true;
    public static bool isDebugBuild = false;
    //当前关卡ID（优先加载缓存关卡ID 如果没有则加载最大数据库缓存id）
    public static int CurrentLevelID = 0;
    //是否开启新关卡
    public static bool isOpenNewLevel = false;
    //是否弹出替换名称页面
    public static bool isUpName = false;

    /// <summary>
    /// 死亡关卡
    /// </summary>
    public static int DeadLevel = 0;
    //死亡次数
    public static int DeadNum = 0;

    //获取关卡金币奖励
    public static System.Numerics.BigInteger LevelGoldReward = 0;
    // 获取坐下角落奖励
    public static int PlayerPerfectNum = 0;
    public static int BoomNum = 0;

    //通关关卡时候的pansa角度
    public static Vector3 CurrentLevelPlayerAngular = Vector3.zero;
    public static void ClearChilds(Transform trans, bool removeAll = false)
    {
        // Walks from the last child to the first because DestroyImmediate removes each child at
        // once and would shift the later indices in a forward loop. With removeAll false, inactive
        // children are kept.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            if (removeAll)
                MonoBehaviour.DestroyImmediate(trans.GetChild(i).gameObject);
            else
            {
                if (trans.GetChild(i).gameObject.activeSelf)
                    MonoBehaviour.DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }


    public static void DebugLog(object message)
    {
        if (PrintLog)
        {
            Debug.Log(message);
        }
    }

    public static void DebugLogError(object message)
    {
        if (PrintLog)
        {
            Debug.LogError(message);
        }
    }
    public static bool CheckVersionNew(string new_version, string old_version)
    {
        string[] arr_1 = new_version.Split('.');
        string[] arr_2 = old_version.Split('.');
        if (arr_1.Length == arr_2.Length)
        {
            for (int i = 0; i < arr_1.Length; i++)
            {
                int num = int.Parse(arr_1[i]);
                int num2 = int.Parse(arr_2[i]);
                if (num > num2)
                { 
                    return true;
                }
                else if (num < num2)
                {
                    return false;
                }
            }
        }
        else if (arr_1.Length > arr_2.Length)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 打乱list集合中的顺序
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="inputList"></param>
    /// <returns></returns>
    public static List<T> ShuffleList<T>(List<T> inputList)
    {
        // Works on a copy, so the input list is left unchanged. Elements are moved one at a time,
        // picked at random, into a new result list. Remove drops the first equal element rather
        // than the picked index, but with duplicates the result still holds the same elements.
        T[] originalArray = new T[inputList.Count];
        inputList.CopyTo(originalArray);
        List<T> originalList = new List<T>();
        originalList.AddRange(originalArray);
        List<T> randomList = new List<T>();
        // The seed is the current millisecond (0 to 999), so calls made at the same millisecond
        // value return the same order for the same input.
        System.Random random = new System.Random(System.DateTime.Now.Millisecond);

        while (originalList.Count > 0)
        {
            int randomIndex = random.Next(0, originalList.Count); //取得一个随机数
            T temp = originalList[randomIndex];
            originalList.Remove(temp);
            randomList.Add(temp);
        }
        return randomList;
    }


    public static void ScaleObjAndChild(Transform tf, Vector3 scale)
    {
        // Only the root and its direct children get the scale. A child's scale multiplies with its
        // parent's, so with 0.5 the children end up at 0.25 in world terms.
        tf.localScale = scale;
        for (int i = 0; i < tf.childCount; i++)
        {
            tf.GetChild(i).localScale = scale;
        }
    }

    /// <summary>
    /// 使用4个点进行插值得到贝塞尔曲线点
    /// </summary>
    /// <param name="point0">起点</param>
    /// <param name="point1">中间点1</param>
    /// <param name="point2">中间点2</param>
    /// <param name="point3">终点</param>
    /// <param name="i">百分比</param>
    /// <returns></returns>
    public static Vector3 interpolatedPosition(Vector3 point0, Vector3 point1, Vector3 point2, Vector3 point3, float i)
    {
        // These are Catmull-Rom weights. The curve passes through point1 at i = 0 and point2 at i
        // = 1, and point0 and point3 only shape the tangents. At i = 0.5 the weights are -0.0625,
        // 0.5625, 0.5625 and -0.0625, which sum to 1.
        float t0 = i * i * i;
        float t1 = i * i;
        float f0 = -0.5f * t0 + 1.0f * t1 + -0.5f * i + 0f;
        float f1 = 1.5f * t0 + -2.5f * t1 + 0.0f * i + 1f;
        float f2 = -1.5f * t0 + 2.0f * t1 + 0.5f * i;
        float f3 = 0.5f * t0 + -0.5f * t1 + 0.0f * i + 0f;

        float posx = point0.x * f0 + point1.x * f1 + point2.x * f2 + point3.x * f3;
        float posY = point0.y * f0 + point1.y * f1 + point2.y * f2 + point3.y * f3;

        // Only x and y are interpolated; z of the result is 0.
        return new Vector3(posx, posY);
    }

    public static Vector3[] CountCirclePoints(Vector3 start_pos, Vector3 end_pos)
    {
        List<Vector3> arr = new List<Vector3>();
        ///得到控制点，垂直Y方向顶部的一个点
        // The control point takes the start's x and the end's y, so the curve leaves the start
        // heading along y and bends toward the end.
        Vector3 v_ps = new Vector3(start_pos.x, end_pos.y, start_pos.z);

        // Steps t by 0.01, giving roughly 100 points along the curve.
        for (float t = 0f; t < 1; t += 0.01f)
        {
            ///计算的贝塞尔曲线轨迹点，添加到数组中
            Vector3 point = Bezier(start_pos, v_ps, end_pos, t);
            arr.Add(point);
        }

        return arr.ToArray();
    }
    /// <summary>
    /// 计算贝塞尔曲线
    /// 
    /// 二次贝塞尔曲线公式
    /// (1-t)2P0 + 2t(1-t)P1+t2P2
    /// P0=起始点    P1=中间控制点     P2=终点     t = 百分比
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    static Vector3 Bezier(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        // Evaluated by repeated linear interpolation along the control points; t = 0.5 gives
        // 0.25·p0 + 0.5·p1 + 0.25·p2.
        Vector3 tmpV1 = (1 - t) * p0 + t * p1;
        Vector3 tmpV2 = (1 - t) * p1 + t * p2;

        return (1 - t) * tmpV1 + t * tmpV2;
    }

    /// <summary>
    /// 获取时间戳（毫秒）
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string GetTimeStamp(DateTime time)
    {
        return ConvertDateTimeToInt(time).ToString();
    }

    /// <summary>
    /// 将时间转换为毫秒时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long ConvertDateTimeToInt(DateTime time)
    {
        // The epoch is shifted to local time, so a local DateTime yields milliseconds since the
        // Unix epoch. Ticks are 100 ns, hence the division by 10000.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        return (time.Ticks - startTime.Ticks) / 10000;
    }

    /// <summary>
    /// 将毫秒时间戳转换为时间
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime ConvertStringToDateTime(string timeStamp)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending "0000" multiplies the millisecond string by 10000 to get ticks: "1500" becomes
        // 15000000 ticks, which is 1.5 s. A non-numeric string makes long.Parse throw.
        long ticks = long.Parse(timeStamp + "0000");
        TimeSpan span = new TimeSpan(ticks);
        return startTime.Add(span);
    }

    /// <summary>
    /// 判断字符串是否全部为数字
    /// </summary>
    /// <param name="strIn"></param>
    /// <returns></returns>
    public static bool IsInteger(string strIn)
    {
        bool isInteger = true;
        // The empty string is false. A sign makes the result false ("-5"), while char.IsNumber
        // also accepts non-ASCII digits and numeric symbols such as fractions.
        if (strIn == "")
        {
            isInteger = false;
        }
        else
        {
            for (int i = 0; i < strIn.Length; i++)
            {
                if (!char.IsNumber(strIn[i]))
                {
                    isInteger = false;
                    break;
                }
            }
        }
        return isInteger;
    }

    /// <summary>
    /// 将list转换为逗号分隔的字符串
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static string ListToStr(List<string> list)
    {
        string str = "";
        if (list.Count == 0)
        {
            return str;
        }
        // Adds a comma after every item and then trims the last one: ["a","b"] gives "a,b". Commas
        // inside items are not escaped, so StrToList would split them apart again.
        for (int i = 0; i < list.Count; i++)
        {
            str = str + list[i] + ",";
        }
        str = str.Remove(str.Length - 1);
        return str;
    }

    /// <summary>
    /// 将逗号分隔的字符串转换为list
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static List<string> StrToList(string str)
    {
        List<string> list = new List<string>();
        // Empty segments are dropped, so "a,,b," gives [a, b] and "" gives an empty list.
        string[] arr = str.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != "")
            {
                list.Add(arr[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 判断字符串中是否包含字母
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool isExists(string str)
    {
        // Only ASCII letters count; accented letters and other scripts do not match.
        return Regex.Matches(str, "[a-zA-Z]").Count > 0;
    }

    /// <summary>
    /// 去掉价格字符串前面的字母
    /// </summary>
    /// <param name="priceString"></param>
    /// <returns></returns>
    public static string GetPrice(string priceString)
    {
        string price = priceString;
        // Removes everything before the first character that is not an ASCII letter: "USD4.99"
        // gives "4.99". A leading symbol such as "$" stops the loop at index 0 and is kept. A
        // string of only letters comes back unchanged.
        for (int i = 0; i < price.Length; i++)
        {
            if (!isExists(price.Substring(i, 1)))
            {
                price = price.Remove(0, i);
                break;
            }
        }
        return price;
    }

    /// <summary>
    /// 计算文字在Text中的显示长度
    /// </summary>
    /// <param name="text"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static int CalculateLengthOfText(Text text, string message)
    {
        int totalLength = 0;
        Font font = text.font;
        // Glyphs are requested into the font texture first so GetCharacterInfo has data for them.
        // The result is the sum of per-character advances at the Text's size and style, without
        // kerning or line wrapping.
        font.RequestCharactersInTexture(message, text.fontSize, text.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();
        foreach (char c in message.ToCharArray())
        {
            font.GetCharacterInfo(c, out characterInfo, text.fontSize, text.fontStyle);
            totalLength += characterInfo.advance;
        }
        return totalLength;
    }

    /// <summary>
    /// 将字符串转换为颜色
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Color ChangeStringToColor(string str)
    {
        Color color;
        // The success flag is ignored. On a string that does not parse, whatever colour
        // TryParseHtmlString leaves in the out parameter is returned.
        ColorUtility.TryParseHtmlString(str, out color);
        return color;
    }

    /// <summary>
    /// 将颜色转换为字符串
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string ChangeColorToString(Color color)
    {
        // Produces RRGGBBAA with no leading '#'. ChangeStringToColor only reads a hex string back
        // when it is prefixed with '#'.
        return ColorUtility.ToHtmlStringRGBA(color);
    }
    
    /// <summary>
    /// 修改粒子编辑器中的起始颜色
    /// </summary>
    /// <param name="ps"></param>
    /// <param name="color"></param>
    public static void ChangePSStartColor(ParticleSystem ps, Color color)
    {
        var mainModule = ps.main;
        ParticleSystem.MinMaxGradient tempStartColor = mainModule.startColor;
        // MinMaxGradient is a struct, so the changed copy has to be written back to startColor
        // before the change takes effect.
        tempStartColor.color = color;
        mainModule.GetType().GetProperty("startColor").SetValue(mainModule, tempStartColor, null);
    }

    /// <summary>
    /// 显示弹窗动画
    /// </summary>
    /// <param name="tf"></param>
    public static void ShowUIAni(Transform tf)
    {
        // The current x scale is the tween target, so a non-uniform scale ends up uniform at x's
        // value. Calling this again mid-tween captures a partial scale as the target.
        float scale = tf.localScale.x;
        tf.transform.localScale = Vector3.zero;
        tf.DOScale(scale, 0.3f);
    }

    public static void CloseUIAni(Transform tf, bool isDestory = true)
    {
        // Destruction waits for the 0.3 s shrink to finish; with isDestory false, the object is
        // left at scale 0.
        tf.DOScale(0, 0.3f).OnComplete(() => {
            if (isDestory)
            {
                UnityEngine.Object.Destroy(tf.gameObject);
            }
        });
    }

    /// <summary>
    /// 将time秒转化成x天X小时X分钟X秒的格式
    /// </summary>
    public static string ChangeTimeToNomral(long time)
    {
        // Example: 90061 s gives hours 25, minute 1, ss 1, then day 1 and hours 1, formatted as
        // "1D 01:01:01". Hours are left out when zero, so 61 gives "01:01" and exactly 86400 gives
        // "1D 00:00". Minutes and seconds always show two digits.
        long hours = time / 3600;
        long minute = (time % 3600) / 60;
        long ss = (time % 3600) % 60;
        //天
        int day = (int)hours / 24;
        hours = hours % 24;
        StringBuilder sb = new StringBuilder("");
        if (hours >= 10)
        {
            sb.Append(hours);
            sb.Append(":");
        }
        else if (hours < 10 && hours > 0)
        {
            sb.Append("0");
            sb.Append(hours);
            sb.Append(":");
        }

        if (minute >= 10)
        {
            sb.Append(minute);
            sb.Append(":");
        }
        else
        {
            sb.Append("0");
            sb.Append(minute);
            sb.Append(":");
        }
        if (ss >= 10)
        {
            sb.Append(ss);
        }
        else
        {
            sb.Append("0");
            sb.Append(ss);
        }
        if (day > 0)
        {
            sb.Insert(0, "D ");
            sb.Insert(0, day);
        }
        return sb.ToString();
    }
}
