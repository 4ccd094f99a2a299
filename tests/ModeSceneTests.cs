/*
 * Each fact rebuilds the scene with PlayingScene.Build's flag false, drives the engine with Wait
 * or EngineHost.Frame, then reads the state it leaves. The Words helper sets up the manager shared
 * by the two word level tests. The tail test switches GameContext's tail_config between tail
 * objects. The road test rebuilds one Curve3DMeshBuilder several times to compare mesh and spline.
 */
using Control;
using UnityEngine;
using Xunit;

/// <summary>On the direct scene: StageManager's run, word levels, the tail, the road mesh.</summary>
public class ModeSceneTests : SceneTest
{
    [Fact]
    public void TheDirectSceneBuildsTwoRandomSectionsAndTheCarDrivesOnWithoutFailing()
    {
        PlayingScene.Build(dataDir, false);
        EngineHost.Frame();
        StageManager stage = StageManager.Instance;
        CarManager car = GameManager.Instance.Car;
        Assert.Equal(2, stage.loadedMap.Count);
        // Instantiated sections carry Unity's "(Clone)" suffix, which is stripped so the name can
        // be matched against PlayingScene.Sections.
        Assert.Contains(stage.loadedMap.First.Value.name.Replace("(Clone)", ""), PlayingScene.Sections);
        Assert.Same(stage.loadedMap.First.Value.LevelSection, car.curLevelSection);
        Assert.True(car.IsPlaying);

        // The left lane meets other colours, blocks and gas: none fails the direct run.
        car.SetCarLane(0);
        // The first map is held before driving because a destroyed Unity object converts to false,
        // which is what Assert.False(first) checks.
        Map first = stage.loadedMap.First.Value;
        // After thirty seconds the first section is gone, but the count is still two, so a new
        // section has replaced it.
        Wait(30);
        Assert.False(first);
        Assert.Equal(2, stage.loadedMap.Count);
        Assert.True(car.IsPlaying);
        Assert.False(GameManager.Instance.isGameFinished);
        Assert.Equal(0, GameContext.Instance.level_finish_count);
    }

    /// <summary>
    /// Passes two level names in one comma-separated string, yet the tests that use this helper
    /// expect ten levels.
    /// </summary>
    WordLevelManager Words()
    {
        PlayingScene.Build(dataDir, false);
        WordLevelManager words = new GameObject("Words").AddComponent<WordLevelManager>();
        words.InitLevels("word1,word1");
        return words;
    }

    [Fact]
    public void InitLevelsLaysTheLevelsEndToEndAndLoadsThem()
    {
        WordLevelManager words = Words();
        Assert.Equal(10, words.wordLevels.Count);
        for (int i = 0; i < 10; i++)
        {
            Transform level = words.wordLevels[i].transform;
            Assert.Same(words.transform, level.parent);
            // Levels sit 100 apart on local z, so level 3 is at z = 300; each word_item sits 50
            // into its own level.
            Assert.Equal(new Vector3(0, 0, 100 * i), level.localPosition);
            Transform item = level.Find("word_item");
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(new Vector3(0, 0, 50), item.localPosition);
        }
    }

    [Fact]
    public void AWordLevelReleaseGivesTheItemsBackAndARestartLoadsEachOnce()
    {
        WordLevelManager words = Words();
        GameObject item = words.wordLevels[3].transform.Find("word_item").gameObject;
        // Release detaches and deactivates each level's item, leaving no children; Restart puts
        // exactly one back under each level, and the item held before the release is active again.
        words.Release();
        Assert.False(item.activeSelf);
        Assert.All(words.wordLevels, l => Assert.Equal(0, l.transform.childCount));

        words.Restart();
        Assert.All(words.wordLevels, l => Assert.Equal(1, l.transform.childCount));
        Assert.True(item.activeSelf);
    }

