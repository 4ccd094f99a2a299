/*
 * Drive the skin shop page on the scene the base class builds. Each test launches, sets context
 * values such as gold, the equipped ids or the finished-run count, and opens PageSkin. It then
 * clicks NGUI objects by name and reads labels, the displayed car, road and tail, the saved rows
 * and the player prefs. After each show or click, the helpers step one engine frame so the page's
 * reaction is in place before the asserts. The tests cover paging through three cars and three
 * road tails, equipping, gold purchases, counter unlocks, how equipped skins rebuild the game
 * objects, swipes, tabs and the back key.
 */
using System.Linq;
using Control;
using jalriNor.Excel;
using UnityEngine;
using Xunit;
using Zenritix.Unity.GameObjects;
using Zenritix.Unity.UI;

/// <summary>The skin shop (PageSkin), skin unlocks and the equipped skins in the game.</summary>
public class ShopTests : SceneTest
{
    /// <summary>
    /// Reads through this singleton see the in-memory state, while Row in the base class builds a
    /// new Model and so sees only what was saved.
    /// </summary>
    static GameModel Model => GameModel.Instance;

    // As the home page's skin button would.
    static void OpenShop()
    {
        UIManager.Instance.Show("PageSkin");
        EngineHost.Frame();
    }

    static void Click(string name)
    {
        // Fails with the object's name when no active object of that name took the click; the
        // frame after it lets the page handle the click.
        Assert.True(NGUIHost.Click(name), name + " is not shown");
        EngineHost.Frame();
    }

    static bool Shown(string name)
    {
        return NGUIHost.FindActive(name) != null;
    }

    static string Label(string name)
    {
        // Throws if no active object has that name, so call it only on labels the test expects to
        // be shown.
        return NGUIHost.FindActive(name).GetComponent<UILabel>().text;
    }

    static string DisplayedCar()
    {
        // The first child of the car container; callers check it with StartsWith, taking only the
        // start of the name as the car id.
        return NGUIHost.FindActive("container_car").transform.GetChild(0).name;
    }

    static string DisplayedRoad()
    {
        return NGUIHost.FindActive("container_road").GetComponent<Renderer>().sharedMaterial.name;
    }

    // The tail preview the skin camera is on.
    static string TailInView()
    {
        // A preview counts as in view when its x is within 0.01 of the camera's; y and z are not
        // compared, and null means none matched.
        Vector3 cam = GameObject.Find("SkinCamera").transform.position;
        Transform tails = GameObject.Find("Tails").transform;
        for (int i = 0; i < tails.childCount; i++)
        {
            if (Mathf.Abs(tails.GetChild(i).position.x - cam.x) < 0.01f)
                return tails.GetChild(i).name;
        }
        return null;
    }

    [Fact]
    public void ShopOpensOnTheEquippedCarAndPagesThroughCarsAndRoads()
    {
        Launch();
        Unlock("car2");
        // With car2 unlocked and equipped before the shop opens, the page starts on the car tab at
        // 2 of 3 and marks that car as used.
        GameContext.Instance.car_config = "car2";
        OpenShop();

        Assert.Equal("CAR", Label("label_skin_02_che"));
        Assert.Equal("2/3", Label("label_skin_02_shuliang"));
        Assert.StartsWith("car2", DisplayedCar());
        Assert.True(Shown("label_skin_02_used"));

        // huan_02 steps forward and huan_01 steps back, both wrapping: 2 → 3, then btn_next 3 → 1,
        // then huan_01 1 → 3.
        Click("skin_02_huan_02");
        Assert.Equal("3/3", Label("label_skin_02_shuliang"));
        Assert.StartsWith("car3", DisplayedCar());
        Click("btn_next");
        Assert.StartsWith("car1", DisplayedCar());
        Click("skin_02_huan_01");
        Assert.StartsWith("car3", DisplayedCar());

        // The road tab starts at 1/3 whatever the car tab shows, and each road skin pairs a road
        // material with a tail preview: road1 with tail1, road2 with tail2.
        Click("btn_road_tail");
        Assert.Equal("ROAD", Label("label_skin_02_che"));
        Assert.Equal("1/3", Label("label_skin_02_shuliang"));
        Assert.Equal("Materials/road1", DisplayedRoad());
        Assert.Equal("Prefabs/UITail/tail1", TailInView());
        Click("skin_02_huan_02");
        Assert.Equal("Materials/road2", DisplayedRoad());
        Assert.Equal("Prefabs/UITail/tail2", TailInView());
    }

