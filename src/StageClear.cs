/*
 * Drives the level-complete screen. Awake sends messages to the objects tagged "GAManager" and
 * "GameManager", reads the LevelData of the top window and resets the star icons. ShowContents
 * receives an object[] payload, turns the result into a 1 to 3 star score and a sunlight reward,
 * saves the best score and best time, and unlocks the next level. It then messages this same
 * object to run ShowStar and CountTime. The star timing fields are also passed to the star effect,
 * so the star pop-ups, the coin counting and the looping coin sound from SoundC stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageClear : MonoBehaviour {

	public GameObject[] stars;
	public GameObject[] deadstars;
	public UILabel timeLabel;
	public UILabel bestTimeLabel;
	public UILabel sunlightLabel;
	public UILabel LevelLabel;
	public GameObject NewTexture;
	LevelData leveldata ;
	public GameObject panel;
	public GameObject StareffectPrefab;
	public ParticleSystem bubble;
	
	public AudioClip soundcoin;
	
	/// <summary>
	/// Seconds after ShowStar starts at which each star lights. cointime is the extra gap before
	/// sunlight counting begins.
	/// </summary>
	float star1time = 1.2f;
	float star2time = 1.9f;
	float star3time = 2.6f;
	float cointime = 0.7f;
	/// <summary>
	/// True while CountTime is counting. SoundC keeps looping the coin sound until this turns
	/// false.
	/// </summary>
	private bool oncount;
	void Awake() {		

		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen","level_complete_screen");
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("LevelCompletions");

		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
		WindowData data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		
		// The cast result is kept because GetScore and the clear-type checks in ShowContents read
		// clearType from it.
		leveldata = (LevelData) data.GetValue("LevelData");
		NewTexture.SetActive(false);
		// 스타 비활성화
		for(int i=0;i<3;i++)
		{
			stars[i].SetActive(false);
			deadstars[i].SetActive(true);
		}
		oncount = false;
	}
	
	/// <summary>
	/// SendMessage payload in a fixed order: time, totalGalvovexSeed, totalSeed, level index, then
	/// the score gap list. The first four must be boxed ints or the casts throw.
	/// </summary>
	void ShowContents(object[] objs) {
		int time = (int)objs[0];
		int totalGalvovexSeed = (int)objs[1];
		int totalSeed = (int)objs[2];
		int levelindex = (int)objs[3];
		
		List<Vector2> scoreGap = (List<Vector2>) objs[4];
		
		this.ShowContents (time, scoreGap, totalGalvovexSeed, totalSeed, levelindex);
	}
	
	/// <summary>
	/// Each wait is the gap to the next threshold, so the stars appear at 1.2 s, 1.9 s and 2.6 s
	/// after the start. The effect prefab gets the same times, so its pop-ups line up with the
	/// icons.
	/// </summary>
	IEnumerator ShowStar(int score) {
		
		GameObject stareffect;
		stareffect = (GameObject)Instantiate(StareffectPrefab);
		stareffect.SendMessage("GetScore", new object[]{score, star1time, star2time, star3time});
		yield return new WaitForSeconds(star1time);
		if(score >= 1)
		{
			stars[0].SetActive(true);
			deadstars [0].SetActive (false);
		}
		
		yield return new WaitForSeconds(star2time - star1time);
		if(score >= 2)
		{
			
			stars[1].SetActive(true);
			deadstars [1].SetActive (false);
		}
		
		yield return new WaitForSeconds(star3time - star2time);
		if(score >= 3)
		{
			
			stars[2].SetActive(true);
			deadstars [2].SetActive (false);
		}
	}
	
	/// <summary>
	/// The payload is {sunlight, score}. With score 3 the total delay is 0.5 + (2.6 + 0.7 − 0.5) =
	/// 3.3 s, which is star3time plus cointime. A score outside 1 to 3 adds no extra wait.
	/// </summary>
	IEnumerator CountTime(object[] objs) {
		oncount = true;

		yield return new WaitForSeconds(0.5f);
		int sunlight = (int)objs[0];
		int score = (int)objs[1];

		if(score == 1)
		{
			yield return new WaitForSeconds(star1time + cointime - 0.5f);		
		}		
		if(score == 2)
		{
			yield return new WaitForSeconds(star2time + cointime - 0.5f);
		}
		if(score == 3)
		{
			yield return new WaitForSeconds(star3time + cointime - 0.5f);
		}
		this.gameObject.SendMessage("SoundC");
		yield return new WaitForSeconds(0.5f);
		int t = 0;
		// The label counts up one unit every 0.03 s, so 10 sunlight takes about 0.3 s.
		while (t < sunlight) {
			yield return new WaitForSeconds(0.03f);
			this.sunlightLabel.text = t.ToString();
			t++;
		}
		// Sets the final value even when sunlight is 0 or below and the loop never runs.
		this.sunlightLabel.text = sunlight.ToString();
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
		// Ends the SoundC loop once its current 0.15 s wait finishes.
		oncount = false;
	}
	
	IEnumerator SoundC() {
		while(oncount)
		{
			if(soundcoin != null)
			{
				AudioManager.instance.PlayEffect(soundcoin);
			}
			yield return new WaitForSeconds(0.15f);
		}
	}

	
	void ShowContents(int time, List<Vector2> scoreGap, int totalGalvovexSeed, int totalSeed, int level) {

		if(StaticManager.Version != "3g")
		{
			bubble.Play();
		}

		// Resets the failure count that Timer compares with easymodeFailCount to switch on the
		// easier thresholds.
		StaticManager.failedcount[level] = 0;

		panel.animation["stageSuccess"].speed = 1;
		panel.animation.Play ("stageSuccess");
		
		// show level number
		string levelname = LevelData.GetLevelSigniture (level);
		LevelLabel.text = level.ToString();
		
		int score = ScoreToStars(GetScore(time, totalGalvovexSeed, totalSeed), scoreGap);
		
		
		// set star on stage clear bg
		gameObject.SendMessage("ShowStar", score);
		
		// The reward is 3 when the stored score doesn't improve. For levels up to 45, a first
		// clear gives 6, 8 or 10 for 1, 2 or 3 stars. Going from 1 star adds 2 or 4, and going
		// from 2 to 3 adds 2. Above 45 these become 9, 12, 15 and +3, +6, +3. Example: level 10
		// first cleared with 2 stars gives 8. Raising it to 3 stars later gives 3 + 2 = 5.
		int addsunlight = 3;
		int beforescore = PreferencesManager.GetLevelScore(levelname);
		if(beforescore < score)
		{
			if( level <=45)
			{
				if(beforescore == 0)
				{
					if(score == 1)
					{
						addsunlight = 6;
					}
					else if(score == 2)
					{
						addsunlight = 8;
					}
					else if(score == 3)
					{
						addsunlight = 10;
					}
				}

				else if(beforescore == 1)
				{
					if(score == 2)
					{
						addsunlight += 2;
					}
					else if(score ==  3)
					{
						addsunlight += 4;
					}
				}

				else if(beforescore == 2)
				{
					if (score == 3)
					{
						addsunlight += 2;
					}
				}
			}

			else
			{
				if(beforescore == 0)
				{
					if(score == 1)
					{
						addsunlight = 9;
					}
					else if(score == 2)
					{
						addsunlight = 12;
					}
					else if(score == 3)
					{
						addsunlight = 15;
					}
				}
				
				else if(beforescore == 1)
				{
					if(score == 2)
					{
						addsunlight += 3;
					}
					else if(score ==  3)
					{
						addsunlight += 6;
					}
				}
				
				else if(beforescore == 2)
				{
					if (score == 3)
					{
						addsunlight += 3;
					}
				}
			}
		}
		
		
		
		// The stored score only ever goes up, both in preferences and in the in-memory table.
		if(beforescore < score)
		{
			PreferencesManager.SetLevelScore(levelname, score);
			StaticManager.levelscore[level] = score;
		}

		// The reward is saved right away. CountTime only animates the label.
		PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + addsunlight);
		
		//cast sunlight star
		gameObject.SendMessage("CountTime", new object[]{addsunlight, score});
		
		// set current max score
		
		int totalScore = (int)GetScore(time, totalGalvovexSeed, totalSeed);
		
		// In defence a higher percentage is a record. Otherwise a lower raw time in hundredths is
		// a record, and a stored best of 0 or less counts as no record yet.
		int beforeBestTime = PreferencesManager.GetBestTime(levelname);
		if( leveldata.clearType == "defence" ) {
			if( beforeBestTime < totalScore )
			{
				NewTexture.SetActive(true);
				beforeBestTime = totalScore;
				PreferencesManager.SetBestTime(levelname, totalScore);
			}
		}
		else {
			if( beforeBestTime > 0 && beforeBestTime <= time)
			{
			}
			else
			{
				NewTexture.SetActive(true);
				beforeBestTime = time;
				PreferencesManager.SetBestTime(levelname, time);
			}
		}

		if( leveldata.clearType == "defence" ) {
			bestTimeLabel.text = PreferencesManager.GetBestTime(levelname) + " %";
			timeLabel.text = totalScore +  " %";
		}
		else {
			bestTimeLabel.text = Utils.TimeToString(PreferencesManager.GetBestTime(levelname));
			timeLabel.text = Utils.TimeToString(time);
		}

		// Skipped when the level is a multiple of 15, for example 15 or 30. A negative next-level
		// score means locked, and setting it to 0 unlocks that level.
		if( level%15 != 0 ) {
			if( StaticManager.levelscore[level+1] < 0 ) {
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level+1), 0);
				StaticManager.levelscore[level+1] = 0;
			}
		}

		// The score upload runs only when downloadingprogress is not −1.
		if (FacebookServerManager.downloadingprogress != -1) {
			GameObject.FindGameObjectWithTag("ServerManager").SendMessage("UploadScore",level);
		}
	}
	
	
	
	/// <summary>
	/// Returns i+1, capped at 3, for the first range i with x ≤ score &lt; y, and 1 when no range
	/// matches. Example: ranges (0,30), (30,45), (45,60) and score 40 match index 1, giving 2
	/// stars.
	/// </summary>
	int ScoreToStars(float score, List<Vector2> scoreGap) {
		
		for(int i=0;i<scoreGap.Count;i++){
			if ( scoreGap[i].x <= score ) {
				if( scoreGap[i].y > score ) {
					
					return Mathf.Min(i+1, 3);
				}
			}
		}
		
		return 1;
	}
	
	
	
	
	
	/// <summary>
	/// Defence returns the percentage of galvovex seeds, e.g. 45 of 60 → 75. Otherwise time is in
	/// hundredths and integer division drops the fraction, e.g. 1234 → 12.
	/// </summary>
	float GetScore(int time, int totalGalvovexSeed, int totalSeed) {
		
		if( leveldata.clearType == "defence" ) {
			// If totalSeed is 0, the float division gives NaN or infinity rather than throwing.
			float totalscore = ((float)(totalGalvovexSeed*100))/(float)totalSeed; 
			return totalscore;
		}
		return time/100;
	}
}
