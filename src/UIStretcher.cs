/*
 * Sizes a UIStretch on the same object against a 480 by 800 reference screen. Set finds or adds
 * the UIStretch. With scale on, it computes relativeSize from width, height and the real screen;
 * with scale off, it copies the fixed relativeSize and container. Changing Scale runs Set again.
 */
using UnityEngine;

/// <summary>
/// 屏幕拉伸
/// </summary>
public class UIStretcher : MonoBehaviour {
	
	public enum ScaleType
	{
		Width,
		Height,
		Min,
		Both
	}
	
	private bool scale = true;
	public ScaleType scaleType = ScaleType.Min;
	
	public Camera uiCamera;

	/// <summary>
	/// 是否跑一次就停下来
	/// </summary>
	public bool runOnlyOnce;
	
	public int width;
	public int height;
	
	public int origScreenWidth = 480;
	public int origScreenHeight = 800;
	
	public UIStretch uiStretch;
	public Vector2 relativeSize;
	public GameObject container;
		
	void Awake()
	{
		// The reference size is forced here, so values set in the inspector are ignored.
		origScreenWidth = 480;
		origScreenHeight = 800;
		Set();
		if(runOnlyOnce)
			enabled = false;
		
	}
	private void Set()
	{
		uiStretch = gameObject.GetComponent<UIStretch>();
		if(uiStretch == null)
			uiStretch = gameObject.AddComponent<UIStretch>();
		
		uiStretch.uiCamera = uiCamera;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.runOnlyOnce = runOnlyOnce;
	
		if(scale)
		{
			uiStretch.relativeSize = GetRelativeSize();
			uiStretch.container = null;
		}
		else
		{
			uiStretch.relativeSize = relativeSize;
			uiStretch.container = container;
		}
	}

	/// 计算图集的缩放比
	private Vector2 GetRelativeSize()
	{
		float xratio = 0;
		float yratio = 0;
		float scaleX = 1f * Screen.width / origScreenWidth;
		float scaleY = 1f * Screen.height / origScreenHeight;
		
		// Min is resolved into Width or Height and stored back, so later calls keep the axis
		// chosen on the first call.
		if(scaleType == ScaleType.Min)
		{
			if(scaleX < scaleY)
				scaleType = ScaleType.Width;
			else
				scaleType = ScaleType.Height;
		}
		
		switch(scaleType)
		{
		case ScaleType.Width:
			xratio = 1f * width / origScreenWidth;
			// At 720 by 1280, scaleX is 1.5 and scaleY is 1.6, so Width applies. A width of 480
			// and height of 100 then give 1 and 100 × 1.5 / 1280, about 0.117.
			yratio = 1f * height * scaleX / Screen.height;
			break;
		case ScaleType.Height:
			xratio = 1f * width * scaleY / Screen.width;
			yratio = 1f * height / origScreenHeight;
			break;
		case ScaleType.Min:
		case ScaleType.Both:
		default:
			xratio = 1f * width / origScreenWidth;
			yratio = 1f * height / origScreenHeight;
			break;
		}
		return new Vector2(xratio, yratio);
	}
	
	public bool Scale{
		get{
			return scale;
		}
		set{
			scale = value;
			Set();	
		}
	}
}