    [Fact]
    public void TheTailMeshFollowsTheCar()
    {
        PlayingScene.Build(dataDir, false);
        // One second lets the car and its default tail settle before the line renderer is read.
        Wait(1);
        // The default tail draws its line during the run, as the car's build leaves it on.
        LineRenderer line = GameObject.Find("tail1").GetComponentInChildren<LineRenderer>(true);
        Assert.True(line.gameObject.activeInHierarchy);
        Assert.Equal(20, line.positionCount);

        // A new tail_config takes effect within a second, after which an object named tail2
        // carries the Tail.
        GameContext.Instance.tail_config = "tail2";
        Wait(1);
        Tail tail = GameObject.Find("tail2").GetComponent<Tail>();
        Transform car = GameManager.Instance.Car.carTrans;
        Vector3[] v = tail.GetComponent<MeshFilter>().mesh.vertices;
        // The mesh is a strip of vertex pairs, one pair per cross-section and resolution + 1
        // sections, so a resolution of 10 gives 22 vertices.
        Assert.Equal(2 * (tail.resolution + 1), v.Length);
        // Head and end are the midpoints of the first and last pairs: the head must sit on the
        // car, the pair must be 2 × width apart, and the end trails on z by 90% to 100% of spread,
        // plus 0.01.
        Vector3 head = (v[0] + v[1]) / 2, end = (v[v.Length - 2] + v[v.Length - 1]) / 2;
        Assert.True(Vector3.Distance(head, car.position) < 0.01f);
        Assert.Equal(2 * tail.width, Vector3.Distance(v[0], v[1]), 3);
        Assert.True(end.z < head.z);
        Assert.InRange(Vector3.Distance(head, end), tail.spread * 0.9f, tail.spread + 0.01f);
    }

    [Fact]
    public void Curve3DMeshBuilderBuildsAStripAlongTheSplineRoadAndNothingFromOneNode()
    {
        PlayingScene.Build(dataDir, false);
        GameObject road = new GameObject("Road");
        road.AddComponent<MeshFilter>();
        road.AddComponent<MeshRenderer>();
        SplineRoad spline = road.AddComponent<SplineRoad>();
        Curve3DMeshBuilder builder = road.AddComponent<Curve3DMeshBuilder>();
        // With these settings and three nodes the mesh has 40 vertices, which is 20 pairs, and 19
        // quads, which is 38 triangles. Width 4 sets the spacing within a pair, and uvTiling 8
        // sets u at the far end.
        builder.smooth = 10;
        builder.width = 4;
        builder.uvTiling = 8;
        builder.AddNode(new Vector3(0, 0, 0));
        builder.AddNode(new Vector3(0, 0, 50));
        builder.AddNode(new Vector3(0, 0, 100));
        // BuildPath copies the three nodes into the SplineRoad, whose position at its full Length
        // is the last node, z = 100.
        builder.BuildPath();
        Assert.Equal(3, spline.Points.Count);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 100), spline.GetPosition(spline.Length)) < 0.01f);
        Assert.True(builder.BuildMesh());

        Mesh mesh = road.GetComponent<MeshFilter>().mesh;
        Vector3[] v = mesh.vertices;
        Assert.Equal(40, v.Length);
        Assert.Equal(38 * 3, mesh.triangles.Length);
        for (int i = 0; i < v.Length; i += 2)
        {
            // Pair i/2 is sampled at fraction i/40 of the spline, so the last pair (i = 38) lies
            // at 0.95 of the way, about z 95, which clears the check of more than 80.
            Vector3 mid = spline.GetPositionPer(i / 40.0);
            Assert.True(Vector3.Distance((v[i] + v[i + 1]) / 2, mid) < 0.01f);
            Assert.Equal(4f, Vector3.Distance(v[i], v[i + 1]), 3);
        }
        Assert.True(v[38].z > v[0].z + 80);
        // The first vertex gets uv (0, 1) and the last gets (8, 0), so u grows from 0 to uvTiling
        // along the road.
        Assert.Equal(new Vector2(0, 1), mesh.uv[0]);
        Assert.Equal(new Vector2(8, 0), mesh.uv[39]);

        // With a single node BuildMesh returns false and empties the mesh; after UpdateNode it
        // succeeds again with 40 vertices, the same count as the three-node path.
        builder.ClearNodes();
        builder.AddNode(Vector3.zero);
        Assert.False(builder.BuildMesh());
        Assert.Empty(mesh.vertices);
        builder.UpdateNode();
        Assert.True(builder.BuildMesh());
        Assert.Equal(40, mesh.vertices.Length);

        // A path built again is measured on its new points.
        builder.AddNode(new Vector3(0, 0, 200));
        builder.BuildPath();
        // A fourth node at z = 200 on the same straight line makes the rebuilt length about 200,
        // no longer 100.
        Assert.Equal(200f, spline.Length, 1);
    }
}
