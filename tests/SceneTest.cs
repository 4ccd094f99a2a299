using System;
using System.IO;
using Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty world and its own data folder, and builds the playing scene with the
/// start's scene class, as the program joins it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "speedcar-tests", Guid.NewGuid().ToString("N"));

    /// <summary>The game's random choices (sections, colour swaps) are the same each run.</summary>
    protected SceneTest()
    {
        UnityEngine.Random.InitState(7);
    }

    /// <summary>The launch: the scene, then frames until the loader has finished.</summary>
    protected void Launch()
    {
        PlayingScene.Build(dataDir, true);
        for (int i = 0; i < 60 * 20 && !MainLoadingHelper.Instance.isLoadingFinished; i++)
            EngineHost.Frame();
        Assert.True(MainLoadingHelper.Instance.isLoadingFinished);
    }

    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
