/*
 * Base for animations that are started and halted through Play and Stop.
 */
using UnityEngine;

public abstract class AbsAnimation : MonoBehaviour {

	public float duration;
	public bool isPlaying;
	public float time;

	public abstract void Play ();

	public abstract void Stop ();
}
