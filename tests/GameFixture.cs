// Test helper: a fresh player for each test, with its save data in a folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;

    protected GameTest()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        DownLoadManager.UpdateHost = string.Empty; // no test calls the address the code names
        EngineHost.LoadAssemblyOf(typeof(Singleton<>));
        EngineHost.Reset();
    }

    /// <summary>Quits and starts the player again on the same save data.</summary>
    protected void Restart()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
