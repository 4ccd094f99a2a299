/*
 * Drives the CollectLevel components already found among this object's children, instead of
 * loading them from level ids. Awake gathers them, Start loads each one, and Restart releases
 * every level's items before loading all of them again.
 */
using Zenritix.Debug;
using Zenritix.Unity;
using UnityEngine;

public class WordLevelTest : AbsLevelManager {

	public CollectLevel[] CollectLevels;
    private void Start() {
        for (int i = 0; i < CollectLevels.Length; i++) {
            CollectLevels[i].LoadLevel();
        }
    }

    public override void Awake() {
        base.Awake();
        // Unity's default search includes this object itself but skips inactive children.
        CollectLevels = GetComponentsInChildren<CollectLevel>();
        if (CollectLevels.Length <= 0)
        {
            Debuger.LogError("There is no script WordLevel");
        }
    }

	private void Update () {
		
	}

    /// <summary>
    /// Adds up roadLength across all found levels.
    /// </summary>
    private float GetLevelLength() {
        float levelLength = 0;
        for (int i = 0; i < CollectLevels.Length; i++) {
            levelLength += CollectLevels[i].roadLength;
        }
        return levelLength;
    }

    public override void Restart()
    {
        base.Restart();
        for (int i = 0; i < CollectLevels.Length; i++)
        {
            CollectLevels[i].ReleaseItems();
        }
        for (int i = 0; i < CollectLevels.Length; i++)
        {
            CollectLevels[i].LoadLevel();
        }

    }

    public override void Release()
    {

    }

    /// <summary>
    /// Restarts the game through GameManager and then reports false, without changing any spline.
    /// </summary>
    public override bool ChangeSpline()
    {
        for (int i = 0; i < CollectLevels.Length; i++) {

        }
        SingletonScript<Control.GameManager>.Instance.ReStart();
        return false;
    }

    public override void ResetSpline()
    {
    }
}
