using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world and persistent folder for each test.</summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string Persistent;

    /// <summary>The stand-in server that the game posts to (scene Game logs in), started once for the run.</summary>
    static GameServerStub.GameServer standIn;

    protected WorldTest()
    {
        Persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Persistent);
        if (standIn == null)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            standIn = new GameServerStub.GameServer(port);
            standIn.Start();
        }
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", standIn.Url + "app/client");
        EngineLoop.Reset();
        Player.RegisterScenes();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(Persistent, true); } catch (IOException) { }
    }
}
