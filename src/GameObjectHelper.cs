/*
 * Static helpers, mostly extension methods on Transform and GameObject. They cover reparenting,
 * copying poses, measuring on the XZ plane, finding or deleting descendants by name, and setting
 * active state, layer or tag across a hierarchy. Others wire up NGUI buttons, sliders and fades.
 * getAllChildren is the shared base of the descendant searches: it returns every descendant,
 * inactive ones included, but never the root. FadeHide runs its steps on the TimeHandler singleton
 * and finishes later, while the other helpers act immediately.
 */
using System;
using jalriNor.Unity.GameObjects;

using Object = UnityEngine.Object;
using Zenritix.Unity;
using UnityEngine;
using brinenor.unity.@extension;
using Component = UnityEngine.Component;
using GameObject = UnityEngine.GameObject;


/// <summary>
/// 集合了一些游戏对象相关操作，用于简化操作
/// </summary>
public static class GameObjectHelper
{
    public static void SetParentZero(this Transform a, Transform p)
    {
        a.parent = p;
        a.ZeroLocalPosRot();
    }

    public static void SetPos2Rot(this Transform a, Transform b)
    {
        a.position = b.position;
        a.rotation = b.rotation;
    }

    public static void SetPos2Rot(this Transform a, Vector3 pos, Vector3 rot)
    {
        a.position = pos;
        a.eulerAngles = rot;
    }

    /// <summary>
    /// Distance on the XZ plane, ignoring height: positions (0,5,0) and (3,0,4) are 5 apart.
    /// </summary>
    public static float Dist2DFrom(this Transform a, Transform b)
    {
        return Vector2.Distance(new Vector2(a.position.x, a.position.z), new Vector2(b.position.x, b.position.z));
    }

    /// <summary>
    /// Distance from the world origin on the XZ plane: a position of (3,9,4) gives 5.
    /// </summary>
    public static float Magnitude2D(this Transform t)
    {
        return Mathf.Sqrt(t.position.x * t.position.x + t.position.z * t.position.z);
    }

    public static void print(string obj)
    {
        Zenritix.Debug.Debuger.Log(obj);
    }