    [Fact]
    public void UsingAnUnlockedSkinEquipsAndSavesIt()
    {
        Launch();
        // Both skins are unlocked first, so shiyong equips them rather than a purchase being
        // offered.
        Unlock("car2", "roadTail2");
        OpenShop();
        Click("skin_02_huan_02");
        Click("skin_02_shiyong");
        // A car is saved under car_config, and a road tail is saved under both road_config and
        // tail_config.
        Assert.Equal("car2", PlayerPrefs.GetString("car_config"));
        Assert.True(Shown("label_skin_02_used"));

        Click("btn_road_tail");
        Click("skin_02_huan_02");
        Click("skin_02_shiyong");
        Assert.Equal("road2", PlayerPrefs.GetString("road_config"));
        Assert.Equal("tail2", PlayerPrefs.GetString("tail_config"));
        // Once the shown road tail is equipped, shiyong is hidden.
        Assert.False(Shown("skin_02_shiyong"));
    }

    [Fact]
    public void BuyingAGoldSkinTakesTheGoldUnlocksAndShowsIt()
    {
        Launch();
        // 300 gold covers car2 at 100 and then the road tail, which takes the remaining 200.
        GameContext.Instance.gold_count = 300;
        OpenShop();
        Click("skin_02_huan_02");
        Assert.Equal("100", Label("label_skin_02_shiyong"));
        Click("skin_02_jinbi");
        Assert.Equal(200, GameContext.Instance.gold_count);
        // Row reads through a new Model, so this checks that the unlock was saved and not only set
        // in memory.
        Assert.True(Row<CarConfig>(c => c.id == "car2").unlock);
        // A purchase opens DlgNewSkinUnlock over the shop, with label_skin naming the skin just
        // bought.
        Assert.Equal("DlgNewSkinUnlock", UIManager.Instance.CurrentPage.name);
        Assert.Equal("car2", Label("label_skin"));
        Assert.True(Shown("skin_02_shiyong"));

        Click("btn_road_tail");
        Click("skin_02_huan_02");
        Click("skin_02_jinbi");
        Assert.Equal(0, GameContext.Instance.gold_count);
        RoadTailConfig bought = Row<RoadTailConfig>(r => r.id == "roadTail2");
        // A bought road tail is also saved with isCheck set.
        Assert.True(bought.unlock && bought.isCheck);
        Assert.Equal("roadTail2", Label("label_skin"));

        // Back to the shop, shown again without a close: a watched video pays once.
        UIManager.Instance.ClickBackKey();
        // The back key leaves the dialog and PageSkin becomes current again without having been
        // closed; the video-closed callback then takes gold from 0 to 50.
        Assert.Equal("PageSkin", UIManager.Instance.CurrentPage.name);
        Zenritix.Doodle.UnityHandler.Instance.onVideoClosed();
        Assert.Equal(50, GameContext.Instance.gold_count);
    }

    [Fact]
    public void BuyingWithTooLittleGoldIsRefused()
    {
        Launch();
        // 99 is one short of car2's price of 100, so no gold is taken, nothing unlocks, no dialog
        // opens and the buy button stays.
        GameContext.Instance.gold_count = 99;
        OpenShop();
        Click("skin_02_huan_02");
        Click("skin_02_jinbi");
        Assert.Equal(99, GameContext.Instance.gold_count);
        Assert.False(Model.GetCar("car2").unlock);
        Assert.Equal("PageSkin", UIManager.Instance.CurrentPage.name);
        Assert.True(Shown("skin_02_jinbi"));
    }

