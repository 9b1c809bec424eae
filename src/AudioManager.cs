using UnityEngine;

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
		PauseEffect(!onEffect);
	}
	void PauseEffect(bool isPause)
	{
		AudioSource[] audios=(AudioSource[])FindObjectsOfType (typeof(AudioSource));;
		foreach(AudioSource audio in audios)
		{
			if(audio.gameObject!=gameObject)
			{
				if(isPause)
				{
					audio.Pause();
				}
				else
				{
					audio.Play();
				}
			}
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
		if(onEffect)
		audio.PlayOneShot(clip);
	}
}
