using UnityEngine;
using jalriNor.Excel;
using Zenritix.Unity.GameObjects;

/// <summary>
/// The skin shop's road on show, drawn with the chosen road's material.
/// </summary>
public class DisplayRoad : MonoBehaviour
{
    public void LoadRoad(RoadConfig config)
    {
        GetComponent<Renderer>().sharedMaterial = ResourcesMgr.Instance.LoadRes<Material>(config.mPath, false);
    }
}
