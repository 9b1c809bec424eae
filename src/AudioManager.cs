/*
 * Plays one-shot sound effects through this object's own AudioSource and keeps the effects switch
 * in step with saved preferences, reading it in Awake. Switching effects off pauses every other
 * playing AudioSource except the music, and switching them on resumes just those. The instance
 * survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	public static AudioManager instance;
	public bool onEffect;
	
	void Awake()
	{
		instance=this;
		onEffect=PreferencesManager.GetSoundEffect();
	}
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	public void SetEffect(bool onEffect)
	{
		this.onEffect=onEffect;
		PreferencesManager.SetSoundEffect(onEffect);
		// PauseEffect gets the negated flag: switching off pauses, switching on resumes.
		PauseEffect(!onEffect);
	}
	// the sources that PauseEffect paused, the only ones it plays again
	List<AudioSource> pausedAudios=new List<AudioSource>();
	void PauseEffect(bool isPause)
	{
		AudioSource[] audios=(AudioSource[])FindObjectsOfType (typeof(AudioSource));;
		foreach(AudioSource audio in audios)
		{
			// the music is BGMManager's to pause and play
			if(audio.gameObject!=gameObject&&audio.GetComponent<BGMManager>()==null)
			{
				if(isPause)
				{
					if(audio.isPlaying)
					{
						audio.Pause();
						pausedAudios.Add(audio);
					}
				}
				else if(pausedAudios.Contains(audio))
				{
					audio.Play();
				}
			}
		}
		if(!isPause)
		{
			// Cleared only after resuming, so the next switch-off builds a fresh list.
			pausedAudios.Clear();
		}
	}
	public void StopAudio()
	{
		if(onEffect)
		audio.Stop();
	}
	public void SetVolume(float volume)
	{
		audio.volume=volume;
	}
	public void PlayEffect(AudioClip clip)
	{
		// PlayEffect and StopAudio do nothing while effects are off.
		if(onEffect)
		audio.PlayOneShot(clip);
	}
}
