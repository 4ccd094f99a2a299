using UnityEngine;

/// <summary>
/// 光照跟随摄像机
/// </summary>
public class LightFollowCamera : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {           
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Keeps the light pointing where the main camera looks.
		this.transform.forward = Camera.main.transform.forward;
	}
}
