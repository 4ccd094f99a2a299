/*
 * Builds one piece's items from pools: LoadLevel takes each listed item from ResourcesMgr by name
 * and path, parents it here at its stored local position and records it. ReleaseItems gives every
 * recorded object back to the pool and empties the record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenritix.Unity.GameObjects;

/// <summary>
/// One word-level piece, roadLength long, whose items are pooled objects placed along it.
/// </summary>
public class CollectLevel : MonoBehaviour
{
    [Serializable]
    public class Item
    {
        public string name;
        public string path;
        public Vector3 position;
    }

    public float roadLength = 100;
    public List<Item> items = new List<Item>();
    /// <summary>
    /// Only what LoadLevel took, so ReleaseItems returns exactly those objects.
    /// </summary>
    List<GameObject> loaded = new List<GameObject>();

    public void LoadLevel()
    {
        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = ResourcesMgr.Instance.GetObj(items[i].name, items[i].path, true);
            go.transform.SetParent(transform);
            go.transform.localPosition = items[i].position;
            loaded.Add(go);
        }
    }

    public void ReleaseItems()
    {
        for (int i = 0; i < loaded.Count; i++)
        {
            ResourcesMgr.Instance.ReleaseObj(loaded[i]);
        }
        loaded.Clear();
    }
}
