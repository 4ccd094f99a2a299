/*
 * Builds a long road out of level prefabs. The comma-separated id list is loaded roadRatio times
 * in order, and each copy is parented here. The copies are then placed end to end along local Z,
 * each at the sum of the roadLength of every copy before it. LoadLevels loads every copy, and
 * Restart releases the items of each copy before loading them again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using Zenritix.Unity.GameObjects;

public class WordLevelManager : AbsLevelManager
{

    public string[] levelIds;
    public List<CollectLevel> wordLevels = new List<CollectLevel>();

    //城市道路长度
    int roadRatio = 5;

    /// <summary>
    /// Example: "a,b" with roadRatio 5 gives ten copies in the order a,b,a,b,… and the list is
    /// cleared first so repeated calls do not append.
    /// </summary>
    public void InitLevels(string levels)
    {
        wordLevels.Clear();

        levelIds = levels.Split(',');
        for (int r = 0; r < roadRatio; r++)
        {
            for (int i = 0; i < levelIds.Length; i++)
            {
                string levelId = levelIds[i];

                //进行克隆并设置位置
                var levelInfo = GameModel.Instance.GetLevel(levelId);
                GameObject go = ResourcesMgr.Instance.LoadGo(levelInfo.path1);
                go.transform.SetParent(this.transform);
                go.transform.localPosition = Vector3.zero;
                wordLevels.Add(go.GetComponent<CollectLevel>());
            }
        }

        // Starts at 1 because the first copy stays at the zero position set above.
        for (int i = 1; i < wordLevels.Count; i++)
        {
            wordLevels[i].transform.localPosition = new Vector3(0, 0, GetPosZ(i));

        }
        LoadLevels();
    }

    /// <summary>
    /// Sums lengths from the start on each call. Example: for lengths 10 and 20, index 2 sits at Z
    /// 30.
    /// </summary>
    private float GetPosZ(int index)
    {
        float distance = 0;
        for (int i = 0; i < index; i++)
        {
            distance += wordLevels[i].roadLength;
        }
        return distance;
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    public void LoadLevels()
    {
        for (int i = 0; i < wordLevels.Count; i++)
        {
            wordLevels[i].LoadLevel();
        }
    }

    /// <summary>
    /// Items are released before loading so each copy reloads from an empty state.
    /// </summary>
    public override void Restart()
    {
        base.Restart();
        Release();
        LoadLevels();

    }

    public override void Release()
    {
        for (int i = 0; i < wordLevels.Count; i++)
        {
            wordLevels[i].ReleaseItems();
        }

    }

    /// <summary>
    /// Always reports false and leaves the copies unchanged.
    /// </summary>
    public override bool ChangeSpline()
    {
        for (int i = 0; i < wordLevels.Count; i++)
        {
        }
        return false;
    }

    public override void ResetSpline()
    {
    }
}
