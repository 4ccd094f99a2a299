/*
 * Base class for a sound singleton that finds audio sources by name, first in audioSources and
 * then among direct children. Music is tracked in currentMusics, a first-in-first-out list capped
 * at musicCount. Non-looping music is stopped after its clip length by a delayed coroutine on the
 * Handler singleton, and a per-source play counter lets only the latest play's delay do the
 * stopping. Sounds are not tracked. StopSoundFade fades a source to zero, and a later PlaySound
 * cancels that fade and restores the volume recorded when the source was first seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Zenritix.Async;
using Zenritix.Unity;
using Zenritix.Unity.Sound;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenritix.Unity.Sound {
public class AbsSoundManager<TInstance> : SingletonScript<TInstance>
	where TInstance : AbsSoundManager<TInstance> {
	/// <summary>
	/// Searched first by GetAudioSource, so a name match here wins over a child with the same name.
	/// </summary>
	public List<AudioSource> audioSources = new List<AudioSource>();

	public List<AudioSource> currentMusics = new List<AudioSource>();

	/// <summary>
	/// Volume of each source at its first PlaySound or StopSoundFade. PlaySound restores it after a
	/// fade.
	/// </summary>
	private Dictionary<AudioSource, float> originVolume = new Dictionary<AudioSource, float>();
	/// <summary>
	/// Entries are removed only by PlaySound, so a source whose fade has already ended still counts
	/// as fading.
	/// </summary>
	private Dictionary<AudioSource, Tweener> tweenFade = new Dictionary<AudioSource, Tweener>();
	/// <summary>
	/// Counts plays per music source. StopMusicDelayC compares this count to decide whether its own
	/// delay is still the latest one.
	/// </summary>
	private Dictionary<AudioSource, int> musicPlays = new Dictionary<AudioSource, int>();

	protected int musicCount = 3;
	protected int soundCount = 30;

	public virtual bool IsPlaying(string name) {
		return this.IsPlaying(this.GetAudioSource(name));
	}

	public virtual void PlayMusic(string name) {
		this.PlayMusic(this.GetAudioSource(name));
	}

	public virtual void StopMusic(string name) {
		this.StopMusic(this.GetAudioSource(name));
	}

	public virtual void PauseMusic(string name) {
		this.PauseMusic(this.GetAudioSource(name));
	}

	public virtual void StopAllMusic() {
		for (int i = 0; i < this.currentMusics.Count; ++i) {
			// Stopped tracks stay in currentMusics, so playing one of them again does not change
			// its place in the list.
			this.currentMusics[i].Stop();
		}
	}

	public AudioSource GetAudioSource(string name) {
		for (int i = 0; i < this.audioSources.Count; i++) {
			AudioSource audioSource = this.audioSources[i];
			if (audioSource.name.Equals(name)) {
				return audioSource;
			}
		}
		//如果列表中没有，从子物体中查
		//避免手动向audioSources赋值遗漏
		for (var i = 0; i < this.transform.childCount; i++) {
			var child = this.transform.GetChild(i);
			if (child.name.Equals(name)) {
				return child.GetComponent<AudioSource>();
			}
		}

		return null;
	}
	
	

	protected bool IsPlaying(AudioSource audioSource) {
		if (audioSource == null) {
			return false;
		}
		return audioSource.isPlaying;
	}

	public virtual void PlayMusic(AudioSource audioSource) {
		if (audioSource == null) {
			return;
		}

		// Enqueue runs before Play, so an evicted oldest track is stopped first. A source already
		// in the list keeps its position.
		this.Enqueue(audioSource, this.currentMusics, this.musicCount);
		audioSource.Play();

		if (!audioSource.loop) {
			// Example: a 12-second non-looping clip is stopped and removed from currentMusics 12
			// real seconds later.
			this.StopMusicDelay(audioSource, audioSource.clip.length);
		}
	}

	protected void StopMusic(AudioSource audioSource) {
		if (audioSource == null) {
			return;
		}

		audioSource.Stop();
		this.Dequeue(audioSource, this.currentMusics);
	}

	protected void StopMusicDelay(AudioSource audioSource, float delay) {
		SingletonScript<Handler>.Instance.StartCoroutineWrapper(this.StopMusicDelayC(audioSource, delay));
	}
	protected IEnumerator StopMusicDelayC(AudioSource audioSource,float delay)
	{
		// A later play of the same source starts its own delay; this one then leaves it playing.
		int play;
		// Example: if a source is played twice, the first coroutine stores 1 and the second stores
		// 2. When the first one wakes, it sees 2, not 1, and does nothing.
		musicPlays[audioSource] = play = musicPlays.TryGetValue(audioSource, out play) ? play + 1 : 1;
		yield return new WaitForRealSeconds(delay);
		if (musicPlays[audioSource] == play)
			this.StopMusic(audioSource);
	}
	
	protected void PauseMusic(AudioSource audioSource) {
		if (audioSource == null) {
			return;
		}
		audioSource.Pause();
	}
 

	
	public virtual void PlaySound(string name, bool restart = false) {
		this.PlaySound(this.GetAudioSource(name), restart);
	}

	public virtual void PlaySound(AudioSource audioSource, bool restart = false) {
		
		// Without restart, a source that is already playing is left as it is, unless it is
		// fading out.
		if (audioSource == null || (!restart && audioSource.isPlaying && !tweenFade.ContainsKey(audioSource))) {
			return;
		}
		if (!originVolume.ContainsKey(audioSource)) {
			// Recorded only once, so PlaySound restores this first value even if the volume was
			// changed elsewhere later.
			originVolume.Add(audioSource, audioSource.volume);
		}
		if (tweenFade.ContainsKey(audioSource)) {
			tweenFade[audioSource].Kill(false); //如果存在淡出动画第中断声音淡出
			tweenFade.Remove(audioSource);
		}
		audioSource.volume = originVolume[audioSource];
		
		audioSource.Play();
	}
 
	public virtual void StopSoundFade(string name) {
		var tmp = this.GetAudioSource(name);
		if (tmp != null) {
			if (!originVolume.ContainsKey(tmp)) {
				originVolume.Add(tmp, tmp.volume);
			}
			// Fades to 0 over one second. The source keeps playing at zero volume, because nothing
			// here calls Stop.
			tweenFade[tmp] = tmp.DOFade(0, 1);
		}
	}
	
	public virtual void StopSound(AudioSource audioSource) {
		if (audioSource == null) {
			return;
		}

		audioSource.Stop();
	}

	protected void StopSoundDelay(AudioSource audioSource, float delay) {
		SingletonScript<Handler>.Instance.StartCoroutineWrapper(this.StopSoundDelayC(audioSource, delay));
	}

	protected IEnumerator StopSoundDelayC(AudioSource audioSource, float delay) {
		yield return new WaitForRealSeconds(delay);
		this.StopSound(audioSource);
	}

	public virtual void PauseSound(AudioSource audioSource) {
		if (audioSource == null) {
			return;
		}

		audioSource.Pause();
	}


	//循环队列，先进先出
	protected void Enqueue(AudioSource audioSource, List<AudioSource> list, int maxCount) {
		// When the list is full, the oldest entry at index 0 is stopped and removed before the new
		// one is added. For example, with musicCount 3 and A, B, C listed, adding D stops A and
		// leaves B, C, D. A source already in the list is neither moved nor added again.
		if (audioSource != null && list != null && !list.Contains(audioSource)) {
			if (list.Count >= maxCount) {
				AudioSource firstAudioSource = list[0];
				firstAudioSource.Stop();
				list.Remove(firstAudioSource);
			}
			list.Add(audioSource);
		}
	}

	protected void Dequeue(AudioSource audioSource, List<AudioSource> list) {
		if (audioSource != null && list != null && list.Contains(audioSource)) {
			list.Remove(audioSource);
		}
	}
}
}
