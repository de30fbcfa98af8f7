/*
 * Provides server-backed tests with a game server on a free local port, reached through the
 * GAME_SERVER_URL variable, and collects every Unity log message. Also tests the client's login,
 * gold save and timeout handling. The session fields in GameGlobal are private statics, so they
 * are read and reset by reflection. Dispose removes the environment variables and the log hook
 * before stopping the server, so nothing carries over into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GameHttps;
using GameServerStub;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>A world with the stand-in server started in-process on a free port, and the log kept.</summary>
public abstract class ServerTest : WorldTest
{
    protected readonly GameServer Server;
    protected readonly List<(string text, LogType type)> Logs = new List<(string, LogType)>();

    protected ServerTest()
    {
        Server = new GameServer(FreePort());
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url + "app/client");
        Application.logMessageReceived += OnLog;
        // Token and nickname are cleared before each test, so a session from an earlier test
        // cannot be reused.
        SetGlobal("token", null);
        SetGlobal("nickName", null);
        GameGlobal.isUpName = false;
        GameGlobal.CurrentLevelID = 0;
    }

    public override void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", null);
        Server.Stop();
        base.Dispose();
    }

    void OnLog(string text, string stack, LogType type) => Logs.Add((text, type));

    /// <summary>
    /// Both helpers throw if GameGlobal has no private static field with that name.
    /// </summary>
    protected static object Global(string name) => typeof(GameGlobal).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    protected static void SetGlobal(string name, object value) => typeof(GameGlobal).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    /// <summary>Logs in by device id through GameLogin and lets the reply arrive.</summary>
    protected static void Login(string device)
    {
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", device);
        new GameLogin().Login();
        EngineLoop.Frames(2);
    }

    /// <summary>Posts a request through Https and returns the reply text.</summary>
    protected static T Post<T>(object request)
    {
        string reply = null;
        // The callback stores the raw reply. Two frames later it must have arrived, or the
        // assertion fails.
        Https.Instance.HttpsPost(request, r => reply = r);
        EngineLoop.Frames(2);
        Assert.NotNull(reply);
        return JsonConvert.DeserializeObject<T>(reply);
    }

    /// <summary>Logs the device in and posts its time for a level, as SuccessUI does.</summary>
    protected static void PostTime(string device, int level, double time)
    {
        Login(device);
        // The level, the time and a fixed star count go into the message together with the token
        // the login just set, and an errCode of 0 is required.
        var up = new UpRankData { token = (string)Global("token") };
        up.message.Add("levelId", level);
        up.message.Add("time", time);
        up.message.Add("star", 2);
        Assert.Equal(0, Post<LoginData>(up).errCode);
    }
}

/// <summary>The game's server client against the stand-in server.</summary>
public class ServerTests : ServerTest
{

    [Fact]
    public void LoginByDeviceIdSetsTheSessionInGameGlobal()
    {
        Login("device-a");
        Assert.False(string.IsNullOrEmpty((string)Global("token")));
        Assert.StartsWith("player_", (string)Global("nickName"));
        Assert.True((long)Global("accId") > 0);
        Assert.False(GameGlobal.isUpName);
    }

    [Fact]
    public void SavedGoldComesBackFromTheServer()
    {
        Login("device-a");
        HttpMsgController.Instance.UpdateGold("12345");
        EngineLoop.Frames(2);
        Logs.Clear();

        HttpMsgController.Instance.GetGold();
        EngineLoop.Frames(2);

        // The gold read back is expected as the first error-level log line, and no exception may
        // be logged.
        Assert.Equal("12345", Logs.First(l => l.type == LogType.Error).text);
        Assert.DoesNotContain(Logs, l => l.type == LogType.Exception);
    }

    [Fact]
    public void ATimedOutLoginLeavesTheSessionAlone()
    {
        // A server that takes the connection and never answers.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        // The listener was bound to port 0, so the system chose a free port, which is read from
        // its endpoint to build the URL.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
        try
        {
            Login("device-a");
            Assert.Contains(Logs, l => l.text.EndsWith("Request timeout"));
            // The token stays null, as the constructor left it.
            Assert.Null(Global("token"));
            Assert.DoesNotContain(Logs, l => l.type == LogType.Exception);
        }
        finally
        {
            // The finally block stops the listener even when an assertion fails.
            silent.Stop();
        }
    }
}
