/*
 * Audio singleton. The first instance becomes Instance and survives scene loads, and any later
 * copy destroys its own GameObject. Music plays through this object's AudioSource, while one-shot
 * sounds go through the separate soundSource, so effects don't replace the current music clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class MusicController : BaseBehaviour
{
	public enum Music
	{
		MENU,
		CHARACTER_SELECT,
		MATCH
	}

	[SerializeField] private AudioClip[] music;
	[SerializeField] private AudioSource soundSource;

	private AudioSource musicSource;

	private static MusicController instance;

	public static MusicController Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		musicSource = GetComponent<AudioSource>();
		DontDestroyOnLoad(gameObject);
	}

	public void SetMusic(Music clip)
	{
		// Indexes by enum ordinal, so the music array must be ordered MENU, CHARACTER_SELECT,
		// MATCH.
		musicSource.clip = music[(int)clip];
		musicSource.Play();
	}

	public void MuteMusic(float time)
	{
		StartCoroutine(MuteMusicCoroutine(time));
	}

	/// <summary>
	/// Silences the music for 75% of time, then fades it linearly back to the previous volume over
	/// the last 25%; e.g. time 4 mutes for 3 s, then adds originalVolume per second for 1 s.
	/// </summary>
	private IEnumerator MuteMusicCoroutine(float time)
	{
		musicSource.mute = true;
		yield return new WaitForSeconds(time * 0.75f);
		float timeLeft = time * 0.25f;
		float originalVolume = musicSource.volume;
		musicSource.volume = 0f;
		musicSource.mute = false;
		while (musicSource.volume < originalVolume)
		{
			yield return null;
			musicSource.volume += Time.deltaTime / timeLeft * originalVolume;
		}
		// The last frame's step can overshoot, so the volume is set back to exactly the original.
		musicSource.volume = originalVolume;
	}

	public void PlayClipNow(AudioClip clip, float volumeScale = 1f)
	{
		soundSource.PlayOneShot(clip, volumeScale);
	}

	/// <summary>
	/// Does nothing unless the caller runs it with StartCoroutine.
	/// </summary>
	public IEnumerator PlayClipCoroutine(AudioClip clip, float delay, float volumeScale)
	{
		yield return new WaitForSeconds(delay);
		PlayClipNow(clip, volumeScale);
	}
}