    [Fact]
    public void ACounterSkinShowsItsProgress()
    {
        Launch();
        // car3 needs 3 finished runs; at 2 the page shows progress in place of the buy or use
        // buttons.
        GameContext.Instance.level_finish_count = 2;
        OpenShop();
        Click("skin_02_huan_01");
        Assert.StartsWith("car3", DisplayedCar());
        Assert.False(Shown("skin_02_jinbi") || Shown("skin_02_shiyong"));
        Assert.Equal("Finish 3 runs", Label("label_skin_02_xuetiao"));
        Assert.Equal("2/3", Label("label_skin_02_xuetiao_count"));
        // The bar's width is 0.95 times the fraction done: 0.95 × 2/3 ≈ 0.633, compared to three
        // decimals.
        Assert.Equal(0.95f * 2 / 3, NGUIHost.FindActive("skin_02_xuetiao_02").GetComponent<UIStretch>().relativeSize.x, 3);

        Click("btn_road_tail");
        // Stepping back from road 1 wraps to road 3, whose own counter reads 0 of 2; at zero the
        // bar object is not shown.
        Click("skin_02_huan_01");
        Assert.Equal("0/2", Label("label_skin_02_xuetiao_count"));
        Assert.False(Shown("skin_02_xuetiao_02"));
    }

    [Fact]
    public void ACounterReachingUnlockCountUnlocksTheSkinOnceAndShowsIt()
    {
        Launch();
        // Setting the count alone triggers the unlock: the saved car3 row is unlocked at 3, and
        // raising it to 4 must not bring a second unlock.
        GameContext.Instance.level_finish_count = 2;
        Assert.False(Model.GetCar("car3").unlock);
        GameContext.Instance.level_finish_count = 3;
        Assert.True(Row<CarConfig>(c => c.id == "car3").unlock);
        GameContext.Instance.level_finish_count = 4;

        // The first call reports a pending reward and the second reports none, so the unlock
        // dialog comes once, about 0.6 seconds later.
        Assert.True(RewardManager.Instance.ShowRewardDelay());
        Assert.False(RewardManager.Instance.ShowRewardDelay());
        Wait(0.6f);
        Assert.Equal("DlgNewSkinUnlock", UIManager.Instance.CurrentPage.name);
        Assert.Equal("car3", Label("label_skin"));
    }

    [Fact]
    public void EquippedSkinsRebuildTheCarRoadsAndTail()
    {
        Launch();
        GameManager game = GameManager.Instance;
        // The transform is taken before the change to show that the same car object receives the
        // new parts.
        Transform carTrans = game.Car.apperance.carTrans;
        GameContext.Instance.car_config = "car2";
        // After one frame there are three car_ pools, each on the car2 prefab path, and one child
        // of carTrans for each of blue, red and yellow.
        EngineHost.Frame();
        ObjectPool[] pools = UnityEngine.Object.FindSceneObjectsOfType(typeof(ObjectPool)).Cast<ObjectPool>().Where(p => p.goName.StartsWith("car_")).ToArray();
        Assert.Equal(3, pools.Length);
        Assert.All(pools, p => Assert.Equal("Prefabs/Car/car2", p.path));
        Assert.Equal(new[] { "car_blue", "car_red", "car_yellow" }, Enumerable.Range(0, carTrans.childCount).Select(i => carTrans.GetChild(i).name).Where(n => n.StartsWith("car_")).OrderBy(n => n));

        GameContext.Instance.road_config = "road2";
        // A road change applies without a frame, both to each loaded map's road and to every
        // duanqiao_1 object in the scene.
        Assert.All(game.currentGameMode.loadedMap, m => Assert.Equal("Materials/road2", m.Road.GetComponent<Renderer>().sharedMaterial.name));
        GameObject[] bridges = UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "duanqiao_1").ToArray();
        Assert.NotEmpty(bridges);
        Assert.All(bridges, b => Assert.Equal("Materials/road2", b.GetComponentInChildren<Renderer>().sharedMaterial.name));

