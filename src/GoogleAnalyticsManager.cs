/*
 * Sets up the GAAndroid tracker on Start, then reports screen views, events and per-user custom
 * dimensions through it. Start turns on logging, sets a 60-second dispatch period and requests a
 * session start. It then starts the tracker with one or two IDs, depending on install language.
 * Last, it sets custom dimensions 1 to 3: device identifier, paid or free, and days since first
 * login. SendEvent maps store and item labels to product names before sending. GAAndroid.dispatch
 * is called on quit and whenever the app pauses.
 */
using System;
using UnityEngine;

public class GoogleAnalyticsManager : MonoBehaviour {
	
	void Start () {
		GAAndroid.getVersion();
		GAAndroid.setLogParam(true, false);
		GAAndroid.setDispatchPeriod(60);
		GAAndroid.setStartSession(true);
		// Russian installs start the tracker with two IDs and all others with one; the choice uses
		// the install language, not the current display language.
		if(PreferencesManager.GetInstallLanguage() == "Russian")
		{
			GAAndroid.startTracker("UA-00000000-2", "UA-00000000-1");
		}
		else
		{
			GAAndroid.startTracker("UA-00000000-1");
		}
		UserID ();
		UserType();
		LevelSession();
	}
	
	public void SendScreen(string page) {
		GAAndroid.sendView(page);
	}
	
	/// <summary>
	/// objs is read as category, action and label, so fewer than three entries throws and a
	/// non-string entry fails its cast. Listed labels become product names (for example, coin3
	/// becomes 500coins); any other label is sent unchanged.
	/// </summary>
	public void SendEvent (object[] objs) {	
		string category = (string)objs[0];
		string action = (string)objs[1];
		string label = (string)objs[2];
		string product = "unknown";
		if(label == "coin1") product = "100coins";
		else if(label == "coin2") product = "200coins";
		else if(label == "coin3") product = "500coins";
		else if(label == "coin4") product = "1000coins";
		else if(label == "coin5") product = "2000coins";
		else if(label == "coin6") product = "10000coins";
		else if(label == "sunlight1") product = "10sunlight";
		else if(label == "sunlight2") product = "day_free";
		else if(label == "sunlight3") product = "week_free";
		else if(label == "sunlight4") product = "unlimited";
		else if(label == "chapter1") product = "more_stage_1";
		else if(label == "chapter2") product = "more_stage_2";
		else if(label == "chapter3") product = "more_stage_3";
		else if(label == "chapter4") product = "more_stage_4";
		else if(label == "chapter5") product = "more_stage_5";
		else if(label == "chapter6") product = "more_stage_6";
		else if(label == "promotion01") product = "sunlight_special";
		else if(label == "promotion2") product = "sunlight_unlimited_and_skill_pack";
		else if(label == "promotion3") product = "sunlight_unlimited_and_skill_pack2";
		else if(label == "promotion4") product = "sunlight_mega_discount";
		else if(label == "promotion5") product = "coin_and_skill_pack1";
		else if(label == "promotion6") product = "coin_and_skill_pack2";
		else if(label == "promotion7") product = "coin_and_skill_pack3";
		else if(label == "promotion8") product = "coin_and_skill_pack4";
		else if(label == "promotion9") product = "coin_and_skill_pack5";
		else if(label == "promotion10") product = "coin_and_skill_pack6";
		else if(label == "SEED_MINUS") product = "lightning";
		else if(label == "SEED_SPEED_UP") product = "healer";
		else if(label == "BREAK_WALL") product = "recycler";
		else if(label == "CHANGE_TO_GALVOVEX") product = "converter";
		else product = label;
		GAAndroid.sendEvent(category, action, product);
	}

	void LevelCompletions(){
		GAAndroid.setCustomMetric(1, 1);
	}

	void GetCoins(int coin){
		GAAndroid.setCustomMetric(2, 1);
	}

	void UserID(){
		string userid = SystemInfo.deviceUniqueIdentifier;
		GAAndroid.setCustomDimension(1, userid);
	}

	void UserType(){
		if(PreferencesManager.GetBuyHistory()==true)
		{
			GAAndroid.setCustomDimension(2, "paid");
		}
		else{
			GAAndroid.setCustomDimension(2, "free");
		}
	}

	void LevelSession(){
			// While the UI tutorial flag is not true, the days since first login are reported;
			// once it is true, dimension 3 is fixed at "0day".
			if(PreferencesManager.GetUITutorial() != true){
				DateTime date_now = System.DateTime.Now;
				DateTime date_login = PreferencesManager.GetFirstLoginTime();
				TimeSpan ts = date_now - date_login;
				// Counts whole days, truncated toward zero; for example, 2.7 days gives 2, and
				// dimension 3 becomes "2day".
				int day_login = (int)(float.Parse(ts.TotalDays.ToString()));
				GAAndroid.setCustomDimension(3, day_login + "day");
			}
			else{
				GAAndroid.setCustomDimension(3, "0day");
			}
	}

	void OnApplicationQuit() {
		// Force a dispatch before this application quits.
		GAAndroid.dispatch();
	}
	
	/// <summary>
	/// Dispatches only when the app goes to the background (pause is true), not when it resumes.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			GAAndroid.dispatch();
		}
	}
}
