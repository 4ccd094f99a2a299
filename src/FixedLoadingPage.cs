/*
 * Full-screen loading page with a progress slider and an animated "LOADING" label. Awake finds the
 * child widgets and raises the panel depth to 1000 so the page draws above other panels. Show
 * resets all progress state, may take a new duration from its first message, runs the daily-bonus
 * update once per instance, and hides the banner; Close shows the banner again. Callers can feed
 * progress through UpdateProgress, or use Transit to run a short fake load between two callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenritix.Unity.UI;
using Util;
using jalriNor.Unity.GameObjects;
using Zenritix.Unity;

public class FixedLoadingPage : FixedUIForm {


    public override BaseUIForm LastPage{
        get{ return null; }
    }

    public UIStretch uiStretch;
    public UILabel lbProgress;

	float duration = 3;
	float time;
    float lbTime;
	int index;
	UISlider slider;

    UILabel lbLoading;
    string[] strLoading = new string[]{ "Loading.","Loading..","Loading..."};

    public override void Awake()
    {
        base.Awake();
        showBanner = false;
        gameObject.SetActiveRecursively(true);
        Type.showType = UIFormShowType.Normal;

        slider = gameObject.GetComponentInChildren<UISlider>();
        lbLoading = GameObjectTransformExtensions.FindChildRecursive(gameObject, "loading_lb").GetComponent<UILabel>();
        uiStretch = GameObjectTransformExtensions.FindChildRecursive(gameObject, "progress_value").GetComponent<UIStretch>();
        lbProgress = GameObjectTransformExtensions.FindChildRecursive(gameObject, "loading_lb").GetComponent<UILabel>();
		panel.depth = 1000;
    }

	private bool isFirst = true;

    public override void Show(params object[] messages)
    {
        base.Show(messages);
        if(messages.Length > 0){
            // The first message must be a boxed float; any other boxed type fails this cast.
            duration = (float)messages[0];
        }
        time = 0;
        lbTime = 0;
        index = 0;
        slider.value = 0;

        // This flag is per page instance, so the daily bonus update runs on the first Show only.
        if(isFirst){
            DataManager.Instance.UpdateDailyBonus();
            isFirst = false;
        }
		DoodlePlatform.SetBanner (false);
		
	}

    TimeAcc acc = new TimeAcc(0.5f,false);
    int idx = 0;

    public override void Close()
    {
        base.Close();
        DoodlePlatform.SetBanner (true);
    }

    public void UpdateProgress(float progress)
    {
        // Each call closes 10% of the remaining gap. From 0 toward 1 the slider reads 0.1, then
        // 0.19, then 0.271.
        slider.value = UnityEngine.Mathf.Lerp(slider.value, progress, 0.1f);
        if(acc.Update()){
            // The index is incremented before it wraps, so with three strings the label cycles 1,
            // 2, 0. The first tick shows "LOADING..".
            idx = ++idx % strLoading.Length;
            lbLoading.text = strLoading[idx].ToUpper();
        }
    }

    public void Transit(System.Action onStart,System.Action onFinished)
    {   
        UIManager.Instance.CloseAll();
        this.Show();
        // This local shadows the field, so Transit always lasts 0.4 seconds whatever Show
        // received.
        float duration = 0.4f;
        if(onStart != null){
            onStart();
        }
        // Ticks every 0.01 s for (int)(0.4/0.01) ticks, about 40, filling the slider as
        // tick/total. The final callback closes the page before running onFinished.
        TimeHandler.Instance.Default.Schedule(0.01f, (int)(duration / 0.01f), (int time, int totTime) => {
            this.slider.value = time * 1f / totTime;
		}, null , () => {
            this.Close();
            if(onFinished != null){
                onFinished();
            }
        });
    }

    /// <summary>
    /// Runs onStart, waits one frame, then forwards every value the given enumerator yields, and
    /// finally runs onFinished.
    /// </summary>
    System.Collections.IEnumerator TransitC(System.Action onStart,IEnumerator enumerator, System.Action onFinished)
    {
        if(onStart != null){
            onStart();
        }
        yield return null;
        while(enumerator.MoveNext()){
            yield return enumerator.Current;
        }
        if(onFinished != null){
            onFinished();
        }
    }

    #region implemented abstract members of BaseUIForm
    public override void ClickBackKey()
    {
    }

    public override void OnClick (UnityEngine.GameObject go)
    {
    }

    public override void OnDrag (UnityEngine.GameObject go, UnityEngine.Vector2 delta)
    {
    }

    public override void OnPress (UnityEngine.GameObject go, bool pressed)
    {
    }

    public override void OnHover (UnityEngine.GameObject go, bool isOver)
    {
    }

    #endregion
}
