/*
 * Checks saved progress across game launches, using the Launch, Unlock, Row and dataDir helpers of
 * the SceneTest base class. Each test calls Launch at least once, and progress stored before a
 * later Launch is still there afterwards. Table values are read through GameModel, row state
 * through Row, and preferences and daily-bonus fields through GameContext. Two tests change static
 * state that other tests also see, Resources.Root and WSTimer.loginPlatTime, and put it back in a
 * finally block. The remaining tests run on the shipped Resources tables and the default
 * preferences.
 */
using System;
using System.IO;
using jalriNor.Excel;
using UnityEngine;
using Xunit;
using Zenritix.Unity.UI;
using Zenritix.Utils;

/// <summary>Saved progress: the data tables through GameModel, the prefs, the daily bonus.</summary>
public class DataTests : SceneTest
{
    /// <summary>
    /// Expression-bodied, so each use reads GameModel.Instance again instead of keeping the
    /// instance from an earlier Launch.
    /// </summary>
    static GameModel Model => GameModel.Instance;

    [Fact]
    public void TheDataIsThereOnAFirstStart()
    {
        // A first start on the shipped tables: 8 classic levels with none completed, and 6 skins
        // of which 2 are unlocked from the start, so no skin is waiting to be seen.
        Launch();
        Assert.True(Model.GetCar("car1").unlock);
        Assert.Equal("gold", Model.GetCar("car2").type);
        Assert.Equal("Materials/road2", Model.GetRoad("road2").mPath);
        Assert.Equal("Prefabs/Tail/tail3", Model.GetTail("tail3").path);
        Assert.Equal(6, Model.GetClassicLevel(8).gameMode);
        Assert.Equal("Prefabs/Word/word1", Model.GetLevel("word1").path1);
        Assert.NotNull(Model.GetBarrier("barrier1"));
        // The light-trail flag is looked up per road id: road2 gives false and road3 gives true.
        Assert.False(Model.GetTailColorIsLight("road2"));
        Assert.True(Model.GetTailColorIsLight("road3"));
        Assert.Equal(8, Model.GetMaxClassicCount());
        Assert.Equal(0, Model.GetCurClassicCount());
        Assert.Equal(6, Model.GetMaxSkinCount());
        Assert.Equal(2, Model.GetCurSkinCount());
        Assert.False(Model.HasSkinUncheck());
    }

    [Fact]
    public void CheckCarMarksUnlockedCarsAsSeen()
    {
        Launch();
        // Unlocking car2 leaves it unseen, so HasCarUncheck is true until CheckCar marks it.
        Unlock("car2");
        Assert.True(Model.HasCarUncheck());
        Model.CheckCar();
        Assert.False(Model.HasCarUncheck());
        // CheckCar marks only unlocked cars as seen: car2 becomes checked, while car3 is still
        // locked and stays unchecked.
        Assert.True(Row<CarConfig>(c => c.id == "car2").isCheck);
        Assert.False(Row<CarConfig>(c => c.id == "car3").isCheck);
    }

    [Fact]
    public void OnToggleUnlocksACounterSkinAtItsCountSavesAndQueuesItOnce()
    {
        Launch();
        // roadTail3 is a counter skin: it is still locked after one completed level and unlocks
        // with the second, so its count is two completions.
        DataManager.Instance.CompleteLevel(Model.GetClassicLevel(1));
        Assert.False(Row<RoadTailConfig>(r => r.id == "roadTail3").unlock);
        DataManager.Instance.CompleteLevel(Model.GetClassicLevel(2));
        Assert.True(Row<RoadTailConfig>(r => r.id == "roadTail3").unlock);
        // OnToggle with an empty id and zero values unlocks nothing further, so roadTail2 stays
        // locked.
        RewardManager.Instance.OnToggle(string.Empty, 0, 0);
        Assert.False(Row<RoadTailConfig>(r => r.id == "roadTail2").unlock);

        // The unlock queued a reward exactly once: the first ShowRewardInstant opens
        // DlgNewSkinUnlock, and after CloseAll a second call opens no page.
        RewardManager.Instance.ShowRewardInstant();
        Assert.Equal("DlgNewSkinUnlock", UIManager.Instance.CurrentPage.name);
        UIManager.Instance.CloseAll();
        RewardManager.Instance.ShowRewardInstant();
        Assert.Null(UIManager.Instance.CurrentPage);
    }

