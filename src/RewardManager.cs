/*
 * Watches five integer progress counters in GameContext. When any of them changes, it scans every
 * car config and road-tail config for entries that are still locked and whose own counter, named
 * by the config's type, has reached unlockCount. Each entry that now qualifies is marked unlocked,
 * written back to the model and queued. ShowRewardInstant and ShowRewardDelay each take one entry
 * from the queue and open the DlgNewSkinUnlock dialog with it, so each further unlock needs
 * another call.
 */
using System;
using System.Collections.Generic;
using Zenritix.Async;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;

public class RewardManager : SingletonScript<RewardManager>
{
	/// <summary>
	/// Holds unlocked CarConfig or RoadTailConfig objects in unlock order. Enqueue keeps at most
	/// one entry per config type and id.
	/// </summary>
	private Queue<object> unlockSkins = new Queue<object>();

	public override void Awake()
	{
		base.Awake();
		// OnToggle ignores which key changed and its values, so a change to any of these five keys
		// triggers a full rescan. OnDestroy removes the listeners using the same keys.
		Singleton<GameContext>.Instance.RegisterKvListener<int>("classic_complete_count",OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("revive_count",OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("login_finish_count",OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("level_finish_count",OnToggle);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("endless_best_score",OnToggle);

	}

	private void OnDestroy()
	{
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("classic_complete_count", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("revive_count", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("login_finish_count", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("level_finish_count", OnToggle);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("endless_best_score", OnToggle);
	}
	

	public void ShowRewardInstant() {
		if (this.unlockSkins.Count > 0) {
			object skin = this.unlockSkins.Dequeue();
			Zenritix.Unity.SingletonScript<UIManager>.Instance.Show(
				"DlgNewSkinUnlock",
				skin);
		}
	}

	/// <summary>
	/// Returns true when a dialog was scheduled. The entry is dequeued now rather than after the
	/// 0.5 second wait, so a second call inside that wait takes the next entry. onShow runs right
	/// after the dialog is shown.
	/// </summary>
	public bool ShowRewardDelay(System.Action onShow = null) {
		if (this.unlockSkins.Count > 0) {
			object skin = this.unlockSkins.Dequeue();
			Zenritix.Unity.SingletonScript<Handler>.Instance.HandleDelay(
				(msg) => {
					Zenritix.Unity.SingletonScript<UIManager>.Instance.Show(
						"DlgNewSkinUnlock",
						skin);
					if(onShow!=null)
						onShow();
				},
				0.5f);
			return true;
		}
		return false;
	}

	public void OnToggle(string key, int oldValue, int newValue, params object[] messages)
	{
		var carConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<CarConfig>();
		for (var i = 0; i < carConfigs.Count; i++)
		{
			CarConfig carConfig = carConfigs[i];
			if (carConfig.unlock)
				continue;

			// The config's type is used as a pref key, and configs whose key has never been stored
			// are skipped. For example, if the key holds 5 and unlockCount is 5, the config
			// unlocks; if the key holds 4, it stays locked.
			if (Singleton<GameContext>.Instance.ContainsKvPref(carConfig.type))
			{
				int compareValue = Singleton<GameContext>.Instance.GetKvPref<int>(carConfig.type);
				if (compareValue >= carConfig.unlockCount)
				{
					carConfig.unlock = true;
					// The unlocked flag is written back to the model before queuing. The dialog
					// shown later only receives the queued object.
					SingletonScript<GameModel>.Instance.model.Update<CarConfig>(carConfig);
					this.Enqueue(carConfig);
				}
			}
		}
		
		
		var roadTailConfigs = SingletonScript<GameModel>.Instance.model.SelectAll<RoadTailConfig>();
		for (var i = 0; i < roadTailConfigs.Count; ++i)
		{
			RoadTailConfig item = roadTailConfigs[i];
			if(item.unlock)
				continue;
			
			if (Singleton<GameContext>.Instance.ContainsKvPref(item.type))
			{
				int compareValue = Singleton<GameContext>.Instance.GetKvPref<int>(item.type);
				if (compareValue >= item.unlockCount)
				{
					item.unlock = true;
					SingletonScript<GameModel>.Instance.model.Update<RoadTailConfig>(item);
					this.Enqueue(item);
				}
			}
		}
	}

	/// <summary>
	/// Duplicates are only detected between configs of the same type with the same id, so a car and
	/// a road tail sharing an id are both queued. Copying the queue to an array lets it be scanned
	/// without dequeuing. Objects of any other type are always added.
	/// </summary>
	public void Enqueue(object config)
	{
		object[] datas = this.unlockSkins.ToArray();
		bool isContain = false;
		for (int i = 0; i < datas.Length; i++)
		{
			object data = datas[i];
			if (data is CarConfig && config is CarConfig)
			{
				CarConfig carConfig = data as CarConfig;
				CarConfig compareConfig = config as CarConfig;
				if (carConfig.id == compareConfig.id)
				{
					isContain = true;
					break;
				}
			}

			if (data is RoadTailConfig && config is RoadTailConfig)
			{
				RoadTailConfig rtConfig = data as RoadTailConfig;
				RoadTailConfig compareConfig = config as RoadTailConfig;
				if (rtConfig.id == compareConfig.id)
				{
					isContain = true;
					break;
				}
			}
		}

		if (!isContain)
			this.unlockSkins.Enqueue(config);
	}
}
