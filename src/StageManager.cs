/*
 * Builds and recycles the chain of road maps for a run, reachable through a static Instance set in
 * Awake. PreInitiateMap spawns two random map prefabs, puts the player on the first road, starts
 * it unless the game came from launch, and sets a blue theme. GenerateMap places each new map
 * after the last one through AbsGameModeController.AddMapToLast, then preloads its level section
 * either at once or after a delay. GetNextMap drops the front map, destroys it half a second later
 * and returns the new front.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Control;
using Zenritix;
using Zenritix.Unity;
using game.mode;
using Game;

public class StageManager : MonoBehaviour
{
    public static StageManager Instance;
    public GameObject[] mapPrefab;
    public CarManager player;
    private bool isFirstMap = true;
    
    [HideInInspector]
    public LinkedList<Map> loadedMap = new LinkedList<Map>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // When the game came from launch, the map is not built here.
        if (!GlobalData.Instance.isFromLaunch)
            PreInitiateMap();
    }

    #region Map生成相关函数

    public void PreInitiateMap()
    {
        GenerateMap();
        // Two maps are spawned so the road after the current one already exists when the car
        // reaches the end.
        GenerateMap();
        if (player)
        {
            player.CurSplineComputer = loadedMap.First.Value.Road;
            player.follower.SetDistance(10);

            if (!GlobalData.Instance.isFromLaunch)
            {
                player.follower.autoFollow = true;
                player.Play();
            }

            ColorState state = ColorState.BLUE;
            SingletonScript<ColorThemeManager>.Instance.SetTheme(state);
            SingletonScript<GameManager>.Instance.Car.apperance.ChangeColorState(state);
        }
    }

    public void GenerateMap()
    {
        // Random.Range with integers excludes the upper bound, so every prefab index from 0 to
        // Length-1 can be picked; an empty array throws.
        GameObject obj = Instantiate(mapPrefab[UnityEngine.Random.Range(0, mapPrefab.Length)], Vector3.zero, Quaternion.identity) as GameObject;
        obj.SetActiveRecursively(true);
        // The whole hierarchy goes to the "map" layer first and then only the road is moved to
        // "up"; swapping these two steps would leave the road on "map".
        NGUITools.SetLayer(obj, LayerMask.NameToLayer("map"));

        LevelSection levelSection = obj.GetComponentInChildren<LevelSection>();
        Map map = obj.GetComponent<Map>();
        map.Road.gameObject.layer = LayerMask.NameToLayer("up");

        AbsGameModeController.AddMapToLast(loadedMap, map);

        if (isFirstMap)
        {
            isFirstMap = false;
            // Only the first map preloads immediately; later maps wait for PreLoadLevel, which
            // delays their preload by five frames plus two seconds.
            levelSection.PreLoad();
        }
        else
        {
            StartCoroutine(PreLoadLevel(levelSection));
        }
    }


    IEnumerator PreLoadLevel(LevelSection section)
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return new WaitForSeconds(2);
        section.PreLoad();
    }

    public Map GetNextMap()
    {
        // The coroutine holds the GameObject itself, so the list node can be removed at once while
        // the object lives on for another half second.
        StartCoroutine(DestoryMapC(loadedMap.First.Value.gameObject));
        loadedMap.RemoveFirst();
        // There must be at least two maps, or First is null after the removal and this throws.
        return loadedMap.First.Value;
    }

    IEnumerator DestoryMapC(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        LevelSection levelSection = obj.GetComponentInChildren<LevelSection>();
        levelSection.ReleaseAllBarrierItems();
        Destroy(obj);
    }

    public void SetMapColor(Vector3 buildingScale, Color roadColor)
    {
        // Only the maps loaded now are recolored; maps spawned later keep their prefab colors.
        foreach (Map map in loadedMap)
        {
            LevelSection levelSection = map.GetComponentInChildren<LevelSection>();
            levelSection.SetBuildingColor(buildingScale);
            levelSection.SetRoadColor(roadColor);
        }
    }

    #endregion
}
