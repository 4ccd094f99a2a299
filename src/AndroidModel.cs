/*
 * Static helpers that call Android Java classes to show logs and video ads and to ask whether a
 * video is ready. They also create the callback receiver object and keep one-time log flags in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidModel
{
	public static void AdShowFailed()
	{

		AndroidJavaObject aj = new AndroidJavaObject ("com.kuaiyouxi.gamepad.sdk.shell.assist.SDKAssist");
		aj.CallStatic ("showLog");
	}
	public static void AdShowVideoAd()
	{
		AndroidJavaObject aj = new AndroidJavaObject ("com.kuaiyouxi.gamepad.sdk.shell.assist.SDKAssist");
		aj.CallStatic ("showVideoAd");
	}

	public static void InitAndroidCustomAPI()
	{
		GameObject obj = new GameObject("AndroidCustomAPI");
		// Adding the component runs its Awake, which renames this object to the type name.
		obj.AddComponent<AndroidCustomAPI>();
		GameObject.DontDestroyOnLoad(obj);
	}
    public static bool isRewardLoaded(string tag)
	{
        Debug.Log("qq  isAvailable");
        // Off Android this returns false before any JNI call is made.
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        AndroidJNIHelper.debug = false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.obledex.zxky.business.AdBusiness"))
        {
            object[] parameters = new object[1] { tag };
            return jc.CallStatic<bool>("isVideoReady", parameters);
        }
    }
    public static void AdInjectLog(string tag)
    {
        // A missing key reads as 0, so each tag is logged once, and the flag persists across
        // sessions.
        if (PlayerPrefs.GetInt(tag) <= 0)
        {
            Debug.Log(tag);
            PlayerPrefs.SetInt(tag, 1);
        }
    }
    public static void AdNopLinker(string type)
    {
    }
}
