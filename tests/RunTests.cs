/*
 * Runs the endless mode on one chosen section and checks the car's motion and what happens when it
 * meets items. StartOn launches, optionally clears the section prefab's item lists, puts the mode
 * on that section and starts the run. Place then takes a barrier from ResourcesMgr's pool and pins
 * it to the car's section a given distance ahead with a SimpleSplinePositioner. Tests place items
 * a few units ahead and wait a fraction of a second for the car to reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Car;
using Control;
using Dreamteck.Splines;
using jalriNor.Unity.GameObjects;
using UnityEngine;
using Xunit;
using Zenritix.Unity.GameObjects;

/// <summary>The endless run on a chosen section, and pooled barriers placed ahead of the car on its road.</summary>
public abstract class RoadSceneTest : SceneTest
{
    protected static GameManager Game => GameManager.Instance;
    protected static CarManager Car => GameManager.Instance.Car;

    /// <summary>Launch, the endless mode re-entered on that section only (emptied of items: the placed ones are alone), the run started.</summary>
    protected void StartOn(string section, bool empty)
    {
        Launch();
        if (empty)
        {
            // Reflection clears every public field whose name starts with "list", cast to IList,
            // on the component of the loaded prefab, so sections built from it afterwards start
            // without items.
            LevelSection prefab = Resources.Load<GameObject>("Prefabs/Level/" + section).GetComponentInChildren<LevelSection>(true);
            foreach (FieldInfo f in typeof(LevelSection).GetFields())
                if (f.Name.StartsWith("list"))
                    ((IList)f.GetValue(prefab)).Clear();
        }
        OnlySection(section);
        Game.StartGame();
    }

    /// <summary>A pooled barrier on the car's road, ahead of it, as LevelSection places its items.</summary>
    protected static GameObject Place(string name, float ahead, float x = 0)
    {
        LevelSection section = Car.curLevelSection;
        GameObject go = ResourcesMgr.Instance.GetObj(name);
        // The barrier becomes a child of the section, and its inner "item" child is shifted
        // sideways by x, so x picks the lane while the positioner sets the distance.
        go.transform.parent = section.transform;
        go.transform.Find("item").localPosition = new Vector3(x, 0, 0);
        // AddMissingComponent reuses a positioner already on a pooled object; the positioner
        // follows the section's spline from the car's current distance plus ahead.
        SimpleSplinePositioner p = NGUITools.AddMissingComponent<SimpleSplinePositioner>(go);
        p.user = section;
        p.SetDistance(Car.follower.curDistance + ahead);
        return go;
    }

    protected static void DriveTo(float distance)
    {
        // Gives the car up to 50 seconds to reach the distance.
        RunUntil(() => Car.follower.curDistance >= distance, 50);
    }
}

public class RunTests : RoadSceneTest
{
    [Fact]
    public void EndlessRunFollowsTheRoadAndMovesOntoTheNextSectionFasterWithCircleTwo()
    {
        StartOn("L3_straight", false);
        LinkedListNode<Map> first = Game.currentGameMode.loadedMap.First;
        GameObject firstMap = first.Value.gameObject;
        LevelSection next = first.Next.Value.LevelSection;
        Assert.Equal(1, GameContext.Instance.level_circle);
        Wait(1);
        // After one second the car has covered 55 to 70 units, and on the straight section its
        // world position is (0, 0, distance).
        Assert.InRange(Car.follower.curDistance, 55, 70);
        Assert.True((Car.transform.position - new Vector3(0, 0, Car.follower.curDistance)).magnitude < 0.01f);

        RunUntil(() => Car.curLevelSection == next, 20);
        Assert.Same(next, Car.curLevelSection);
        float speed = Car.follower.speed;
        Assert.False(Car.follower.autoFollow);
        // autoFollow is off just after the car moves onto the next section; up to 600 frames run
        // until it turns on, by which time level_circle is 2 and the speed is 2.5 higher.
        for (int i = 0; i < 600 && !Car.follower.autoFollow; i++)
            EngineHost.Frame();
        Assert.True(Car.IsPlaying);
        Assert.Equal(2, GameContext.Instance.level_circle);
        Assert.Equal(speed + 2.5f, Car.follower.speed);
        Assert.True((Car.transform.position - next.samples[0].position).magnitude < 1);
        Wait(0.5f);
        // Half a second later the first section is destroyed, and == null holds for destroyed
        // Unity objects, while a new section keeps two maps loaded.
        Assert.True(firstMap == null);
        Assert.Equal(2, Game.currentGameMode.loadedMap.Count);
    }

    [Fact]
    public void OnACurvedRoadTheCarStartsAtItsDistanceAndLeansIntoEachTurnAcrossNorth()
    {
        // The road bends a little left of north, then right across it.
        StartOn("L3_curve", true);
        // The car starts 12 along this road, which puts it at z 12.
        Assert.Equal(12f, Car.follower.curDistance);
        Assert.Equal(12f, Car.transform.position.z, 1);

        Vector3 last = Car.follower.transform.forward;
        int right = 0;
        while (Car.follower.curDistance < 120)
        {
            EngineHost.Frame();
            Vector3 forward = Car.follower.transform.forward;
            // The y part of the cross product of last and current forward is the turn in this
            // frame, positive for a right turn in Unity's left-handed axes; turns under 3e-4 are
            // treated as straight and not checked.
            float turn = Vector3.Cross(last, forward).y;
            last = forward;
            if (Mathf.Abs(turn) > 3e-4f)
                Assert.Equal(turn > 0 ? MyFollower.DirEnum.Right : MyFollower.DirEnum.Left, Car.follower.dir);
            if (turn > 3e-4f)
                right++;
        }
        // At least one right turn must be seen, since the road later bends right across north.
        Assert.True(right > 0);
    }

    [Fact]
    public void PointerPressAndMoveSteerTheCarWithinTheRoadAndTheCameraFollowsAtHalf()
    {
        StartOn("L3_straight", true);
        Transform camera = Car.transMainCamera.transform;
        // The press starts at mid screen, which leaves x at 0, so later moves steer relative to
        // that press.
        Input.SetPointer(new Vector3(0.5f * Screen.width, 600, 0), true);
        Wait(0.1f);
        Assert.Equal(0, Car.carTrans.localPosition.x);
        Input.SetPointer(new Vector3(0.6f * Screen.width, 600, 0), true);
        Wait(0.1f);
        // Moving a tenth of the screen width gives 2.25 × 0.1 × 2 × 2.5974026 ≈ 1.169 units of
        // offset, and the camera follows at half that.
        Assert.Equal(2.25f * 0.1f * 2 * 2.5974026f, Car.carTrans.localPosition.x, 3);
        Assert.Equal(Car.carTrans.localPosition.x / 2, camera.localPosition.x, 4);
        Input.SetPointer(new Vector3(Screen.width, 600, 0), true);
        Wait(0.1f);
        // Steering is clamped at ±2.25, so full right gives 2.25, full left −2.25, and the camera
        // stops at −1.125.
        Assert.Equal(2.25f, Car.carTrans.localPosition.x, 4);
        Input.SetPointer(new Vector3(0, 600, 0), true);
        Wait(0.1f);
        Assert.Equal(-2.25f, Car.carTrans.localPosition.x, 4);
        Assert.Equal(-1.125f, camera.localPosition.x, 4);
        // Releasing the pointer keeps the last offset.
        Input.SetPointer(new Vector3(0.5f * Screen.width, 600, 0), false);
        Wait(0.1f);
        Assert.Equal(-2.25f, Car.carTrans.localPosition.x, 4);
    }

    [Fact]
    public void BucketsOfTheCarsColourScoreSpecialsRaiseTheComboAMissResetsItAnotherColourFails()
    {
        StartOn("L3_straight", true);
        // Three specials in a row bring the score to 2, 5 and 9, that is 2, 3 and then 4 points as
        // the combo grows.
        int[] totals = { 2, 5, 9 };
        foreach (int total in totals)
        {
            Place("barrierSpecial1_blue", 3);
            Wait(0.1f);
            Assert.Equal(total, GameContext.Instance.level_score);
        }
        // A special 2 to the side with its miss marker on adds nothing, and the plain barrier
        // after it adds just 1.
        GameObject missed = Place("barrierSpecial1_blue", 3, 2);
        missed.GetComponentInChildren<BarrierBucket>().miss.gameObject.SetActive(true);
        Wait(0.2f);
        Assert.Equal(9, GameContext.Instance.level_score);
        Place("barrier1_blue", 3);
        Wait(0.1f);
        Assert.Equal(10, GameContext.Instance.level_score);
        Assert.True(Car.IsPlaying);

        // A red barrier against the blue car fails the run and counts one finish.
        Place("barrier1_red", 3);
        Wait(0.1f);
        Assert.False(Car.IsPlaying);
        Assert.True(Game.isGameFinished);
        Assert.Equal(1, GameContext.Instance.level_finish_count);
    }

    [Fact]
    public void OnACurveTheCarHitsItsLaneAndPassesAnItemBesideIt()
    {
        StartOn("L4_curve", true);
        DriveTo(160);
        // The car is set to x = −1 at its normal height: the red gas at −2 is beside it and the
        // blue barrier at −1 is in its lane, so only the barrier is met and scores 1.
        Car.carTrans.localPosition = new Vector3(-1, Car.behavior.carOffsetY, 0);
        Place("gas_red", 5, -2);
        Place("barrier1_blue", 5, -1);
        Wait(0.3f);
        Assert.Equal(1, GameContext.Instance.level_score);
        Assert.True(Car.IsPlaying);
    }

    [Fact]
    public void ChangeGateGivesTheCarItsColourAJumpAndALandingAndTheThemeFollows()
    {
        StartOn("L3_straight", true);
        ThemeColorConfig theme = ThemeColorConfig.Instance;
        // Buildings start with the blue scale; the yellow gate then turns the car yellow, lifts it
        // above y 1, and sets every building's three scales and the road colour to the theme's
        // yellow values.
        Assert.Equal(theme.GetBuildingColorScale(ColorState.BLUE).x, Buildings()[0].GetMaterial().GetFloat("_FirstScale"));
        Place("change1_yellow", 3);
        Wait(0.3f);
        Assert.Equal(ColorState.YELLOW, Car.apperance.ColorState);
        Assert.True(Car.behavior.isJump);
        Assert.True(Car.carTrans.localPosition.y > 1);
        Vector3 scale = theme.GetBuildingColorScale(ColorState.YELLOW);
        foreach (Renderer r in Buildings())
        {
            Material m = r.GetMaterial();
            Assert.Equal(scale, new Vector3(m.GetFloat("_FirstScale"), m.GetFloat("_SecondScale"), m.GetFloat("_ThirdScale")));
        }
        Assert.Equal(theme.GetRoadColor(ColorState.YELLOW), Car.curLevelSection.renderer.GetMaterial().color);
        Wait(0.6f);
        Assert.False(Car.behavior.isJump);
        Assert.Equal(Car.behavior.carOffsetY, Car.carTrans.localPosition.y);
        Assert.True(Car.IsPlaying);
    }

    static Renderer[] Buildings()
    {
        // Buildings are the section's renderers whose parent's name starts with "building".
        return Array.FindAll(Car.curLevelSection.GetComponentsInChildren<Renderer>(), r => r.transform.parent.name.StartsWith("building"));
    }

    [Fact]
    public void ACoinAddsOneGoldSavedInThePrefs()
    {
        StartOn("L3_straight", true);
        Place("coin", 3);
        Wait(0.1f);
        // The gold count is also written to PlayerPrefs under gold_count.
        Assert.Equal(1, GameContext.Instance.gold_count);
        Assert.Equal(1, PlayerPrefs.GetInt("gold_count"));
    }

    [Fact]
    public void ASpeedPadAddsFifteenForOneSecondThenTakesItBack()
    {
        StartOn("L3_straight", true);
        Place("speedUp1", 3);
        Wait(0.2f);
        // Speed on this section is 50, so the pad's 15 gives 65, and one second later it is back
        // to 50.
        Assert.Equal(65, Car.follower.speed);
        Wait(1);
        Assert.Equal(50, Car.follower.speed);
    }

    [Fact]
    public void GasOfTheCarsColourAddsSpeedAndOfAnotherColourFails()
    {
        StartOn("L3_straight", true);
        Place("gas_blue", 3);
        Wait(0.1f);
        // Blue gas raises the speed from 50 to 51; yellow gas against the blue car fails the run.
        Assert.Equal(51, Car.follower.speed);
        Place("gas_yellow", 3);
        Wait(0.1f);
        Assert.False(Car.IsPlaying);
        Assert.True(Game.isGameFinished);
    }

    [Fact]
    public void ARoadBlockFailsTheRunUnlessTheCarIsJumping()
    {
        StartOn("L3_straight", true);
        // The gate at 3 starts a jump that carries the car over the block at 6; the block placed
        // at 3 afterwards meets the car on the ground and fails the run.
        Place("change1_blue", 3);
        Place("block", 6);
        Wait(1);
        Assert.True(Car.IsPlaying);
        Place("block", 3);
        Wait(0.1f);
        Assert.False(Car.IsPlaying);
        Assert.Equal(1, GameContext.Instance.level_finish_count);
    }

    [Fact]
    public void InChangeModeTheSectionsGateScoresWhenTheCarLands()
    {
        Launch();
        // Classic level 4's own gate, met after distance 200, turns the car yellow without
        // scoring; the point arrives within the next second, once the car has landed.
        Game.StartChallengeLevel(GameModel.Instance.GetClassicLevel(4));
        Wait(1);
        Game.StartGame();
        DriveTo(200);
        RunUntil(() => Car.behavior.isJump, 1);
        Assert.Equal(ColorState.YELLOW, Car.apperance.ColorState);
        Assert.Equal(0, Game.currentGameMode.Score);
        Wait(1);
        Assert.False(Car.behavior.isJump);
        Assert.Equal(1, Game.currentGameMode.Score);
        Assert.Equal(1, GameContext.Instance.level_score);
    }
}
