/*
 * Handles the animation events of the broken-sunlight screen. It plays the break sound and counts
 * a failure for the level read from the window data. On exit or replay it chooses between loading
 * stage selection and reloading the popped window.
 */
using UnityEngine;
using System;

public class BrokeSunlightAni : MonoBehaviour {
	private WindowData data;
	private int levelIndex;
	
	public AudioClip soundBreak;
	
	void Awake () {
		data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
		levelIndex = (int)data.GetValue("iLevelIndex");
	}

	private void BrokePlay(string ani) {
		animation.Play(ani);
	}

	private void EndExitAni()
	{
		var data = new WindowData("StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", data);
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("Push", data);
	}

	private void EndReplayAni()
	{
		var dateTime = System.DateTime.Now;
		var promotionDay = PreferencesManager.GetPromotionDay();
		TimeSpan ts = dateTime-promotionDay;
		// Whole hours since the promotion day, truncated: 23.9 hours gives 23, so the check below
		// needs at least 24 hours.
		int time= (int)(float.Parse(ts.TotalHours.ToString()));
		if(levelIndex > 15 && time > 23){
			if(StaticManager.sunlight == 0 || StaticManager.failedcount[levelIndex] > 2){
				GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
				return;
			}
		}
		if(levelIndex > 15 && StaticManager.promotionpopup == 1){
			if(StaticManager.sunlight == 0 || StaticManager.failedcount[levelIndex] == 2){
				GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
				return;
			}
		}

		// With no sunlight left the level is not replayed.
		if(StaticManager.sunlight == 0){
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
		}
		else{
		var wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
		wm.SendMessage("LoadLevel", wm.Pop());
		}
	}
	
	private void SoundBroke() {
		if(soundBreak != null){	
			AudioManager.instance.PlayEffect(soundBreak);
		}
		// Counted on every break, so the failure thresholds in the replay check grow with each
		// replay.
		StaticManager.failedcount[levelIndex]++;
	}
}
