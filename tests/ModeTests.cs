/*
 * Drives the game through GameManager's mode changes and checks the pages, car state and
 * GameContext counters they leave. StartEndless and StartLevel both Launch first, enter a mode and
 * call StartGame last. Page changes such as PageRevive or the level pages appear only after a
 * delay, so the tests wait 0.6 seconds before reading UIManager.
 */
using System;
using Car;
using Control;
using game.mode;
using jalriNor.Excel;
using UnityEngine;
using Xunit;
using Zenritix.Unity.UI;

/// <summary>Fail and revive, pause, classic levels, the race, the way home.</summary>
public class ModeTests : SceneTest
{
    /// <summary>
    /// Finds the main background music source by its BGM_MAIN child name under SoundManager; the
    /// pause test reads it to see the music stop and start again.
    /// </summary>
    static bool MusicOn
    {
        get { return SoundManager.Instance.transform.Find(SoundURL.BGM_MAIN).GetComponent<AudioSource>().isPlaying; }
    }

    /// <summary>The launch, then the in-game page and the run, as FixedTutor's tutor_bg starts them.</summary>
    GameManager StartEndless()
    {
        Launch();
        GameManager game = GameManager.Instance;
        game.currentGameMode.ShowInGameUI();
        game.StartGame();
        return game;
    }

    /// <summary>A level entered as PageChallenge would, then started as its in-game page would.</summary>
    GameManager StartLevel(int index, Action<ClassicLevel> edit = null)
    {
        Launch();
        ClassicLevel level = GameModel.Instance.GetClassicLevel(index);
        if (edit != null)
            edit(level);
        GameManager game = GameManager.Instance;
        game.StartChallengeLevel(level);
        // The level is given 0.6 seconds to come up, the same delay other tests use before reading
        // its page, before StartGame starts the run.
        Wait(0.6f);
        game.StartGame();
        return game;
    }

    [Fact]
    public void AFailStopsTheCarShowsPageReviveAndTheReviveDrivesOnInvincibleForThreeSeconds()
    {
        GameManager game = StartEndless();
        Wait(1);
        game.OnFail();
        // The distance at the fail is kept to show the car stays put while PageRevive is pending.
        float stoppedAt = game.Car.follower.curDistance;
        Assert.False(game.Car.IsPlaying);
        Assert.Equal(1, GameContext.Instance.level_finish_count);
        Assert.True(GameContext.Instance.tutor_finished);
        // An endless fail disables every animator on the car; the time-level fail below leaves
        // them enabled.
        Assert.All(game.Car.GetComponentsInChildren<Animator>(), a => Assert.False(a.enabled));
        Assert.False(IsOpen("PageRevive"));
        // PageRevive is not open right after the fail but is current 0.6 seconds later.
        Wait(0.6f);
        Assert.Equal("PageRevive", UIManager.Instance.currentName);
        Assert.Equal(stoppedAt, game.Car.follower.curDistance);

        // OnRevive returns to the in-game page with its tap-to-start prompt, but the car only
        // moves after ReviveStart.
        game.OnRevive();
        Assert.Equal("PageInGameEndless", UIManager.Instance.currentName);
        Assert.True(IsOpen("FixedReviveTapToStart"));
        Assert.False(IsOpen("PageRevive"));
        Assert.False(game.Car.IsPlaying);

        game.ReviveStart();
        Wait(1);
        Assert.True(game.Car.IsPlaying);
        // One second after ReviveStart the car is over 40 units past its stop and invincible; 2.1
        // seconds later, 3.1 in all, the invincibility is over.
        Assert.True(game.Car.follower.curDistance > stoppedAt + 40);
        Assert.True(game.Unvincible);
        Wait(2.1f);
        Assert.False(game.Unvincible);
    }

