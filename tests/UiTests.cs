/*
 * Test the UI manager's page stack and form loading, messages to forms, the timer, settings and
 * sound, the tutorial, the debug page, a second page manager with pages defined here, analytics
 * events and the console command runner. Most tests launch fully; the ones for form loading,
 * timers and the second manager only build the scene. Log swaps Console.Out so that Debug.Log
 * output can be searched, and Events keeps only the [Flurry] lines of that output. Time is driven
 * with Wait and RunUntil, the latter counting 60 frames per second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using brinenor.ui;
using Control;
using UI.UIForms;
using UnityEngine;
using Util;
using Xunit;
using Zenritix.Unity;
using Zenritix.Unity.UI;

/// <summary>The UI forms and their manager, messages, timers, settings and sound, tutorial, debug page, brinenor pages, analytics and the console.</summary>
public class UiTests : SceneTest
{
    static UIManager UI => UIManager.Instance;
    static GameManager Gm => GameManager.Instance;

    static bool Playing(string sound)
    {
        return SoundManager.Instance.IsPlaying(sound);
    }

    // What Debug.Log prints while the action runs.
    static string Log(Action action)
    {
        // Console.Out is restored in finally, so an action that throws does not leave later output
        // captured.
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    // The analytics events logged while the action runs, e.g. "Classic_enter {level=3}".
    static string[] Events(Action action)
    {
        // "[Flurry] " is 9 characters, so Substring(9) keeps the event and its values, and TrimEnd
        // drops the \r left by \r\n line ends.
        return Log(action).Split('\n').Where(l => l.StartsWith("[Flurry] ")).Select(l => l.Substring(9).TrimEnd('\r')).ToArray();
    }

    [Fact]
    public void PagesReplacePagesDialoguesStackAboveAndFixedFormsStayOutside()
    {
        Launch();
        BaseUIForm main = UI.CurrentPage;
        // Showing a page closes the current one and records it as LastPage, and the page's fixed
        // forms open alongside, outside the stack.
        PageSkin skin = UI.Show<PageSkin>("PageSkin");
        Assert.False(IsOpen("PageMain"));
        Assert.Same(skin, UI.CurrentPage);
        Assert.Same(main, skin.LastPage);
        Assert.True(IsOpen("FixedSkinNavi") && IsOpen("FixedCoin") && IsOpen("FixedBtnBack"));

        // A dialog opens over the page without closing it and becomes current; a second dialog
        // replaces the first while its LastPage still points at the page below.
        BaseUIForm unlock = UI.Show("DlgNewSkinUnlock");
        Assert.True(IsOpen("PageSkin"));
        Assert.False(IsOpen("FixedSkinNavi")); // PageSkin.OnBack
        Assert.Same(unlock, UI.CurrentPage);
        BaseUIForm pause = UI.Show("DlgPause");
        Assert.False(IsOpen("DlgNewSkinUnlock"));
        Assert.Same(skin, pause.LastPage);

        // A page shown over a dialog closes both; showing the same page again keeps its LastPage,
        // and showing a fixed form leaves the current page as it is.
        BaseUIForm challenge = UI.Show("PageChallenge");
        Assert.False(IsOpen("DlgPause") || IsOpen("PageSkin"));
        Assert.Same(skin, challenge.LastPage);
        UI.Show("PageChallenge");
        Assert.Same(skin, challenge.LastPage);
        UI.Show("FixedBtnPause");
        Assert.Same(challenge, UI.CurrentPage);

        // Last closes the current page and reopens LastPage with its fixed forms; Close on one
        // fixed form leaves the others open.
        UI.Last();
        Assert.False(IsOpen("PageChallenge"));
        Assert.True(IsOpen("PageSkin") && IsOpen("FixedSkinNavi"));
        Assert.Same(skin, UI.CurrentPage);
        UI.Close("FixedCoin");
        Assert.False(IsOpen("FixedCoin"));
        Assert.True(IsOpen("FixedBtnBack"));

        Game.GlobalData.Instance.frozeClick = true;
        // CloseAll clears the current page, closes the fixed forms too and resets frozeClick.
        UI.CloseAll();
        Assert.Null(UI.CurrentPage);
        Assert.False(Game.GlobalData.Instance.frozeClick);
        Assert.False(IsOpen("PageSkin") || IsOpen("FixedBtnBack") || IsOpen("FixedBtnPause"));
        UI.Show("PageMain");
        UI.Last(); // no page before it: stays
        Assert.True(IsOpen("PageMain"));
    }

    [Fact]
    public void GetPageLoadsAFormByItsClassNameAndAnUnknownNameGivesNull()
    {
        // The scene is only built, so no form is loaded yet: the name lookup finds nothing until
        // the typed GetPage loads FixedDebug, closed and under "Fixed", after which both lookups
        // return that instance.
        PlayingScene.Build(dataDir, false);
        Assert.Null(UI.GetPage("FixedDebug"));
        FixedDebug debug = UI.GetPage<FixedDebug>();
        Assert.Same(debug, UI.GetPage("FixedDebug"));
        Assert.Same(debug, UI.GetPage<FixedDebug>());
        Assert.Equal("Fixed", debug.transform.parent.name);
        Assert.True(debug.IsClose());

        string log = Log(() =>
        {
            // Unknown names give null rather than throwing, and each is named in the log, which
            // the asserts below check.
            Assert.Null(UI.Show("PageNowhere"));
            Assert.Null(UI.GetPage<TopCameraUIForm>());
            Assert.Null(Zenritix.Unity.GameObjects.ResourcesMgr.Instance.GetObj("Nowhere", "Prefabs/Nowhere"));
        });
        Assert.Contains("PageNowhere", log);
        Assert.Contains("TopCameraUIForm", log);
        Assert.Null(UI.CurrentPage);
    }

    [Fact]
    public void TransitShowsTheLoadingPageFillsItsSliderIn40StepsThenCloses()
    {
        Launch();
        FixedLoadingPage page = UI.GetPage<FixedLoadingPage>();
        UISlider slider = page.gameObject.GetComponentInChildren<UISlider>(true);
        bool shownAtStart = false, closedAtEnd = false;
        int finished = 0;
        // The first callback is checked at the start, with the loading page open and PageMain
        // closed; the second must run exactly once, at the end.
        page.Transit(() => shownAtStart = !page.IsClose() && !IsOpen("PageMain"), () =>
        {
            finished++;
            closedAtEnd = page.IsClose() && slider.value == 1;
        });
        Assert.True(shownAtStart);
        Assert.Null(UI.CurrentPage);

        // At 0.2 s the slider is between 0.3 and 0.7 and a whole number of 40ths, such as 0.425 =
        // 17/40; it completes by about 0.5 s.
        Wait(0.2f);
        Assert.InRange(slider.value, 0.3f, 0.7f);
        Assert.Equal(Math.Round(slider.value * 40), slider.value * 40, 3);
        Assert.Equal(0, finished);
        Wait(0.3f);
        Assert.Equal(1, finished);
        Assert.True(closedAtEnd);
    }

    [Fact]
    public void AFormReceivesTheMessagesSentToItsName()
    {
        Launch();
        UI.Show("PageSkin");
        Assert.NotNull(NGUIHost.FindActive("label_skin_02_used"));
        // The used label stays until a UseSkin message with id car2 reaches PageSkin.
        GameContext.Instance.car_config = "car2"; // not through the page
        Assert.NotNull(NGUIHost.FindActive("label_skin_02_used"));

        MessageCenter.SendMessage("UseSkin", new KeyValuesUpdate("id", "car2"));
        Assert.Null(NGUIHost.FindActive("label_skin_02_used"));
        Assert.NotNull(NGUIHost.FindActive("skin_02_shiyong"));
    }

    [Fact]
    public void ScheduleTicksTheGivenTimesThenFinishesAndACancelEndsIt()
    {
        PlayingScene.Build(dataDir, false);
        List<string> calls = new List<string>();
        // An interval of 0.01 s and a count of 5: each tick receives its number and the total,
        // followed by the cancel or the end callback.
        TimeHandler.Instance.Default.Schedule(0.01f, 5, (t, tot) => calls.Add(t + "/" + tot), () => calls.Add("cancel"), () => calls.Add("end"));
        EngineHost.Frame();
        EngineHost.Frame(); // 0.033 s: three ticks, one frame may cover two
        Assert.Equal(new[] { "1/5", "2/5", "3/5" }, calls);
        // By 0.5 s all five ticks and then end have run, and cancel never did.
        Wait(0.5f);
        Assert.Equal(new[] { "1/5", "2/5", "3/5", "4/5", "5/5", "end" }, calls);

        calls.Clear();
        ITimeEvent e = TimeHandler.Instance.Default.Schedule(0.01f, 5, (t, tot) => calls.Add(t + "/" + tot), () => calls.Add("cancel"), () => calls.Add("end"));
        EngineHost.Frame();
        // Cancelled after one frame (about 0.017 s, one tick), only cancel follows and no later
        // tick runs.
        e.Cancel();
        Wait(0.5f);
        Assert.Equal(new[] { "1/5", "cancel" }, calls);
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundsAndGameEventsPlayTheirSounds()
    {
        Launch();
        // With only this section, the bucket and gas positions noted below hold; the music starts
        // with the game, not before.
        OnlySection("L3_straight");
        Assert.False(Playing("m_bgm"));
        Gm.StartGame();
        Assert.True(Playing("m_bgm") && Playing("fx_start1"));

        RunUntil(() => GameContext.Instance.level_score == 1, 15); // the blue bucket at 40
        Assert.True(Playing("fx_blue1"));
        GameContext.Instance.setting_sound = false;
        RunUntil(() => GameContext.Instance.level_score == 2, 15); // gas at 55, bucket at 70
        Assert.False(Playing("fx_blue2") || Playing("fx_little_speedup"));

        // Music off stops bgm and OnContinue does not restart it; turning music on does not start
        // it by itself, only the next OnContinue does, and OnFail stops it.
        GameContext.Instance.setting_music = false;
        Assert.False(Playing("m_bgm"));
        Gm.OnContinue();
        Assert.False(Playing("m_bgm"));
        GameContext.Instance.setting_music = true;
        Assert.False(Playing("m_bgm"));
        Gm.OnContinue();
        Assert.True(Playing("m_bgm"));
        Gm.OnFail();
        Assert.False(Playing("m_bgm"));
    }

    [Fact]
    public void TutorBackgroundStartsTheRunAndArrowsShowUntilTheTutorialIsDone()
    {
        Launch();
        OnlySection("L3_straight");
        // The first bucket has an arrow while the tutorial is not finished.
        GameObject arrow = Gm.Car.curLevelSection.listBuckets[0].objArrow;
        Assert.True(arrow && arrow.activeInHierarchy);

        UI.Show("FixedTutor");
        // Clicking tutor_bg starts the run, closes FixedTutor and makes PageInGameEndless current.
        Assert.True(NGUIHost.Click("tutor_bg"));
        Assert.Equal("PageInGameEndless", UI.CurrentPage.name);
        Assert.False(IsOpen("FixedTutor"));
        Assert.True(Gm.Car.IsPlaying);
        RunUntil(() => Gm.Car.follower.curDistance > 45, 15);
        Assert.Equal(GameConfig.MAX_POS, arrow.transform.localPosition); // the car hit it

        // A failed run marks the tutorial finished, so the section entered again builds its first
        // bucket without an arrow.
        Gm.OnFail();
        Assert.True(GameContext.Instance.tutor_finished);
        OnlySection("L3_straight");
        Assert.Null(Gm.Car.curLevelSection.listBuckets[0].objArrow);
    }

    [Fact]
    public void DebugPageShowsTheSectionTheCarIsOn()
    {
        // The flag is reset in finally, so later tests start with it off.
        Release.openUIDebug = true;
        try
        {
            Launch();
            FixedDebug debug = UI.Show<FixedDebug>("FixedDebug");
            UILabel label = debug.GetComponentInChildren<UILabel>();
            LevelSection first = Gm.Car.curLevelSection;
            // The label shows the root name of the car's section without "(Clone)", a name from
            // the scene's section list, and FixedDebug does not become the current page.
            Assert.Equal(first.transform.root.name.Replace("(Clone)", ""), label.text);
            Assert.Contains(label.text, PlayingScene.Sections);
            Assert.Equal("PageMain", UI.CurrentPage.name);

            Gm.StartGame();
            RunUntil(() => Gm.Car.curLevelSection != first, 20);
            Assert.Equal(Gm.Car.curLevelSection.transform.root.name.Replace("(Clone)", ""), label.text);
        }
        finally
        {
            Release.openUIDebug = false;
        }
    }

    /// <summary>
    /// A minimal full-screen page on the TestPage prefab that keeps the object last clicked.
    /// </summary>
    class HomePage : AbsFullScreenPage
    {
        public GameObject clicked;
        public HomePage() : base(UILife.Local, false, "TestPage") { }
        protected override void OnInitiate() { }
        public override void OnClick(GameObject obj) { clicked = obj; }
    }

    class ShopPage : AbsFullScreenPage
    {
        public ShopPage() : base(UILife.Local, false, "TestPage") { }
        protected override void OnInitiate() { }
    }

    /// <summary>
    /// A dialog on the TestDialog prefab, closed by its btn_close child.
    /// </summary>
    class InfoDialog : AbsDialogPage
    {
        public InfoDialog() : base(UILife.Local, "TestDialog") { }
        protected override string ClosePath() { return "btn_close"; }
        protected override void OnInitiate() { }
    }

    [Fact]
    public void SdUIManagerShowsACallersPagesAndGoesBack()
    {
        PlayingScene.Build(dataDir, false);
        string root = Path.Combine(dataDir, "Resources"), old = Resources.Root;
        Directory.CreateDirectory(Path.Combine(root, "UI"));
        // The prefabs are written as JSON under a temporary Resources root, with a btn_ok carrying
        // NGUIClick and a btn_close sprite; they are loaded while Root points there, and Root is
        // restored before any page is shown.
        File.WriteAllText(Path.Combine(root, "UI/TestPage.json"), "{\"name\": \"TestPage\", \"components\": [{\"type\": \"UIPanel\"}], \"children\": [{\"name\": \"btn_ok\", \"components\": [{\"type\": \"brinenor.ui.NGUIClick\"}]}]}");
        File.WriteAllText(Path.Combine(root, "UI/TestDialog.json"), "{\"name\": \"TestDialog\", \"components\": [{\"type\": \"UIPanel\"}], \"children\": [{\"name\": \"btn_close\", \"components\": [{\"type\": \"UISprite\"}]}]}");
        Resources.Root = root;
        Resources.Load<GameObject>("UI/TestPage");
        Resources.Load<GameObject>("UI/TestDialog");
        Resources.Root = old;
        // The root holds the two parents that pages and dialogs are placed under.
        TTUIRoot ui = new GameObject("TTUIRoot").AddComponent<TTUIRoot>();
        ui.normalRoot = new GameObject("normal").transform;
        ui.popupRoot = new GameObject("popup").transform;
        SdUIManager pages = SdUIManager.Instance;

        // A page goes under normalRoot, and a click on btn_ok reaches its OnClick.
        HomePage home = pages.Show<HomePage>();
        Assert.True(home.IsShow);
        Assert.Same(ui.normalRoot, home.panelTrans.parent);
        Assert.True(NGUIHost.Click("btn_ok"));
        Assert.Equal("btn_ok", home.clicked.name);

        // A dialog leaves the page shown and goes under popupRoot at depth 200; btn_close hides
        // it, and the page stays current.
        InfoDialog info = pages.Show<InfoDialog>();
        Assert.True(home.IsShow && info.IsShow);
        Assert.Same(ui.popupRoot, info.panelTrans.parent);
        Assert.Equal(200, info.panel.depth);
        Assert.True(NGUIHost.Click("btn_close"));
        Assert.False(info.IsShow);
        Assert.Same(home, pages.CurrentPage);

        // A second full-screen page hides the first and records it; Last reverses that.
        ShopPage shop = pages.Show<ShopPage>();
        Assert.False(home.IsShow);
        Assert.Same(home, shop.LastPage);
        pages.Last();
        Assert.False(shop.IsShow);
        Assert.True(home.IsShow);
        Assert.Same(home, pages.CurrentPage);
    }

    [Fact]
    public void AFailALevelEnterAndAGoldSpendLogTheirEvents()
    {
        Launch();
        Gm.StartGame();
        Wait(1);
        string road = Gm.Car.curLevelSection.transform.root.name;
        // A fail logs a single event within 0.6 s, with road as the section's root name and circle
        // as level_circle, followed by the distance.
        string[] fail = Events(() => { Gm.OnFail(); Wait(0.6f); });
        Assert.StartsWith("Endless_fail {road=" + road + ", circle=" + GameContext.Instance.level_circle + ", distance=", Assert.Single(fail));

        GameContext.Instance.gold_count = 100;
        UI.Show("PageSkin");
        NGUIHost.Click("skin_02_huan_02");
        // With exactly 100 gold, buying car2 logs Gold_Spent last and leaves 0.
        Assert.Equal("Gold_Spent {id=car2}", Events(() => NGUIHost.Click("skin_02_jinbi")).Last());
        Assert.Equal(0, GameContext.Instance.gold_count);

        jalriNor.Excel.ClassicLevel level = GameModel.Instance.GetClassicLevel(1);
        // The first entry into a classic level logs first_enter and then enter; entering it again
        // logs only enter.
        Assert.Equal(new[] { "Classic_first_enter {level=" + level.name + "}", "Classic_enter {level=" + level.name + "}" }, Events(() => Gm.StartChallengeLevel(level)));
        Wait(0.5f);
        Assert.Equal(new[] { "Classic_enter {level=" + level.name + "}" }, Events(() => Gm.StartChallengeLevel(GameModel.Instance.GetClassicLevel(1))));
    }

    [Fact]
    public void ConsoleCommandsDriveTheGameAsTheReadmeShows()
    {
        // Launch must log no [Error]; the call command returns "ok" for a method and the value as
        // text for a member.
        string log = Log(Launch);
        Assert.DoesNotContain("[Error]", log);
        Assert.Contains("form PageMain", Program.Run("screen"));
        Assert.Equal("ok", Program.Run("call GameManager.StartGame()"));
        Assert.Equal("ok", Program.Run("wait 2"));
        Program.Run("press 0.5");
        Program.Run("move 0.55");
        Program.Run("wait 0.5");
        Program.Run("release");
        // A press at 0.5 moved to 0.55 and held for 0.5 s leaves the car's local x above 0.1.
        Assert.True(Gm.Car.carTrans.localPosition.x > 0.1f);
        int score = GameContext.Instance.level_score;
        Assert.True(score > 0);
        Assert.Equal(score.ToString(), Program.Run("call GameContext.level_score"));
        Assert.Equal("True", Program.Run("call GameManager.Car.IsPlaying"));
        Assert.Equal("ok", Program.Run("set GameContext.setting_music false"));
        Assert.False(GameContext.Instance.setting_music || Playing("m_bgm"));
        Assert.Equal("ok", Program.Run("set GameContext.tail_config tail2"));
        Assert.Equal("tail2", GameContext.Instance.tail_config);

        // screen lines read "form name:" followed by the labels, and a click on an unknown name
        // returns a message instead of throwing.
        Assert.StartsWith("PageSkin", Program.Run("call UIManager.Show(\"PageSkin\")"));
        Assert.Equal("ok", Program.Run("click skin_02_huan_02"));
        Assert.Contains("form PageSkin: CAR | 2/3", Program.Run("screen"));
        Assert.Equal("no active object btn_nowhere", Program.Run("click btn_nowhere"));
    }
}
