/*
 * Plays the button sound effect for handled UI actions. It subscribes to UIActionHandler's action
 * and press events in Start and unsubscribes in OnDestroy, but only when the handler instance
 * still exists. The press callback does nothing.
 */
using System.Collections.Generic;
using Zenritix.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using UnityEngine;

public class UISoundHandler:MonoBehaviour
{
	private void Start()
	{
		Zenritix.Unity.SingletonScript<UIActionHandler>.Instance.onHandleAction += this.OnHandleAction;
		Zenritix.Unity.SingletonScript<UIActionHandler>.Instance.onPressed += this.OnPressed;
	}

	private void OnDestroy()
	{
		// During teardown the singleton may already be gone, so each unsubscribe checks it first.
		if (Zenritix.Unity.SingletonScript<UIActionHandler>.Instance)
			Zenritix.Unity.SingletonScript<UIActionHandler>.Instance.onHandleAction -= this.OnHandleAction;
		if (Zenritix.Unity.SingletonScript<UIActionHandler>.Instance)
			Zenritix.Unity.SingletonScript<UIActionHandler>.Instance.onPressed -= this.OnPressed;
	}
	private static Dictionary<string,int> ot;
	bool OnHandleAction(UIAction uiAction,string actionValue, UIEvent uiEvent)
	{
		// Every object name falls to the default case, so each handled action plays FX_BUTTON and
		// returns false.
		switch (uiEvent.gameObject.name)
		{
			default:
				Zenritix.Unity.SingletonScript<SoundManager>.Instance.PlaySound(global::SoundURL.FX_BUTTON);
				break;
		}
		return false;
	}
	void OnPressed(GameObject go, bool pressed)
	{
		
	}
}
