/*
 * Builds the playing scene with its flag set, launches it and checks that the main page opens with
 * the endless mode holding two maps and the car idle on the first section.
 */
using Control;
using game.mode;
using UnityEngine;
using Xunit;
using Zenritix.Unity.UI;

public class LaunchTests : SceneTest
{
    [Fact]
    public void LaunchFillsTheLoadingPageThenOpensPageMainInTheEndlessMode()
    {
        PlayingScene.Build(dataDir, true);
        float progress = 0;
        // Progress keeps the highest value reported, so a later lower report cannot hide an
        // earlier higher one.
        PlayingScene.Launch(value => progress = Mathf.Max(progress, value));
        Assert.True(progress > 0.5f);
        Assert.Equal("PageMain", UIManager.Instance.CurrentPage.name);
        GameManager game = GameManager.Instance;
        Assert.Same(EndlessModeController.Instance, game.currentGameMode);
        Assert.Equal(2, game.currentGameMode.loadedMap.Count);
        Assert.False(game.Car.IsPlaying);
        Assert.Same(game.currentGameMode.loadedMap.First.Value.GetComponentInChildren<LevelSection>(), game.Car.curLevelSection);
    }
}
