/*
 * Tracks gold, lives, the ad-free flag and daily login counts by editing fields on the shared
 * GameContext. AddGold and AddLife take a signed change and refuse any change that would leave a
 * negative total. The two daily methods do nothing, or return false, until WSTimer holds a server
 * time.
 */
using Zenritix.Debug;
using Zenritix.Unity.GameObjects;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using Zenritix.Unity;
using Zenritix.Utils;

public class DataManager {

	static DataManager sDataManager;

	public static DataManager Instance {
		get{
			if (sDataManager == null) {
				sDataManager = new DataManager ();
			}
			return sDataManager;
		}
	}



	/// <summary>
	/// Example: with 10 gold, a count of -15 would give -5, so it returns false and leaves gold
	/// unchanged. Only a gain plays the coin sound.
	/// </summary>
	public bool AddGold(int count)
	{
		if (count == 0) {
			return true;
		}
		if (GameContext.Instance.gold_count + count >= 0) {
			if (count < 0) {
			} else {
				SingletonScript<SoundManager>.Instance.PlaySound (SoundURL.FX_COIN, true);
			}
			GameContext.Instance.gold_count += count;
			return true;
		}

		return false;
	}

	public bool AddLife(int count) {
		if (count == 0) {
			return true;
		}
		if (GameContext.Instance.life_count + count >= 0) {
			GameContext.Instance.life_count += count;
			return true;
		}

		Debuger.Log ("life count is not enough");
		return false;
	}

	public void Adfree() {
		GameContext.Instance.adfree = true;
		DoodlePlatform.SetBanner (false);
	}

	public void UpdateDailyBonus() {
		if (!WSTimer.IsGetServerTime()) {
			return;
		}

		long curPlatTime = WSTimer.loginPlatTime;
		if (WSTimer.IsFirstLoginToday()) {
			GameContext.Instance.last_login_time = curPlatTime;
			GameContext.Instance.daily_count += 1;
			// This check is true only on the login that raises daily_count from 1 to 2, so the
			// first-day results are logged once.
			if (GameContext.Instance.daily_count == 2) {
				FlurryLogger.Instance.FirstDay_Endless_pass (GameContext.Instance.endless_best_circle.ToString ());
                FlurryLogger.Instance.FirstDay_Classic_pass (GameModel.Instance.GetCurClassicCount().ToString());
			}
			GameContext.Instance.daily_first_complete = true;
		} 
	}

	public bool HasDailyBonus() {
		if (!WSTimer.IsGetServerTime()) {
			return false;
		}

		// Claims are capped at 6. Example: 2 claimed out of 3 counted days gives true.
		return DoodlePlatform.IsNetworkAvailable () && GameContext.Instance.claimed_count < GameContext.Instance.daily_count
			&& GameContext.Instance.claimed_count < 6;
	}

    /**
     * Classic complete level
     */
    public void CompleteLevel(object levelConfig)
    {
        // Arguments of any other type are ignored.
        if (levelConfig is ClassicLevel) {
			ClassicLevel levelInfo = levelConfig as ClassicLevel;
            if (!levelInfo.complete)
            {
                FlurryLogger.Instance.Classic_first_pass(levelInfo.name);
            }
            levelInfo.complete = true;
			GameModel.Instance.model.Update<ClassicLevel> (levelInfo);
            GameContext.Instance.classic_complete_count = GameModel.Instance.GetCurClassicCount();
        }
    }

}
