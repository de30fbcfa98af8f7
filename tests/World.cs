using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AssetBundleFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world and persistent folder for each test.</summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string Persistent;

    /// <summary>The stand-in server that the game posts to (scene Game logs in), started once for the run.</summary>
    static GameServerStub.GameServer standIn;

    /// <summary>This test's own copy of the project folder, if it asked for one (CopyAssets).</summary>
    string projectCopy;

    protected WorldTest()
    {
        Persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Persistent);
        if (standIn == null)
        {
            standIn = new GameServerStub.GameServer(FreePort());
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
        if (projectCopy == null) return;
        Environment.SetEnvironmentVariable("UNITY_PROJECT_PATH", null);
        try { Directory.Delete(projectCopy, true); } catch (IOException) { }
    }

    protected static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>For a job that writes under Application.dataPath (the editor's save, the level export): a copy of Assets/ for this test.</summary>
    protected void CopyAssets()
    {
        string from = Application.dataPath;
        projectCopy = Persistent + "-project";
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(projectCopy, "Assets", Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        Environment.SetEnvironmentVariable("UNITY_PROJECT_PATH", projectCopy);
    }

    /// <summary>Puts the CSV files that VersionFile.txt lists where the version check copies them.</summary>
    protected static void CopyShippedCsv()
    {
        string text = File.ReadAllText(Application.streamingAssetsPath + "/" + VersionConfig.VersionFileName);
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string file in VersionMgr.Parse(text).files.Keys)
            File.Copy(Application.streamingAssetsPath + "/" + file, Application.persistentDataPath + "/" + file, true);
    }

    /// <summary>
    /// Scene Game as the start reaches it (after the version check's copy of the data files), run for
    /// the given seconds: the map and the menu load at once, the level panel a second later.
    /// </summary>
    protected static void Launch(float seconds)
    {
        CopyShippedCsv();
        // A new process: no level state is left from an earlier run.
        LevelDataMgr.inst = null;
        LevelResManager.inst = null;
        EngineLoop.LoadFirstScene("Game");
        EngineLoop.Run(seconds);
    }

    /// <summary>Runs the given code under a locale whose decimal separator is a comma.</summary>
    protected static void InGerman(Action run)
    {
        CultureInfo was = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { run(); } finally { CultureInfo.CurrentCulture = was; }
    }

    /// <summary>The component on the object at the path below the named root object.</summary>
    protected static T At<T>(string root, string path) => GameObject.Find(root).transform.Find(path).GetComponent<T>();
}
