/*
 * Checks how a section's items come out of and go back to their pools as the car drives, where the
 * second section is placed, that decor past the road end stays pooled, and the colour rules in
 * Utils. The InPool helper defines the pooled state these checks rely on.
 */
using Control;
using UnityEngine;
using Xunit;
using Zenritix.Unity.GameObjects;

public class RoadTests : RoadSceneTest
{
    /// <summary>
    /// An object counts as pooled when it is inactive and its parent carries an ObjectPool.
    /// </summary>
    static bool InPool(GameObject go)
    {
        return !go.activeSelf && go.transform.parent.GetComponent<ObjectPool>() != null;
    }

    [Fact]
    public void ASectionLoadsItemsWithinLoadDistanceReleasesThemPastTheCarIntoPoolsResetAndReloadsThemNextLap()
    {
        StartOn("L3_straight", false);
        LevelSection section = Car.curLevelSection;
        LevelSection.BarrierBallItem row40 = section.listBuckets.Find(b => b.z == 40);
        LevelSection.BarrierBallItem row290 = section.listBuckets.Find(b => b.z == 290);
        GameObject hit = row40.barrierBallMid;
        Assert.Same(section.transform, hit.transform.parent);
        Assert.True(hit.activeSelf);
        // At the start the row at 250 is loaded but the row at 290 is not, so the load distance
        // ends between them; at 60 the row at 290 is in.
        Assert.NotNull(section.listBuckets.Find(b => b.z == 250).barrierBallMid);
        Assert.Null(row290.barrierBallMid);

        // At 48 the row at 40 has scored but its item is still on the section; by 60 it and its
        // left neighbour are pooled, with the bucket untriggered, reset and its miss marker off.
        DriveTo(48);
        Assert.Equal(1, GameContext.Instance.level_score);
        Assert.Same(section.transform, hit.transform.parent);
        DriveTo(60);
        Wait(0.2f);
        Assert.NotNull(row290.barrierBallMid);
        Assert.True(InPool(hit));
        Assert.True(InPool(row40.barrierBallLeft));
        BarrierBucket bucket = hit.GetComponentInChildren<BarrierBucket>(true);
        Assert.False(bucket.isTrigger);
        Assert.True(bucket.isReset);
        Assert.False(bucket.miss.gameObject.activeSelf);

        // Setting the distance back to 12 counts as a new lap: the row at 40 is taken from its
        // pool again and parented to the section.
        Car.follower.SetDistance(12);
        Wait(0.5f);
        Assert.True(row40.barrierBallMid.activeSelf);
        Assert.Same(section.transform, row40.barrierBallMid.transform.parent);
    }

    [Fact]
    public void AddMapToLastPlacesTheSecondSectionBeyondTheFirstRoad()
    {
        StartOn("L3_straight", false);
        Assert.Equal(Vector3.zero, Game.currentGameMode.loadedMap.First.Value.transform.position);
        // The second section sits 550 ahead on z and 10 lower than the first.
        Assert.Equal(new Vector3(0, -10, 550), Game.currentGameMode.loadedMap.Last.Value.transform.position);
    }

    [Fact]
    public void DecorPastTheRoadEndIsNotTakenFromItsPool()
    {
        StartOn("L3_straight", true);
        // On an emptied section, driving to 220 loads any decor ahead; every pooled object must
        // still be inactive, so nothing was taken out without being placed.
        DriveTo(220);
        Wait(0.3f);
        foreach (ObjectPool pool in ResourcesMgr.Instance.GetComponentsInChildren<ObjectPool>(true))
            foreach (Transform t in pool.transform)
                Assert.False(t.gameObject.activeSelf, t.name + " taken from its pool and never placed");
    }

    [Fact]
    public void ColourRulesMatchBaseColoursSpecialsAndScoreEmpty()
    {
        // Specials and SCORE_EMPTY match by colour; IsSpecialBarrier needs a special of the car's
        // own colour, and neither NONE nor specials count as normal colours.
        Assert.True(Utils.IsSameColor(ColorState.BLUE, ColorState.BLUE_SPECIAL));
        Assert.False(Utils.IsSameColor(ColorState.BLUE, ColorState.RED));
        Assert.True(Utils.IsSameColor(ColorState.YELLOW, ColorState.SCORE_EMPTY));
        Assert.True(Utils.IsSpecialBarrier(ColorState.RED, ColorState.RED_SPECIAL));
        Assert.False(Utils.IsSpecialBarrier(ColorState.BLUE, ColorState.RED_SPECIAL));
        Assert.False(Utils.IsSpecialBarrier(ColorState.RED, ColorState.RED));
        Assert.False(Utils.IsSpecialColor(ColorState.SCORE_EMPTY));
        Assert.True(Utils.IsNormalColor(ColorState.YELLOW));
        Assert.False(Utils.IsNormalColor(ColorState.NONE));
        Assert.False(Utils.IsNormalColor(ColorState.BLUE_SPECIAL));
    }
}