    [Fact]
    public void InvincibilityIgnoresAFailBlinksAndHoldsThroughAPauseWithTheCarShown()
    {
        GameManager game = StartEndless();
        Wait(0.5f);
        game.OnFail();
        Wait(0.6f);
        game.OnRevive();
        game.ReviveStart();
        Wait(0.5f);
        // This fail comes 0.5 seconds into invincibility and is ignored: the car keeps playing,
        // the finish count stays 1 and no revive page opens.
        game.OnFail();
        Wait(0.6f);
        Assert.True(game.Car.IsPlaying);
        Assert.Equal(1, GameContext.Instance.level_finish_count);
        Assert.False(IsOpen("PageRevive"));

        Renderer[] bodies = game.Car.blink.renderers;
        // Waits up to 0.3 seconds for the blink to hide a renderer so that the pause lands
        // mid-blink; one frame after OnPause every renderer is shown again.
        RunUntil(() => Array.Exists(bodies, r => !r.enabled), 0.3f);
        game.OnPause();
        EngineHost.Frame();
        Assert.All(bodies, r => Assert.True(r.enabled));
        // Five paused seconds do not end the invincibility, so paused time is not counted; 2.5
        // seconds after continuing it has ended, every renderer is shown, and the next fail counts
        // as the second finish.
        Wait(5);
        Assert.True(game.Unvincible);

        game.OnContinue();
        Wait(2.5f);
        Assert.False(game.Unvincible);
        Assert.All(bodies, r => Assert.True(r.enabled));
        game.OnFail();
        Assert.False(game.Car.IsPlaying);
        Assert.Equal(2, GameContext.Instance.level_finish_count);
    }

    [Fact]
    public void PauseFreezesTheCarTheGameTimeAndTheTweensUntilContinue()
    {
        GameManager game = StartEndless();
        Wait(1);
        // The boosted speed is captured at once; it is unchanged through the pause, and one second
        // after continuing it has dropped back by 15.
        game.Car.OnSpeedUp();
        float boosted = game.Car.follower.speed;
        Wait(0.1f);
        game.OnPause();
        Assert.True(IsOpen("DlgPause"));
        Assert.False(MusicOn);
        // Distance, game time and field of view are read at the pause; all three must be unchanged
        // after three seconds, so the car, the clock and the camera tween stop together.
        float distance = game.Car.follower.curDistance, time = game.GameTime, fov = Camera.main.fieldOfView;
        Wait(3);
        Assert.Equal(distance, game.Car.follower.curDistance);
        Assert.Equal(time, game.GameTime);
        Assert.Equal(fov, Camera.main.fieldOfView);
        Assert.Equal(boosted, game.Car.follower.speed);

        game.OnContinue();
        Assert.True(MusicOn);
        Wait(1);
        Assert.True(game.Car.follower.curDistance > distance + 40);
        Assert.True(game.GameTime > time + 0.9f);
        Assert.Equal(boosted - 15, game.Car.follower.speed);
    }

    [Fact]
    public void AScoreLevelWinsAtMaxScoreAndCompleteLevelSavesIt()
    {
        // Level 1 runs in Blue mode with a mission score of 10, and entering it clears its
        // firstStart flag.
        GameManager game = StartLevel(1);
        Assert.Same(ClassicModeController.Instance, game.currentGameMode);
        Assert.Equal(GameMode.Blue, game.gameMode);
        Assert.True(IsOpen("PageInGameClassic"));
        Assert.Equal(10, game.MissionScore);
        Assert.False(GameModel.Instance.GetClassicLevel(1).firstStart);

        // Up to 40 seconds are allowed for the score to reach 10 and the win page to open; 1.6
        // seconds later the camera has settled near a 48 field of view.
        RunUntil(() => IsOpen("PageChallengeWin"), 40);
        Assert.Equal(10, game.currentGameMode.Score);
        Assert.False(game.Car.IsPlaying);
        Assert.Equal(1, GameContext.Instance.level_finish_count);
        Wait(1.6f);
        Assert.Equal(48f, Camera.main.fieldOfView, 1);

        // What PageChallengeWin (not in this code) does with the level it is shown with.
        DataManager.Instance.CompleteLevel(game.levelConfig);
        // CompleteLevel marks level 1 complete and raises classic_complete_count from 0 to 1.
        Assert.True(GameModel.Instance.GetClassicLevel(1).complete);
        Assert.Equal(1, GameContext.Instance.classic_complete_count);
    }

    [Fact]
    public void ATimeLevelFailsAtMaxTimeWithoutACrash()
    {
        // The edit hook cuts level 7's maxTime to 5 before the level starts, so the run stops
        // between 5 and 5.1 seconds of game time.
        GameManager game = StartLevel(7, l => l.maxTime = 5);
        Assert.Equal(GameMode.TimeScore, game.gameMode);
        RunUntil(() => !game.Car.IsPlaying, 10);
        Assert.InRange(game.GameTime, 5f, 5.1f);
        Assert.True(game.currentGameMode.Score < 20);
        // A timeout does not count as a crash: the animators stay enabled, unlike after the
        // endless fail, and tutor_finished stays false.
        Assert.All(game.Car.GetComponentsInChildren<Animator>(), a => Assert.True(a.enabled));
        Wait(0.6f);
        Assert.Equal("PageChallengeFail", UIManager.Instance.currentName);
        Assert.False(GameContext.Instance.tutor_finished);
    }

