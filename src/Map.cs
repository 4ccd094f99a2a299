/*
 * Wraps one road segment prefab. Its spline road and level section come from the serialized
 * fields, or from a search of its children the first time either is needed. Callers use it to
 * reskin the road from a road config, deactivate the whole object, or release its barrier items
 * and pooled object before it is destroyed.
 */
using UnityEngine;
using Dreamteck.Splines;
using Zenritix.Unity;
using jalriNor.Excel;
using jalriNor.Cs;

public class Map : MonoBehaviour
{
    [SerializeField]
    SplineComputer road;
    [SerializeField]
    LevelSection levelSection;

    public Transform mountains;
    GameObject cullFrontRoad;

    /// <summary>
    /// If the serialized field is empty, this uses the first LevelSection on this object or its
    /// children and caches it in the field, so later reads skip the search.
    /// </summary>
    public LevelSection LevelSection
    {
        get
        {
            if (levelSection == null)
            {
                levelSection = GetComponentInChildren<LevelSection>();
            }
            return levelSection;
        }
    }

    /// <summary>
    /// Same lazy lookup as LevelSection, for the first SplineComputer in the hierarchy.
    /// </summary>
    public SplineComputer Road
    {
        get
        {
            if (road == null)
            {
                road = GetComponentInChildren<SplineComputer>();
            }
            return road;
        }
    }

    /// <summary>
    /// Resolving both references here means SetRoadSkin and Release, which read the fields
    /// directly, see them once Awake has run.
    /// </summary>
    void Awake()
    {
        if (road == null)
        {
            road = GetComponentInChildren<SplineComputer>();
        }
        if (levelSection == null)
        {
            levelSection = GetComponentInChildren<LevelSection>();
        }
    }

    public LevelSection GetLevelSection()
    {
        if (levelSection == null)
        {
            levelSection = GetComponentInChildren<LevelSection>();
        }
        return levelSection;
    }

    public void SetRoadSkin(string id)
    {
        // The road config of the given id. Its material is set as shared on the road renderer and
        // passed to the level section.
        RoadConfig config = SingletonScript<GameModel>.Instance.GetRoad(id);
        Renderer rd = Road.GetComponent<Renderer>();
        Material mtl = SingletonScript<Zenritix.Unity.GameObjects.ResourcesMgr>.Instance.LoadRes<Material>(config.mPath, false);
        // Assigning sharedMaterial changes the material asset the renderer uses without making a
        // per-renderer copy.
        rd.sharedMaterial = mtl;
        levelSection.SetRoadSkin(mtl);
    }

    public void Disable()
    {
        transform.gameObject.SetActiveRecursively(false);
    }

    public void Release()
    {
        levelSection.ReleaseAllBarrierItems();
        Zenritix.Unity.SingletonScript<Zenritix.Unity.GameObjects.ResourcesMgr>.Instance.ReleaseObj(cullFrontRoad);
    }

    public void Init()
    {
    }
}
