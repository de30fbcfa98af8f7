/*
 * Sets up Flurry analytics in Awake with crash reporting, verbose logging, fixed age and gender
 * values, and location reporting. It logs a LoginLog event in Start and an ExitLog event when
 * destroyed. Both events carry the device identifier.
 */
using System.Collections.Generic;
using UnityEngine;
using FlurrySDK;

public class FlurryRecord : MonoBehaviour
{
    private readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";
    private void Awake()
    {
        // 构建Flurry
        new Flurry.Builder()
          .WithCrashReporting(true)           //是否报告应用异常
          .WithLogEnabled(true)               //是否开启日志记录
          .WithLogLevel(Flurry.LogLevel.VERBOSE)//设置日志等级
          .Build(FLURRY_API_KEY);

        Debug.Log("AgentVersion: " + Flurry.GetAgentVersion());
        Debug.Log("ReleaseVersion: " + Flurry.GetReleaseVersion());
        Flurry.SetAge(36);//设置年龄
        Flurry.SetGender(Flurry.Gender.FEMALE);//设置性别
        Flurry.SetReportLocation(true);//设置是否报告位置
    }
    private void Start()
    {
        IDictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        // Sends the first-login flag as it stands, then clears it to 0 right afterwards so later
        // launches report 0.
        parameters.Add("Register", GamePlayerInfo.Instance.IsFirstLogin.ToString());
        parameters.Add("LoginTime", System.DateTime.Now.ToString());
        // The true argument logs this as a timed Flurry event.
        Flurry.LogEvent("LoginLog", parameters, true);
        GamePlayerInfo.Instance.IsFirstLogin = 0;
    }
    private void OnDestroy()
    {
        IDictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("DevID", SystemInfo.deviceUniqueIdentifier);
        parameters.Add("ExitTime", System.DateTime.Now.ToString());
        // Seconds since the app started, not since this component was created.
        parameters.Add("PlayTime", Time.realtimeSinceStartup.ToString());
        Flurry.LogEvent("ExitLog", parameters, true);
    }
}
