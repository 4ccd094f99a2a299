using System;
using System.IO;
using System.Linq;
using Control;
using game.mode;
using jalriNor.Excel;
using UnityEngine;
using Xunit;
using Zenritix.Unity.UI;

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
        Assert.True(PlayingScene.Launch());
    }

    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>Frames until done, which must come within the seconds given.</summary>
    protected static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            EngineHost.Frame();
        Assert.True(done());
    }

    protected static bool IsOpen(string form)
    {
        BaseUIForm f = UIManager.Instance.GetPage(form);
        return f != null && !f.IsClose();
    }

    /// <summary>The endless mode entered again (as ReturnHome does) on that one section view.</summary>
    protected static void OnlySection(string name)
    {
        EndlessModeController.Instance.levelPrefabs = new[] { Resources.Load<GameObject>("Prefabs/Level/" + name) };
        GameManager.Instance.ChangeGameMode(EndlessModeController.Instance);
    }

    /// <summary>The unlock a purchase or a counter leaves in the row.</summary>
    protected static void Unlock(string carId, string roadTailId = null)
    {
        GameModel model = GameModel.Instance;
        if (carId != null)
        {
            CarConfig car = model.GetCar(carId);
            car.unlock = true;
            model.model.Update(car);
        }
        if (roadTailId != null)
        {
            RoadTailConfig rt = model.model.SelectAll<RoadTailConfig>().Single(r => r.id == roadTailId);
            rt.unlock = true;
            model.model.Update(rt);
        }
    }

    /// <summary>The saved row, read by a new Model as the next start of the program would.</summary>
    protected static T Row<T>(Func<T, bool> which)
    {
        return new GameModel.Model().SelectAll<T>().Single(which);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
