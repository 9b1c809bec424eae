/*
 * Loads background music clips from Resources by name and plays them on this object's AudioSource.
 * The initial clip starts two seconds after the splash delay. A music switch read from and saved
 * to preferences decides whether a loaded clip plays.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour {
	public static BGMManager instance;
	public string initialClipName;
	public GameObject splash;
	float bgmdelay;
	
	public bool onBGM;
	
	private AudioClip bgmClip;

	void Awake()
	{
		instance=this;
		onBGM=PreferencesManager.GetBackgroundMusic();
		bgmdelay=splash.GetComponent<Splash>().splashdelay+2;
		
	}
	// Use this for initialization
	void Start () {
		Invoke("Wait",bgmdelay);
	}
	void Wait()
	{
		PlayBGM(initialClipName);
	}
	public void PlayBGM(string bgmName)
	{
		// Asking for the clip already loaded does nothing, so the current music is not restarted.
		if(bgmClip==null||bgmClip.name!=bgmName)
		{
			bgmClip=(AudioClip)Resources.Load("Sound/BGM/"+bgmName,typeof(AudioClip));
			audio.clip=bgmClip;
			if(audio.isPlaying)
			{
				audio.Stop();
			}
			if(onBGM)
			audio.Play();
		}
	}
	public void SetVolume(float volume)
	{
		audio.volume=volume;
	}
	public void SetBGM(bool onBGM)
	{
		this.onBGM=onBGM;
		PreferencesManager.SetBackgroundMusic(onBGM);
		if(onBGM)audio.Play();
		else audio.Pause();
	}

}
