/*
 * Build clears the host world and the game's Singleton<> instances, and points persistent data at
 * the given folder. It then creates each manager and the car. Objects that need inspector
 * references are made inactive, wired and only then activated, so Unity's Awake and OnEnable of
 * their components see those fields already set. Launch then steps frames until MainLoadingHelper
 * reports that loading has finished. Build must run first, with fromLaunch true so that a Launcher
 * exists, before Launch is called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Car;
using Control;
using game.mode;
using Game;
using UnityEngine;
using Zenritix.Doodle;
using Zenritix.Unity.GameObjects;
using Zenritix.Unity.UI;

/// <summary>
/// The playing scene, built in code as the scene file would hold it: the car, the camera, the
/// managers and their inspector wiring. With the launch, the Launcher comes first, as the launch
/// scene runs before the playing scene.
/// </summary>
public static class PlayingScene
{
    /// <summary>
    /// Prefab names under Resources/Prefabs/Level; the one loaded array is shared by all three mode
    /// controllers and the StageManager.
    /// </summary>
    public static readonly string[] Sections = { "L3_straight", "L3_curve", "L4_straight", "L4_curve" };

    /// <summary>
    /// An empty world and fresh plain singletons, as a new start of the program has, on the data
    /// folder given; then the scene.
    /// </summary>
    public static void Build(string dataDir, bool fromLaunch)
    {
        EngineHost.Reset();
        ResetPlainSingletons();
        // The folder is created before persistentDataPath points at it, and the level name is set
        // before any component of this scene exists.
        System.IO.Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        Application.loadedLevelName = brinenor.scene.SceneName.main;

        if (fromLaunch)
            new GameObject("_Launcher").AddComponent<Launcher>();

        // Resources.Load gives null for a prefab that is not found, so a wrong name leaves a null
        // entry in the array rather than failing here.
        GameObject[] sections = Array.ConvertAll(Sections, s => Resources.Load<GameObject>("Prefabs/Level/" + s));

        // loadJsonPool is assigned while the object is inactive, so the ResourcesMgr already has
        // it when activation starts the component.
        GameObject resources = Inactive("_ResourcesMgr");
        ResourcesMgr mgr = resources.AddComponent<ResourcesMgr>();
        mgr.loadJsonPool = resources.AddComponent<LoadCarConfig>();
        resources.SetActive(true);
        new GameObject("_GameModel").AddComponent<GameModel>();

        // The car stays inactive until MyFollower, CarApperance and CarManager hold their
        // transform references; CarTrans and the camera are children, so they move with the car.
        GameObject car = Inactive("Car");
        car.tag = "Car";
        GameObject carTrans = Child(car, "CarTrans");
        GameObject camera = Child(car, "Main Camera");
        camera.tag = "MainCamera";
        // In car space the camera sits 4 up and 8 behind, with a vertical field of view of 50
        // degrees.
        camera.transform.localPosition = new Vector3(0, 4, -8);
        camera.AddComponent<Camera>().fieldOfView = 50;
        Child(car, "Light").AddComponent<Light>();
        MyFollower follower = car.AddComponent<MyFollower>();
        follower.carTrans = carTrans.transform;
        CarApperance apperance = car.AddComponent<CarApperance>();
        apperance.carTrans = carTrans.transform;
        apperance.mainCamera = camera.transform;
        car.AddComponent<CarBlink>();
        car.AddComponent<CarBehavior>();
        CarManager carManager = car.AddComponent<CarManager>();
        carManager.carTrans = carTrans.transform;
        car.SetActive(true);

        new GameObject("_UIManager").AddComponent<GameUIManager>();
        new GameObject("_GameManager").AddComponent<GameManager>();

        GameObject sound = Inactive("_SoundManager");
        List<string> clips = new List<string>();
        // Every public static string field of SoundURL is taken as a clip name, so a new field
        // gets its AudioSource here without this list changing.
        foreach (FieldInfo f in typeof(SoundURL).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (f.FieldType == typeof(string))
                clips.Add((string)f.GetValue(null));
        // Per colour there is one change clip and seven score clips (fx_red1 to fx_red7), so the
        // three colours add 24 names to the SoundURL ones.
        foreach (string colour in new[] { "red", "blue", "yellow" })
        {
            clips.Add("fx_change_" + colour); // SoundURL.GetChangeURL
            for (int i = 1; i <= 7; i++)
                clips.Add("fx_" + colour + i); // SoundManager.GetScoreSound
        }
        foreach (string clip in clips)
        {
            // Each clip gets its own child AudioSource named after it; SoundManager is added only
            // after all of them exist, and the object is activated last.
            AudioSource source = Child(sound, clip).AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sounds/" + clip);
            source.loop = clip == SoundURL.BGM_MAIN; // the music loops
        }
        sound.AddComponent<SoundManager>();
        sound.SetActive(true);

        // A separate stage at x = 1000, far from the track; SkinCamera looks at Tails, 10 units
        // ahead, and is disabled, so it does not draw to the screen every frame.
        GameObject skinStage = new GameObject("SkinStage");
        skinStage.transform.position = new Vector3(1000, 0, 0);
        GameObject skinCamera = Child(skinStage, "SkinCamera");
        skinCamera.tag = "SkinCamera";
        skinCamera.AddComponent<Camera>().enabled = false;
        GameObject tails = Child(skinStage, "Tails");
        tails.transform.localPosition = new Vector3(0, 0, 10);

        GameObject tailSkins = Inactive("_TailSkinManager");
        TailSkinManager tailSkinManager = tailSkins.AddComponent<TailSkinManager>();
        tailSkinManager.tailsTran = tails.transform;
        tailSkinManager.skinCamera = skinCamera.GetComponent<Camera>();
        tailSkins.AddComponent<TailAnimation>();
        tailSkins.SetActive(true);

        GameObject light = Inactive("_LightManager");
        // The skin light is a child of the skin camera, so it keeps its place relative to that
        // camera.
        light.AddComponent<LightManager>().skinCarLight = Child(skinCamera, "SkinLight").AddComponent<Light>();
        light.SetActive(true);

        new GameObject("_RewardManager").AddComponent<RewardManager>();
        new GameObject("_SpeedCarFingerInput").AddComponent<SpeedCar.FingerInput.SpeedCarFingerInput>();
        new GameObject("_UnityHandler").AddComponent<UnityHandler>();

        // Each mode gets an object of its own; the three of them receive the same array instance
        // as levelPrefabs.
        Mode<EndlessModeController>("_EndlessModeController").levelPrefabs = sections;
        Mode<ClassicModeController>("_ClassicModeController").levelPrefabs = sections;
        Mode<RaceModeController>("_RaceModeController").levelPrefabs = sections;

        // StageManager takes the CarManager as its player, so the car has to be built before this
        // step.
        GameObject stage = Inactive("_StageManager");
        StageManager stageManager = stage.AddComponent<StageManager>();
        stageManager.mapPrefab = sections;
        stageManager.player = carManager;
        stage.SetActive(true);

        new GameObject("_MainLoadingHelper").AddComponent<MainLoadingHelper>();
    }

    /// <summary>
    /// The launch after Build(.., true): frames until the loader has finished, 20 seconds at most,
    /// each followed by the loading page's progress if asked for. True once it has finished.
    /// </summary>
    public static bool Launch(Action<float> progress = null)
    {
        UISlider slider = null;
        // 60 * 20 = 1200 frames, which is 20 seconds at 60 frames a second; the loop stops early
        // once loading is finished, and the result is false if the budget runs out first.
        for (int frame = 0; frame < 60 * 20 && !MainLoadingHelper.Instance.isLoadingFinished; frame++)
        {
            EngineHost.Frame();
            if (progress == null) continue;
            // The slider is looked up once, after the first frame, with includeInactive true, so
            // it is found even while its object is hidden.
            slider = slider ?? UIManager.Instance.GetPage<FixedLoadingPage>().gameObject.GetComponentInChildren<UISlider>(true);
            progress(slider.value);
        }
        return MainLoadingHelper.Instance.isLoadingFinished;
    }

    static T Mode<T>(string name) where T : MonoBehaviour
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Components added to an inactive object wait for activation before Awake, which gives the
    /// caller time to set their fields.
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the child keeps its local values, so it starts at its
        // parent's origin and a later localPosition is relative to the parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The game's plain (non-component) singletons live in static fields; a new program start has
    /// none, so a rebuilt scene in the same process starts without them too.
    /// </summary>
    static void ResetPlainSingletons()
    {
        // Each type's base chain is walked to find a closed jalriNor.Cs.Singleton<T>. Each closed
        // generic type has its own static sInstance, so every T is cleared separately. Open
        // generic types are skipped because their static fields cannot be set.
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(jalriNor.Cs.Singleton<>))
                {
                    b.GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                    // A type has at most one such base, so the walk stops at the first match.
                    break;
                }
            }
        }
    }
}
