/*
 * Bridges the game to the Android activity that hosts the Unity player. Each call looks up
 * UnityPlayer.currentActivity through JNI and calls the Java method with the matching name, for
 * vibration, purchases, ads, daily bonus storage, network state, notifications and version info.
 * Every bridge is skipped unless PlatformInfo.IS_USE_ANDROID is set. Exceptions from the Java side
 * are caught, so a missing Java method never reaches the caller. Query methods then return fixed
 * defaults, which callers cannot tell apart from real answers. GameContext flags gate some calls:
 * setting_shock gates vibration, and adfree gates interstitials and, in part, the banner.
 */
using System;
using UnityEngine;
using Zenritix.Debug;
using Zenritix.Android;
using jalriNor.Cs;
using Zenritix.Unity;
using Zenritix.Doodle;
using player.Util;

public class DoodlePlatform
{
	/// <summary>
	/// These integer values are passed unchanged to the Java vibrate method, so renumbering them
	/// changes what the Java side receives.
	/// </summary>
	public enum VibrateLevel : int
	{
		Light = 0,
		Medium = 1,
		Heavy = 2,
		HeavyLong = 3,
	}
	public static void Vibrate(VibrateLevel level)
	{

		// HeavyLong uses Unity's Handheld.Vibrate instead of the Java bridge, and the early return
		// keeps it from ever reaching the vibrate call.
		if (level == VibrateLevel.HeavyLong) {
			if (GameContext.Instance.setting_shock) {
				if (PlatformInfo.IS_USE_ANDROID) {
					Handheld.Vibrate ();
				}
			} 
			return;
		}
			
		if (PlatformInfo.IS_USE_ANDROID && GameContext.Instance.setting_shock ) {
			try {
				// The class and activity are looked up again on every call in this file; nothing
				// is cached between calls.
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				obj_Activity.Call ("vibrate", (int)level);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// The same Android and setting_shock gates as Vibrate apply, but the raw duration goes to a
	/// separate Java method.
	/// </summary>
	public static void VibrateWithTime(int milliSeconds)
	{
		if (PlatformInfo.IS_USE_ANDROID && GameContext.Instance.setting_shock ) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				obj_Activity.Call ("vibrateWithTime", milliSeconds);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// No result comes back. Off Android, or on a Java failure, the purchase request simply does
	/// not happen.
	/// </summary>
	public static void Purchase(int id)
	{
		if (PlatformInfo.IS_USE_ANDROID) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				obj_Activity.Call ("purchase", id);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// Nothing is returned here. DataManager only treats a time as known once WSTimer.loginPlatTime
	/// is above zero.
	/// </summary>
	public static void fetchServerTimeSec()
	{
		if (PlatformInfo.IS_USE_ANDROID) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("fetchServerTimeSec");
            } catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// Show requests in the first 30 seconds of Time.time are dropped on every platform. Example:
	/// at 12 seconds, SetBanner(true) returns at once. Hide requests always pass this check.
	/// </summary>
	public static void SetBanner(bool visible)
	{
		if (visible && Time.time < 30) {
			return;
		}
		if(PlatformInfo.IS_USE_ANDROID)
		{
			// Showing is skipped only when adfree is set and UnityHandler reports ad time. An
			// adfree player outside ad time still has the show request sent.
			if (visible && GameContext.Instance.adfree && SingletonScript<UnityHandler>.Instance.IsAdsTime()) {
				return;
			}
			
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call ("setBanner", visible);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// This overload and the three variants below are all skipped when adfree is set.
	/// CancelInterstitialOnLoaded has no such check.
	/// </summary>
	public static void ShowInterstitial()
	{
		if (PlatformInfo.IS_USE_ANDROID && !GameContext.Instance.adfree) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("showInterstitial");
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// The long argument selects the Java overload that takes one long. The two-long variant below
	/// selects a different one.
	/// </summary>
	public static void ShowInterstitial(long delay)
	{
		if (PlatformInfo.IS_USE_ANDROID && !GameContext.Instance.adfree) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("showInterstitial", delay);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	public static void ShowInterstitialOnLoaded(long timeout)
	{
		if (PlatformInfo.IS_USE_ANDROID && !GameContext.Instance.adfree) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("showInterstitialOnLoaded", timeout);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	public static void ShowInterstitialOnLoaded(long delay, long timeout)
	{
		if (PlatformInfo.IS_USE_ANDROID && !GameContext.Instance.adfree) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("showInterstitialOnLoaded", delay, timeout);
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	public static void CancelInterstitialOnLoaded()
	{
		if (PlatformInfo.IS_USE_ANDROID) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("cancelInterstitialOnLoaded");
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	public static void ShowVideoAds()
	{
		if (PlatformInfo.IS_USE_ANDROID) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                obj_Activity.Call("showVideoAds");
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}
	}

	/// <summary>
	/// Returns false off Android or when the Java call throws.
	/// </summary>
	public static bool IsVideoAdsReady()
	{
		if (PlatformInfo.IS_USE_ANDROID) {
			try {
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				return obj_Activity.Call<bool> ("isVideoAdsReady");
			} catch (Exception e) {
				Debuger.Log (e);
			}
		}

		return false;
	}

    /// <summary>
    /// Returns 0 off Android or on failure, the same value a real zero would give.
    /// </summary>
    public static int GetBonusAlreadyGet()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<int>("getBonusAlreadyGet");
            }
            catch (Exception e) {
                Debuger.Log(e);
            }
        }
        return 0;
    }


    /// <summary>
    /// serverTime is passed through unchanged. The count is computed on the Java side, and 0 is the
    /// fallback.
    /// </summary>
    public static int GetBonusDayCount(long serverTime)
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<int>("getBonusDayCount", serverTime);
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return 0;
    }

    public static void SetBonusDay(long serverTime)
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("setBonusDay", serverTime);
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
    }

    /// <summary>
    /// Unlike the other boolean queries, this falls back to true. In the editor, or when the Java
    /// call fails, HasDailyBonus therefore treats the network as available.
    /// </summary>
    public static bool IsNetworkAvailable()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<bool>("isNetworkAvailable");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return true;
    }

    public static void OpenNetwork()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("openNetwork");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
    }

    /// <summary>
    /// Falls back to Application.persistentDataPath off Android or when the Java call throws.
    /// </summary>
    public static string GetStorageRoot()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<string>("getStorageRoot");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Returns 0 when the Java side cannot be reached.
    /// </summary>
    public static int getVersionCode()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<int>("getVersionCode");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the fixed string "0.9.0" when the Java side cannot be reached.
    /// </summary>
    public static string getVersionName()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<string>("getVersionName");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return "0.9.0";
    }

    public static void ClearNotification()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("clearNotification");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
    }

    public static void Rate()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("rate");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
    }

    public static void Toast(string content)
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("showToast", content);
            } catch (Exception e) {
                Debuger.Log(e);
            }
        }
    }

    //通知
    public static void SetNotifiSwitch(bool isSwitch) {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("setNotifiSwitch",isSwitch);
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        
    }
    public static void setEnsureNotifies()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("setEnsureNotifies");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
    }
    /// <summary>
    /// Returns false off Android or on failure.
    /// </summary>
    public static bool isOpenAdTest()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                return obj_Activity.Call<bool>("isOpenAdTest");
            }
            catch (Exception e)
            {
                Debuger.Log(e);
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike most bridges in this file, a caught exception here is discarded without logging.
    /// </summary>
    public static void SetFlushNoticeTimeStamp()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("setFlushNoticeTimeStamp");
            }
            catch (Exception e)
            {

            }
        }
    }

    /// <summary>
    /// Exceptions here are also discarded without a log entry.
    /// </summary>
    public static void hideBottomUIMenu()
    {
        if (PlatformInfo.IS_USE_ANDROID)
        {
            try
            {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call("hideBottomUIMenu");
            }
            catch (Exception e)
            {

            }
        }
    }


    /// <summary>
    /// A second name for SetFlushNoticeTimeStamp, with the same gates.
    /// </summary>
    public static void FlushNotify() {
        SetFlushNoticeTimeStamp();
    }

}
