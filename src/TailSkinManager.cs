/*
 * Shows tail skins in a preview strip. LoadTailSkins reads every TailConfig and orders unlocked
 * entries first, then by ascending sort. It releases the previous preview objects and spawns one
 * per config under tailsTran, 10 units apart on x. skinCamera selects a skin by its x position:
 * NextSkin and PreSkin step by 10, ShowSkin jumps to index * 10, and ShowTail does the same after
 * looking up the index by id. Start must have run before ShowSkins or Enable, because they use the
 * cached TailAnimation.
 */
using System;
using System.Collections.Generic;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using UI;
using UnityEngine;
using jalriNor.Excel;

public class TailSkinManager : SingletonScript<TailSkinManager> {
    private List<TailConfig> tailConfigs = new List<TailConfig>();
    public Transform tailsTran;
    public Camera skinCamera;
    private TailAnimation tailAnimation;
    private bool isInitColor = false;

    void Start() {
		LoadTailSkins();
        // Cached after loading. Only the enable and disable methods use it.
        tailAnimation = GetComponent<TailAnimation>();
    }

    public void LoadTailSkins() {
        tailConfigs = GameModel.Instance.model.SelectAll<TailConfig>();
        // An unlocked tail always sorts before a locked one. Within each group a lower sort value
        // comes first, for example sort 1 before sort 3.
        tailConfigs.Sort((TailConfig tail1, TailConfig tail2) => {
            if (tail1.unlock && !tail2.unlock) {
                return -1;
            } else if (!tail1.unlock && tail2.unlock) {
                return 1;
            }
            return tail1.sort - tail2.sort;
        });
        // Previously spawned objects go back to the resource manager before the list is cleared,
        // and the colours are marked for reapplying.
        for (int i = 0; i < tails.Count; i++) {
            ResourcesMgr.Instance.ReleaseObj(tails[i]);
        }
        tails.Clear();
        isInitColor = false;
        for (int i = 0; i < tailConfigs.Count; i++) {
            GameObject tail = ResourcesMgr.Instance.GetObj(tailConfigs[i].uiPath);
            tail.transform.SetLayer("tail", true);
            tail.transform.parent = tailsTran;
            // The 10-unit spacing matches the camera steps below. Index 2 sits at x = 20.
            tail.transform.localPosition = new Vector3(i * 10, 0, 0);
            tail.transform.localRotation = Quaternion.identity;
            tail.transform.localScale = Vector3.one;
            tails.Add(tail);
        }
    }

    private List<GameObject> tails = new List<GameObject>();

    public void ShowSkins() {
        skinCamera.enabled = true;
        tailAnimation.enabled = true;
        GameObjectHelper.SetActive(tailsTran, true, null);
    }

    /// <summary>
    /// Only the camera is turned off here. The tails and their animation stay active, unlike in
    /// Disable.
    /// </summary>
    public void HideSkins() {
        skinCamera.enabled = false;
    }

    public void Enable() {
        tailAnimation.enabled = true;
        GameObjectHelper.SetActive(tailsTran, true, null);
    }

    public void Disable() {
        skinCamera.enabled = false;
        tailAnimation.enabled = false;
        GameObjectHelper.SetActive(tailsTran, false, null);
    }

    public void NextSkin() {
        // Translate without a space argument moves in the camera's own local axes.
        skinCamera.transform.Translate(10, 0, 0);
    }

    public void PreSkin() {
        skinCamera.transform.Translate(-10, 0, 0);
    }

    public void ShowSkin(int index) {
        // Index 3 puts the camera at local x = 30.
        skinCamera.transform.localPosition = new Vector3(index * 10, 0, 0);
    }

    public void ShowTail(string id, bool isLightColor) {
        // An id that matches no config leaves index at 0, so the first skin is shown.
        int index = 0;
        for (int i = 0; i < tailConfigs.Count; i++) {
            if (tailConfigs[i].id == id) {
                index = i;
                break;
            }
        }
        ShowSkin(index);

        // Colours are applied only on the first call after LoadTailSkins, so a later change of
        // isLightColor is not reflected until the next load.
        if (!isInitColor) {
            isInitColor = true;
            for (int i = 0; i < tails.Count; i++) {
                // Every spawned tail needs a UITailColor and a LineRenderer in its children. The
                // theme colours for its colour key become the line's start and end colours.
                UITailColor tail = tails[i].GetComponentInChildren<UITailColor>();
                LineRenderer line = tails[i].GetComponentInChildren<LineRenderer>();
                Color start = SingletonScript<ThemeColorConfig>.Instance.GetTailColorStart(tail.color, isLightColor);
                Color end = SingletonScript<ThemeColorConfig>.Instance.GetTailColorEnd(tail.color, isLightColor);
                line.SetColors(start, end);
            }
        }
    }

    /// <summary>
    /// Puts the camera back at local x = 0, which is the first skin's slot.
    /// </summary>
    public void Reset() {
        skinCamera.transform.localPosition = Vector3.zero;
    }
}
