// Stand-in for NGUI's UICamera input: the host clicks, presses or drags an active UI object by name, and the object's MonoBehaviours get OnPress/OnClick/OnDrag
using System;
using System.Reflection;
using UnityEngine;

public static class NGUIHost
{
    /// <summary>A tap: OnPress(true), OnPress(false), then OnClick, as UICamera sends them. False if no active object has that name.</summary>
    public static bool Click(string name)
    {
        var go = FindActive(name);
        if (go == null)
            return false;
        Send(go, "OnPress", true);
        Send(go, "OnPress", false);
        Send(go, "OnClick", null);
        return true;
    }

    public static bool Press(string name, bool down)
    {
        var go = FindActive(name);
        if (go != null)
            Send(go, "OnPress", down);
        return go != null;
    }

    public static bool Drag(string name, Vector2 delta)
    {
        var go = FindActive(name);
        if (go != null)
            Send(go, "OnDrag", delta);
        return go != null;
    }

    /// <summary>The active object with that name; of several, the one made last.</summary>
    public static GameObject FindActive(string name)
    {
        GameObject found = null;
        foreach (GameObject go in UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject)))
        {
            if (go != null && go.name == name && go.activeInHierarchy)
                found = go;
        }
        return found;
    }

    // Like SendMessage: each MonoBehaviour's method of that name (private or inherited) taking no argument or this one.
    static void Send(GameObject go, string method, object arg)
    {
        foreach (var mb in go.GetComponents<MonoBehaviour>())
        {
            for (var type = mb.GetType(); mb != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => x.Name == method && Fits(x.GetParameters(), arg));
                if (m != null)
                {
                    m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                    break;
                }
            }
        }
    }

    static bool Fits(ParameterInfo[] p, object arg)
    {
        return p.Length == 0 || (p.Length == 1 && arg != null && p[0].ParameterType.IsInstanceOfType(arg));
    }
}
