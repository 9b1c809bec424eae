/*
 * Runs the in-level clock in hundredths of a second. Awake picks the normal or defence display and
 * derives the three star thresholds from LevelData. In normal mode, PausibleUpdate counts time up
 * and starts a warning 3 s before each threshold, then plays a five-frame star-death sprite
 * animation. In defence mode it fills a slider with the remaining share of missionTime. The
 * onsound and onalarm flags let one SoundN loop play the alarm.
 */
using UnityEngine;
using System.Collections;

public class Timer : PausibleBehaviour {
	
	public UILabel timeText;
	public int time;
	
	/// <summary>
	/// Holds fractional hundredths that haven't yet moved into time.
	/// </summary>
	float timeRate;
	
	LevelData levelData;

	public TimerDefence timerdefence;

	public TimerNormal timernoraml;

	float star3Time;
	float star2Time;
	float star1Time;

	bool star3dis;
	bool star2dis;
	bool star1dis;
	UISprite star1sprite;
	UISprite star2sprite;
	UISprite star3sprite;
	bool ongame = true;
	bool onsound;
	bool onalarm;
	
	/// <summary>
	/// The number of hundredths to collect before time and the display update. Awake overwrites it
	/// with 13 for normal levels or 50 otherwise.
	/// </summary>
	public int updateInterval = 13;
	public AudioClip soundnormal;
	
	void Awake() {
		WindowData data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		levelData = (LevelData) data.GetValue("LevelData");
		
		int level = levelData.levelIndex;
		
		if( levelData.clearType == "normal" ) {
			updateInterval = 13;
			timernoraml.gameObject.SetActive(true);
			timerdefence.gameObject.SetActive(false);
			timeText = timernoraml.NormalTimeText;
		} 
		else {
			updateInterval = 50;
			timernoraml.gameObject.SetActive(false);
			timerdefence.gameObject.SetActive(true);
		}
		
		
		// After enough failures, each threshold is lowered by easymodeTimeCount before scaling.
		// Example: y = 60 and easymodeTimeCount = 10 give 5000 hundredths. Star 1 uses entry 2 and
		// star 3 uses entry 0.
		if(StaticManager.failedcount[level] >= levelData.easymodeFailCount) {
			star1Time = (levelData.scoreGapList[2].y - levelData.easymodeTimeCount) * 100;
			star2Time = (levelData.scoreGapList[1].y - levelData.easymodeTimeCount) * 100;
			star3Time = (levelData.scoreGapList[0].y - levelData.easymodeTimeCount) * 100;
		}
		else {
			star1Time = (levelData.scoreGapList[2].y)  * 100;
			star2Time = (levelData.scoreGapList[1].y) * 100;
			star3Time = (levelData.scoreGapList[0].y) * 100;
		}
		
		star1dis = false;
		star2dis = false;
		star3dis = false;
		star1sprite = timernoraml.star1.GetComponent<UISprite>();
		star2sprite = timernoraml.star2.GetComponent<UISprite>();
		star3sprite = timernoraml.star3.GetComponent<UISprite>();
		onsound = false;
		onalarm = false;
	}
	

	public void OnTimerPause(bool isPause) {
		this.onStart = !isPause;
	}
	
	/// <summary>
	/// Plays the alarm every 2 s while onsound is set, skipping it while onStart is false. Clearing
	/// onalarm at the end lets PausibleUpdate start the loop again.
	/// </summary>
	IEnumerator SoundN()
	{
		while(onsound)
		{
			if(soundnormal != null )
			{
				if(onStart == true)
				{
					AudioManager.instance.PlayEffect(soundnormal);
				}
			}
			yield return new WaitForSeconds(2f);
		}
		onalarm = false;
	}
	
