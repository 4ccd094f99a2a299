// Stand-in for NGUI: NGUITools (layers of a whole tree, activation, AddMissingComponent)
using UnityEngine;

public static class NGUITools
{
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        var t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        return comp;
    }
}