    [Fact]
    public void AChangedUpgradeValueReachesAStoredRowAndItsStateStays()
    {
        Launch();
        Unlock("car2");

        // Every file under the resource root is copied into the test's data folder, so the edits
        // below never touch the shared resources.
        string root = Resources.Root;
        string copy = Path.Combine(dataDir, "Resources");
        foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(copy, Path.GetRelativePath(root, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string cars = Path.Combine(copy, "Data", "CarConfig.json");
        // The text replace changes every exact "unlockCount": 100 entry to 150, and the insert
        // appends a car4 row just before the last ']' of the array.
        string data = File.ReadAllText(cars).Replace("\"unlockCount\": 100", "\"unlockCount\": 150");
        File.WriteAllText(cars, data.Insert(data.LastIndexOf(']'), ",{ \"id\": \"car4\", \"path\": \"Prefabs/Car/car1\", \"type\": \"gold\", \"unlockCount\": 9 }"));
        try
        {
            // Resources.Root is static, so it is restored in finally even when an assertion fails.
            Resources.Root = copy;
            // On relaunch the stored car2 row takes the new unlockCount of 150 but keeps the
            // unlocked state it already had, and the new car4 row is added with its value of 9.
            Launch();
            Assert.Equal(150, Model.GetCar("car2").unlockCount);
            Assert.True(Model.GetCar("car2").unlock);
            Assert.Equal(9, Model.GetCar("car4").unlockCount);
        }
        finally
        {
            Resources.Root = root;
        }
    }

    [Fact]
    public void SavedProgressSurvivesARestartAndClearDataResetsThePrefs()
    {
        // These preference values differ from the defaults checked after ClearData: 0 gold, car1,
        // music on and a best score of 0.
        Launch();
        GameContext.Instance.gold_count = 42;
        GameContext.Instance.car_config = "car2";
        GameContext.Instance.setting_music = false;
        GameContext.Instance.endless_best_score = 7;
        Unlock("car2");

        // The second Launch must bring back every value set before it, as well as the unlock of
        // car2.
        Launch();
        Assert.Equal(42, GameContext.Instance.gold_count);
        Assert.Equal("car2", GameContext.Instance.car_config);
        Assert.False(GameContext.Instance.setting_music);
        Assert.Equal(7, GameContext.Instance.endless_best_score);
        Assert.True(Model.GetCar("car2").unlock);

        // ClearData followed by a fresh Launch puts every preference back to its default.
        GameContext.Instance.ClearData();
        Launch();
        Assert.Equal(0, GameContext.Instance.gold_count);
        Assert.Equal("car1", GameContext.Instance.car_config);
        Assert.True(GameContext.Instance.setting_music);
        Assert.Equal(0, GameContext.Instance.endless_best_score);
    }

    [Fact]
    public void TheDailyBonusCountsOnceADayAndOnlyWithAServerTime()
    {
        // A fixed local noon, so adding one hour stays on the same calendar day and adding 24
        // hours moves to the next day.
        long day1 = new DateTimeOffset(new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
        try
        {
            // loginPlatTime is 0 here, meaning no server time, so no daily bonus is counted.
            Launch();
            Assert.Equal(0, GameContext.Instance.daily_count);

            // The first launch with a server time counts day 1 and stores that time as
            // last_login_time.
            WSTimer.loginPlatTime = day1;
            Launch();
            Assert.Equal(1, GameContext.Instance.daily_count);
            Assert.Equal(day1, GameContext.Instance.last_login_time);

            // One hour later on the same day, the count stays at 1.
            WSTimer.loginPlatTime = day1 + 3600;
            Launch();
            Assert.Equal(1, GameContext.Instance.daily_count);

            WSTimer.loginPlatTime = day1 + 24 * 3600;
            // Cleared beforehand so the assertion below shows that the new day sets
            // daily_first_complete again.
            GameContext.Instance.daily_first_complete = false;
            Launch();
            Assert.Equal(2, GameContext.Instance.daily_count);
            Assert.True(GameContext.Instance.daily_first_complete);
        }
        finally
        {
            // Reset to 0 so that later tests see no server time.
            WSTimer.loginPlatTime = 0;
        }
    }
}
