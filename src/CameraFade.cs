/*
 * Plays a fade overlay and a blocking collider tween around scene changes. While the screen is
 * dark it shows a loading label and rotating localized tips. FadeOut is triggered by message with
 * the target scene name. After each scene load, FadeIn runs half a second later and the collider
 * is pulled back one second after that.
 */
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	
	public TweenAlpha FadeTween;
	public TweenPosition FadeCollider;
	
	public GameObject loadinglabel;
	public GameObject Tippanel;
	
	public UILabel TipTitle;
	public string[] key;
	public UILabel label;
	MyLocalization local;
	
	bool visible;
	bool change;

	public CameraFade ()
	{
	}
	void Awake()
	{
		FadeCollider.Play(false);
		FadeTween.Play(false);
		loadinglabel.SetActive(false);
		
	}
	void Start()
	{
		// The localization lookup comes from the object tagged WindowManager, so TipChange relies
		// on Start having run.
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	void OnLevelWasLoaded(int level)
	{
		Invoke("FadeIn",0.5f);
	}
	
	public void ColliderPosition(bool on)
	{
		if(FadeCollider!=null)
		{
			if(on)
			{
				FadeCollider.Play(true);
			}
			else
			{
				FadeCollider.Play(false);
			}
		}
		
	}
	void ChangeLan()
	{
		loadinglabel.SendMessage("RefreshTexture");
	}
	void FadeOut(string levelname) 
	{
		if (levelname == "StageSelection" || levelname == "Game_Type_01") 
		{
			visible = true;
			loadinglabel.SetActive (true);
			Tippanel.SetActive(true);
		} else 
		{
			visible = false;
			loadinglabel.SetActive (false);
			Tippanel.SetActive(false);
		}
		
		FadeTween.Play (true);
		ColliderPosition(true);
	}
	
	void FadeIn()
	{
		visible=false;
		Tippanel.SetActive(false);
		
		FadeTween.Play (false);
		
		Invoke ("FadeIn2", 1.0f);
	}
	
	void FadeIn2()
	{
		ColliderPosition(false);
	}
	
	void OnApplicationPause(bool on)
	{
		ColliderPosition(false);
	}

	void Update()
	{
		// change stops tips from restarting every frame. It is set here and cleared five seconds
		// later, which gives one new tip per five seconds while visible.
		if(visible&&!change)
		{
			change=true;
			TipChange();
		}
	}
	
	void TipChange()
	{
		Invoke ("TipChange2", 5.0f);
		// The int overload excludes the maximum, so the index stays inside key.
		int index = UnityEngine.Random.Range (0, key.Length);
		if(MyLocalization.uifont != null)
		{
			label.bitmapFont = MyLocalization.uifont;
		}
		
		if(Tippanel.activeSelf)
		{
			label.text = local.Get(key[index]).text.Replace("\\n","\n");
		}
		
		TipTitle.text =local.Get("tip_title").text;
	}
	
	void TipChange2()
	{
		change = false;
	}
}
