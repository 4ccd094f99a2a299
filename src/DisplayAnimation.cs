using UnityEngine;

public class DisplayAnimation : MonoBehaviour {
	public float duration = 10;
	
	// Update is called once per frame
	void Update () {
		// Makes one full turn about Y every duration seconds; a duration of 0 would divide by
		// zero.
		transform.Rotate(0,360f * Time.deltaTime / duration,0);
	}
}