    [Fact]
    public void ATimeCircleLevelScoresAtItsEndPoints()
    {
        GameManager game = StartLevel(8);
        LevelSection first = game.Car.curLevelSection;
        // Level 8 gives its first point on the first section, at least RoadDistance − 16 along it,
        // and its second point, which wins, after the car has moved to another section.
        RunUntil(() => game.currentGameMode.Score == 1, 15);
        Assert.Same(first, game.Car.curLevelSection);
        Assert.True(game.Car.follower.curDistance >= first.RoadDistance - 16);
        RunUntil(() => IsOpen("PageChallengeWin"), 15);
        Assert.Equal(2, game.currentGameMode.Score);
        Assert.NotSame(first, game.Car.curLevelSection);
    }

    [Fact]
    public void TheRaceAiSteersTheCarPastRowsItCannotHit()
    {
        Launch();
        GameManager game = GameManager.Instance;
        game.StartRace();
        Wait(0.6f);
        Assert.Same(RaceModeController.Instance, game.currentGameMode);
        Assert.Equal(GameMode.Race, game.gameMode);
        Assert.True(IsOpen("PageInGameRace"));
        Assert.NotNull(game.Car.GetComponent<CarAI>());

        game.StartGame();
        LevelSection first = game.Car.curLevelSection;
        float farthest = 0;
        // Runs at most 720 frames and stops as soon as the car changes section, keeping the widest
        // sideways offset to show the AI steered more than 2 units off centre.
        for (int i = 0; i < 60 * 12 && game.Car.curLevelSection == first; i++)
        {
            EngineHost.Frame();
            farthest = Mathf.Max(farthest, Mathf.Abs(game.Car.carTrans.localPosition.x));
        }
        Assert.NotSame(first, game.Car.curLevelSection);
        Assert.True(game.Car.IsPlaying);
        Assert.True(farthest > 2);
    }

    [Fact]
    public void TheRaceAiLeavesAWrongColourLaneAndARaceFailShowsNoPage()
    {
        Launch();
        GameManager game = GameManager.Instance;
        game.StartRace();
        Wait(0.6f);
        game.StartGame();
        // The row at 40 is red, blue, yellow; the car is blue.
        game.Car.SetCarLane(0);
        // Once past distance 45 the car is still playing and back at x = 0, the blue middle lane
        // of that row, so the AI has left lane 0.
        RunUntil(() => game.Car.follower.curDistance > 45, 2);
        Assert.True(game.Car.IsPlaying);
        Assert.Equal(0f, game.Car.carTrans.localPosition.x, 2);

        // A race fail stops the car but opens no page at all, neither revive nor challenge fail.
        game.OnFail();
        Wait(0.6f);
        Assert.False(game.Car.IsPlaying);
        Assert.Null(UIManager.Instance.CurrentPage);
        Assert.False(IsOpen("PageRevive") || IsOpen("PageChallengeFail"));
    }

    [Fact]
    public void ReturnChallengeAndReturnHomeEndOnTheirPagesInTheEndlessMode()
    {
        Launch();
        GameManager game = GameManager.Instance;
        // ReturnChallenge empties the classic mode's maps and re-enters the endless mode with two
        // maps, ending on PageChallenge with the car idle.
        game.StartChallengeLevel(GameModel.Instance.GetClassicLevel(1));
        Wait(0.6f);
        game.ReturnChallenge();
        Wait(0.6f);
        Assert.Equal("PageChallenge", UIManager.Instance.currentName);
        Assert.Same(EndlessModeController.Instance, game.currentGameMode);
        Assert.Equal(GameMode.Endless, game.gameMode);
        Assert.Equal(2, EndlessModeController.Instance.loadedMap.Count);
        Assert.Empty(ClassicModeController.Instance.loadedMap);
        Assert.False(game.Car.IsPlaying);

        // ReturnHome does the same from the race and also removes the CarAI component that
        // StartRace added.
        game.StartRace();
        Wait(0.6f);
        game.ReturnHome();
        Wait(0.6f);
        Assert.Equal("PageMain", UIManager.Instance.currentName);
        Assert.Same(EndlessModeController.Instance, game.currentGameMode);
        Assert.Equal(GameMode.Endless, game.gameMode);
        Assert.Empty(RaceModeController.Instance.loadedMap);
        Assert.Null(game.Car.GetComponent<CarAI>());
    }
}
