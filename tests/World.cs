using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine world and persistent folder for each test.</summary>
public abstract class WorldTest : IDisposable
{
    protected readonly string Persistent;

    protected WorldTest()
    {
        Persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Persistent);
        EngineLoop.Reset();
        Player.RegisterScenes();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(Persistent, true); } catch (IOException) { }
    }
}
