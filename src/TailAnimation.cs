using UnityEngine;

/// <summary>
/// 模型展示页的动画脚本
/// </summary>
public class TailAnimation : MonoBehaviour {
	public float speedX = 1;
	public float speedY = 1;
	public float speedZ = 1;
	
	// Update is called once per frame
	void Update () {
		// Moves at a constant speed in local space every frame.
		transform.Translate(speedX * Time.deltaTime,speedY * Time.deltaTime,speedZ * Time.deltaTime);
	}
}