    /// <summary>
    /// Every descendant except the root, inactive ones too; the root is always in
    /// GetComponentsInChildren's result.
    /// </summary>
    public static Transform[] getAllChildren(this Transform parent)
    {
        var all = parent.GetComponentsInChildren<Transform>(true);
        // The root appears exactly once in the search result, so one slot fewer is needed: a root
        // with 3 descendants gives 4 entries and an array of 3.
        Transform[] re = new Transform[all.Length - 1];

        int count = 0;
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != parent)
            {
                re[count++] = all[i];
            }
        }

        return re;
    }

    /// <summary>
    /// 清除自身的子对象
    /// </summary>
    /// <param name="p">物体</param>
    /// <param name="contains">如果子对象的名字包含关键词则删除</param>
    public static void ClearChildren(this Transform p, params string[] contains)
    {
        // The list is taken before anything is destroyed. Destroying a matched parent also removes
        // its children, and their stale entries then compare equal to null. With no keywords,
        // nothing matches and nothing is removed.
        var list = getAllChildren(p);

        for (int i = 0; i < list.Length; i++)
        {
            // Already destroyed with a matched parent.
            if (list[i] == null)
            {
                continue;
            }
            bool isMatch = false;
            foreach (var c in contains)
            {
                if (list[i].name.Contains(c))
                {
                    isMatch = true;
                    break;
                }

            }

            if (!isMatch)
            {
                continue;
            }

            GameObject.DestroyImmediate(list[i].gameObject);
        }

    }

    /// <summary>
    /// 从UI上查找对象
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    public static Transform FindFromAllChildren(Transform transform, string name)
    {
        // Returns the first descendant whose name equals name exactly, in hierarchy search order,
        // with transform itself excluded; it returns null when there is no match.
        var all = getAllChildren(transform);
        if (all == null)
        {
            return null;
        }
        foreach (Transform t in all)
        {
            if (t.name == name)
                return t;
        }
        return null;
    }

    //设置物体及其所有子物体为活动或隐藏状态
    public static void SetActiveAll(Transform root, bool active)
    {
        // The search result includes the root and inactive children, so every object in the
        // hierarchy is set.
        Transform[] childs = root.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in childs)
        {
            // Uses the old active property; children are set before the root, inactive ones too.
            child.gameObject.active = active;
        }

        root.gameObject.active = active;
    }

    public static void AddChild(Transform parent, Transform child)
    {
        // After reparenting, scale, position and rotation are reset, so the child sits exactly at
        // the parent's origin at unit scale.
        child.parent = parent;
        child.localScale = Vector3.one;
        child.localPosition = Vector3.zero;
        child.localEulerAngles = Vector3.zero;
    }

    public static void SetLayer(this Transform obj, int layer, bool isRecursive)
    {
        // Without recursion only this object changes; with it, every descendant does too, inactive
        // ones included.
        obj.gameObject.layer = layer;

        if (isRecursive == true)
        {
            Transform[] trans = obj.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; ++i)
            {
                if (trans[i] != null)
                    trans[i].gameObject.layer = layer;
            }
        }
    }

    public static void SetLayer(this GameObject obj, int layer, bool isRecursive)
    {
        obj.transform.SetLayer(layer, isRecursive);
    }

    public static void SetLayer(this Transform obj, string layerName, bool isRecursive)
    {
        // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
        obj.SetLayer(LayerMask.NameToLayer(layerName), isRecursive);
    }

    /// <summary>
    /// 设置tag (2015/3/18 add)
    /// </summary>
    public static void SetTag(this Transform obj, string tag, bool isRecursive)
    {
        obj.tag = tag;
        if (isRecursive == true)
        {
            // Like SetLayer, the recursive pass covers the root again and all inactive
            // descendants.
            Transform[] trans = obj.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < trans.Length; ++i)
            {
                if (trans[i] != null)
                    trans[i].tag = tag;
            }
        }
    }

    public static UIButton AddButtonScript(this GameObject obj, EventDelegate.Callback callback, BtnType type = BtnType.Normal, bool clearColor = false)
    {
        // Expects a UIWidget on obj, whose size sets the collider. EventDelegate.Set replaces any
        // click handlers already on the button rather than adding to them.
        var col = obj.GetComponentOrNew<BoxCollider>();
        var widget = obj.GetComponent<UIWidget>();
        widget.ResizeCollider();
        var btn = obj.GetComponentOrNew<UIButton>();
        EventDelegate.Set(btn.onClick, new EventDelegate.Callback(() =>
        {
            callback();
        }));
        var c = widget.color;
        if (clearColor)
        {
            // Setting every state colour to the widget's current colour stops the button from
            // tinting on hover, press or disable.
            btn.disabledColor = btn.pressed = btn.hover = btn.defaultColor = c;
        }
        return btn;
    }

    public static void SendMessageToSceneObjects(Type type, string method)
    {
        // Each scene object of the given type receives the message, whether it is a component or a
        // GameObject; other kinds are skipped.
        foreach (var a in Object.FindSceneObjectsOfType(type))
        {
            if (a is Component)
                ((Component)a).SendMessage(method);
            else if (a is GameObject)
                ((GameObject)a).SendMessage(method);
        }
    }

    public static void SetActive(this Transform obj, bool active, Action onFinished = null)
    {
        // The callback runs at once, after the whole hierarchy has been switched.
        obj.gameObject.SetActiveRecursively(active);
        if (onFinished != null)
            onFinished();
    }

    public static void FadeHide(this Transform obj, Action onFinished = null)
    {
        // Only sprites active at the start are collected, and the same array is used for the whole
        // fade.
        var sprites = obj.GetComponentsInChildren<UISprite>();
        SingletonScript<Util.TimeHandler>.Instance.Default.Schedule(0.02f, 50,
            (time, totTime) =>
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                var c = sprites[i].color;
                // Alpha falls linearly from 1 to 0 as time approaches totTime: at time 0.25 of 1
                // it is 0.75.
                c.a = (totTime - time) * 1f / totTime;
                sprites[i].color = c;
            }
        }, null,
            () =>
            {
                // Alpha is restored to 1 before deactivating, so the sprites are fully visible the
                // next time the object is shown.
                for (int i = 0; i < sprites.Length; i++)
                {
                    var c = sprites[i].color;
                    c.a = 1;
                    sprites[i].color = c;
                }
                obj.gameObject.SetActiveRecursively(false);
                if (onFinished != null)
                    onFinished();
            });
    }

    public static UIButton AddButtonScriptInChild(this Transform obj, string path, EventDelegate.Callback callback,
                                                  BtnType type = BtnType.Normal,
                                                  bool clearColor = false)
    {
        var child = obj.Find(path);
        if (child != null)
        {
            // The child is switched on while the button is set up, then switched off again, so it
            // ends up hidden whatever its state was before. A missing path returns null.
            child.SetActive(true);
            NGUITools.SetActive(child.gameObject, true);
            var btn = child.gameObject.AddButtonScript(callback, type, clearColor);
            child.SetActive(false);
            return btn;
        }
        return null;
    }

    public static UISlider AddSlider(this Transform t)
    {
        var slider = t.gameObject.GetComponentOrNew<UISlider>();
        // The slider's foreground is the widget on the same transform.
        slider.foregroundWidget = t.GetComponent<UIWidget>();
        return slider;
    }

    public static void UIHide(this GameObject t)
    {
        UIHide(t.transform);
    }

    public static void UIShow(this Transform t)
    {
        // Activates t's whole hierarchy, then each ancestor up to the root, so t becomes visible
        // even under inactive parents; the ancestors' other children are left as they were.
        t.gameObject.SetActiveRecursively(true);

        Transform parent = t.parent;
        while (parent != null)
        {
            parent.gameObject.SetActive(true);
            parent = parent.parent;
        }
    }

    public static void UIHide(this Transform t)
    {
        // Only t's own hierarchy is deactivated; its ancestors are left as they were.
        t.gameObject.SetActiveRecursively(false);
    }

    public static void UIShow(this GameObject t)
    {
        UIShow(t.transform);
    }

    public enum BtnType
    {
        Normal,
        Back,
        SwitchPage,
        SwitchItem,
        Play,
        Locked,
        None
    }
}