	protected override void PausibleUpdate() {
		
		// onalarm makes sure only one SoundN loop runs at a time.
		if(onsound == true && onalarm == false)
		{
			onalarm = true;
			gameObject.SendMessage("SoundN");
		}
		float deltaTime = Time.deltaTime * 100f ;
		timeRate += deltaTime;
		
		if(levelData.clearType == "normal") {
			// Whole hundredths move into time and the fraction stays. Example: timeRate 13.7 adds
			// 13 to time and leaves 0.7.
			if( timeRate >=  updateInterval ) {
				time += (int)(timeRate);
				timeRate -= (int)(timeRate);
				
				timeText.text = Utils.TimeToString(time);
			}
			// Star 1 is checked only while stars 2 and 3 are intact, and star 2 only while star 3
			// is intact. Each trigger fires 300 hundredths early, and its death animation is
			// invoked 3 s later.
			if(star3dis == false)
			{
				if(star2dis ==false)
				{
					if(star1dis == false)
					{
						if(time >= star1Time - 300)
						{
							star1dis = true;
							onsound = true;
							Invoke("ChangeStarDead11",3f);
						}
					}
					if(time >= star2Time - 300)
					{
						star2dis = true;
						onsound = true;
						Invoke("ChangeStarDead21",3f);
					}
				}
				if(time >= star3Time - 300)
				{
					star3dis = true;
					onsound = true;
					Invoke("ChangeStarDead31",3f);
				}
			}

		}
		else if(levelData.clearType == "defence") {
			if( timeRate >= updateInterval ) {
				time += (int)(timeRate);
				timeRate -= (int)(timeRate);
				// Example: missionTime 60 gives starttime 6000. At time 4500 the remaining 1500
				// sets the slider to 0.25. The alarm starts within the last 500 hundredths.
				int starttime = levelData.missionTime * 100;
				
				int remaintime = starttime - time;
				float rate = (float)(remaintime)/(float)(starttime);
				
				timerdefence.slider.value = rate;

				if(remaintime <= 500)
				{
					onsound = true;
				}
			}
		}
	}

	/// <summary>
	/// After this, the death chains still rescale the stars and clear onsound, but they stop
	/// changing sprites.
	/// </summary>
	void EndGame()
	{
		ongame = false;
	}
	/// <summary>
	/// Step one of a five-frame chain spaced 0.1 s apart. It enlarges the star to 1.5 and stops the
	/// warning alarm.
	/// </summary>
	void ChangeStarDead11()
	{
		timernoraml.star1.transform.localScale = new Vector3(1.5f,1.5f,1f);
		if(ongame == true)
		{
			star1sprite.spriteName = "time_starDeath_01";
		}
		Invoke("ChangeStarDead12",0.1f);
		onsound = false;
	}
	void ChangeStarDead12()
	{
		if(ongame == true)
		{
			star1sprite.spriteName = "time_starDeath_02";
		}
		Invoke ("ChangeStarDead13",0.1f);
	}
	void ChangeStarDead13()
	{
		if(ongame == true)
		{
			star1sprite.spriteName = "time_starDeath_03";
		}
		Invoke("ChangeStarDead14",0.1f);
	}
	void ChangeStarDead14()
	{
		if(ongame == true)
		{
			star1sprite.spriteName = "time_starDeath_04";
		}
		Invoke("ChangeStarDead15",0.1f);
	}
	void ChangeStarDead15()
	{
		if(ongame == true)
		{
			star1sprite.spriteName = "time_starDeath_05";
		}
	}
	
	void ChangeStarDead21()
	{
		timernoraml.star2.transform.localScale = new Vector3(1.5f,1.5f,1f);
		if(ongame == true)
		{
			star2sprite.spriteName = "time_starDeath_01";
		}
		Invoke("ChangeStarDead22",0.1f);
		onsound = false;
	}
	void ChangeStarDead22()
	{
		if(ongame == true)
		{
			star2sprite.spriteName = "time_starDeath_02";
		}
		Invoke ("ChangeStarDead23",0.1f);
	}
	void ChangeStarDead23()
	{
		if(ongame == true)
		{
			star2sprite.spriteName = "time_starDeath_03";
		}
		Invoke("ChangeStarDead24",0.1f);
	}
	void ChangeStarDead24()
	{
		if(ongame == true)
		{
			star2sprite.spriteName = "time_starDeath_04";
		}
		Invoke("ChangeStarDead25",0.1f);
	}
	void ChangeStarDead25()
	{
		if(ongame == true)
		{
			star2sprite.spriteName = "time_starDeath_05";
		}	
	}
	
	void ChangeStarDead31()
	{
		timernoraml.star3.transform.localScale = new Vector3(1.5f,1.5f,1f);
		if(ongame == true)
		{
			star3sprite.spriteName = "time_starDeath_01";
		}
		Invoke("ChangeStarDead32",0.1f);
		onsound = false;
	}
	void ChangeStarDead32()
	{
		if(ongame == true)
		{	
			star3sprite.spriteName = "time_starDeath_02";
		}
		Invoke ("ChangeStarDead33",0.1f);
	}
	void ChangeStarDead33()
	{
		if(ongame == true)
		{
			star3sprite.spriteName = "time_starDeath_03";
		}
		Invoke("ChangeStarDead34",0.1f);
	}
	void ChangeStarDead34()
	{
		if(ongame == true)
		{
			star3sprite.spriteName = "time_starDeath_04";
		}
		Invoke("ChangeStarDead35",0.1f);
	}
	void ChangeStarDead35()
	{
		if(ongame == true)
		{
			star3sprite.spriteName = "time_starDeath_05";
		}
		onsound = false;
	}
}
