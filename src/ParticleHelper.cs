/*
 * Static helpers that turn particle emission on or off across a GameObject's hierarchy, for both
 * ParticleSystem and legacy ParticleEmitter components, or start the ParticleSystems on one
 * object.
 */
using UnityEngine;

public class ParticleHelper {
	public static void SetParticleEmit(ParticleEmitter[] emmiters, bool emit) {
		foreach (ParticleEmitter particle in emmiters) {
			particle.emit = emit;
		}
	}
	private static void SetParticleEmit(GameObject obj, bool flag) {
		SetParticleEmit(obj.GetComponentsInChildren<ParticleEmitter>(), flag);
	}
	public static void TurnParticles(GameObject obj, bool flag) {
		// Activates the whole hierarchy first, so that GetComponentsInChildren finds every system;
		// by default it skips inactive objects.
		obj.SetActiveRecursively(true);
		ParticleSystem[] particle = obj.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particle.Length; i++ ){
			if (flag) {
				particle[i].enableEmission = true;
				particle[i].Play();
			} else {
				particle[i].enableEmission = false;
				particle[i].Stop();
			}
		}
		SetParticleEmit(obj, flag);
	}
	
	public static void Play(GameObject obj){
		// Reads only components on obj itself, not on its children.
		ParticleSystem[] particle = obj.GetComponents<ParticleSystem>();
		for (int i = 0; i < particle.Length; i++ ) {
			particle[i].Play();
		}
	}
}