        GameContext.Instance.tail_config = "tail2";
        // The new tail follows the car's transform, and tail1 is no longer active.
        EngineHost.Frame();
        Tail tail = NGUIHost.FindActive("tail2").GetComponent<Tail>();
        Assert.Same(carTrans, tail.target);
        Assert.Null(NGUIHost.FindActive("tail1"));
    }

    [Fact]
    public void ASwipeOnTheBackgroundPagesOncePastTheDragWidthInOneDirection()
    {
        Launch();
        OpenShop();
        // dragWidth 50 on an 800-wide reference: 55.6 screen units at 720.
        NGUIHost.Press("skin_02_beijing", true);
        NGUIHost.Drag("skin_02_beijing", new Vector2(-40, 0));
        NGUIHost.Drag("skin_02_beijing", new Vector2(30, 0));
        NGUIHost.Drag("skin_02_beijing", new Vector2(-40, 0));
        Assert.Equal("1/3", Label("label_skin_02_shuliang"));
        NGUIHost.Drag("skin_02_beijing", new Vector2(-20, 0));
        Assert.Equal("2/3", Label("label_skin_02_shuliang"));
        // Past the width again within the same press, but a press pages once.
        NGUIHost.Drag("skin_02_beijing", new Vector2(-50, 0));
        Assert.Equal("2/3", Label("label_skin_02_shuliang"));
        // A new press allows paging again; +60 passes 55.6 the other way, going from 2/3 back to
        // 1/3.
        NGUIHost.Press("skin_02_beijing", true);
        NGUIHost.Drag("skin_02_beijing", new Vector2(60, 0));
        Assert.Equal("1/3", Label("label_skin_02_shuliang"));
    }

    [Fact]
    public void TabsKeepTheirPlaceAndBackRunsTheCarOffToPageMain()
    {
        Launch();
        OpenShop();
        Click("skin_02_huan_02");
        // Switching tabs keeps each tab's position, so the car tab is still at 2/3.
        Click("btn_car");
        Assert.Equal("2/3", Label("label_skin_02_shuliang"));
        Click("btn_road_tail");
        Click("btn_car");
        Assert.Equal("2/3", Label("label_skin_02_shuliang"));

        // While the car leaves, the page shows the equipped car1 and ignores paging; after about
        // 1.1 seconds PageMain is current and the skin camera is off.
        UIManager.Instance.ClickBackKey();
        EngineHost.Frame();
        Assert.StartsWith("car1", DisplayedCar());
        Click("skin_02_huan_02");
        Assert.StartsWith("car1", DisplayedCar());
        Wait(1.1f);
        Assert.Equal("PageMain", UIManager.Instance.CurrentPage.name);
        Assert.False(GameObject.Find("SkinCamera").GetComponent<Camera>().enabled);

        OpenShop();
        // Reopening starts on the equipped car at 1/3, not where the car tab was left.
        Assert.Equal("1/3", Label("label_skin_02_shuliang"));
    }

    [Fact]
    public void BackFromTheRoadTabGoesToPageMainWithoutTheShopsFixedForms()
    {
        Launch();
        OpenShop();
        Click("btn_road_tail");
        // From the road tab, back reaches PageMain at once, with no wait, and closes the shop's
        // three fixed forms.
        UIManager.Instance.ClickBackKey();
        Assert.Equal("PageMain", UIManager.Instance.CurrentPage.name);
        Assert.False(Shown("FixedCoin") || Shown("FixedBtnBack") || Shown("FixedSkinNavi"));
    }
}
