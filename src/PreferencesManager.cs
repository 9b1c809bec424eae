/*
 * Keeps the game's saved progress, settings and timers in PlayerPrefs, with one static Get/Set
 * pair per key. Most keys begin with the text from GetPrefix. The heart item flags, buy history,
 * level payment, chapter open, UI tutorial and language keys are stored without it. Every setter
 * calls PlayerPrefs.Save straight after writing. Several setters also copy the value into a
 * StaticManager field, so the in-memory state that StaticManager.StartStaticManager loads once
 * stays in step with storage. Flags are stored as 1 or 0, and dates as strings in the current
 * culture.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class PreferencesManager {
	/// <summary>
	/// Reads storage directly, not StaticManager.sunlight, and returns 5 when no heart count has
	/// been saved.
	/// </summary>
	public static int GetHeart() {
		return PlayerPrefs.GetInt (GetPrefix () + "Heart_", 5);
	}
	
	public static void SetHeart(int heartnum) {
		// The live heart count is StaticManager.sunlight, so both the field and the key change;
		// the field is set before the write.
		StaticManager.sunlight = heartnum;
		PlayerPrefs.SetInt (GetPrefix () + "Heart_", heartnum);
		PlayerPrefs.Save();
	}
	
	public static int GetMaxHeart() {
		return PlayerPrefs.GetInt (GetPrefix () + "MaxHeart_", 5);
	}
	
	public static void SetMaxHeart(int maxheartnum) {
		// The field StaticManager.maxsunlight is updated alongside the stored value so code that
		// reads the field sees the new maximum without reloading.
		StaticManager.maxsunlight = maxheartnum;
		PlayerPrefs.SetInt (GetPrefix () + "MaxHeart_", maxheartnum);
		PlayerPrefs.Save();
	}
	
	public static int GetChargeTime() {
		// Returns 1200 when no charge time has been stored.
		return PlayerPrefs.GetInt (GetPrefix () + "HeartTime_", 1200);
	}
	
	public static void SetChargeTime(int hearttime) {
		StaticManager.chargeTime = hearttime;
		PlayerPrefs.SetInt (GetPrefix () + "HeartTime_", hearttime);
		PlayerPrefs.Save();
	}
	
	public static DateTime GetLastPlayTime() {
		// Dates are kept as strings from DateTime.ToString and read back with Convert.ToDateTime,
		// both using the current culture, so the stored text, and the default, must be written
		// in the culture that reads it.
		string timeText = PlayerPrefs.GetString (GetPrefix () + "LastPlayTime_", new DateTime(2014, 1, 1, 1, 1, 1).ToString ());
		
		// Convert.ToDateTime throws FormatException when the stored text cannot be parsed in the
		// current culture.
		return Convert.ToDateTime(timeText);
	}
	
	/// <summary>
	/// DateTime.Now is read twice, once for the field and once for the text, and the default
	/// ToString format drops fractions of a second, so the stored time can differ slightly from
	/// StaticManager.lastPlaytime.
	/// </summary>
	public static void SetLastPlayTime() {
		StaticManager.lastPlaytime = DateTime.Now;
		string timeText = DateTime.Now.ToString ();
		PlayerPrefs.SetString (GetPrefix () + "LastPlayTime_", timeText);
		PlayerPrefs.Save();
	}
	
	public static void SetLastPlayTime(DateTime date) {
		StaticManager.lastPlaytime = date;
		string timeText = date.ToString ();
		PlayerPrefs.SetString (GetPrefix () + "LastPlayTime_", timeText);
		PlayerPrefs.Save();
	}

	public static bool GetHeartItemState() {
		// Any positive stored value reads as true; an unset key reads as false.
		return PlayerPrefs.GetInt ("onHeartItemState", 0) > 0 ? true : false;
	}
	
	public static void SetHeartItemState(bool on) {
		// Only turning the flag on touches StaticManager.sunlightitem; turning it off leaves the
		// field unchanged. At load, StartStaticManager derives the same 2 from this key but gives
		// the per-item flag priority.
		if (on)
			StaticManager.sunlightitem = 2;
		PlayerPrefs.SetInt ("onHeartItemState", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetHeartPerItemState() {
		return PlayerPrefs.GetInt ("onHeartPerItemState", 0) > 0 ? true : false;
	}
	
	public static void SetHeartPerItemState(bool on) {
		// Same pattern with the value 3, which StartStaticManager checks first when both flags are
		// set.
		if (on)
			StaticManager.sunlightitem = 3;
		PlayerPrefs.SetInt ("onHeartPerItemState", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetBuyHistory() {
		return PlayerPrefs.GetInt ("BuyHistory", 0) > 0 ? true : false;
	}
	
	public static void SetBuyHistory(bool on) {
		PlayerPrefs.SetInt ("BuyHistory", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static DateTime GetItemEndTime() {
		// When nothing is stored, a fixed early default date is formatted and parsed back, so the
		// result is an end time in the past.
		string timeText = PlayerPrefs.GetString (GetPrefix () + "ItemEnd_", new DateTime(2014, 1, 1).ToString ());
		
		return Convert.ToDateTime(timeText);
	}
	
	public static void SetItemEndTime(DateTime date) {
		StaticManager.itemEndTime = date;
		PlayerPrefs.SetString (GetPrefix () + "ItemEnd_", date.ToString ());
		PlayerPrefs.Save();
	}
	
	public static bool GetLevelPayment(int level) {
		// The key is "Level_Payment_open_" plus the level index, with no prefix.
		return PlayerPrefs.GetInt ("Level_Payment_open_" + level, 0) > 0 ? true : false;
	}
	
	public static void SetLevelPayment(int level, bool on) {
		// Marking a level paid sets its levelscore entry to -2, the same marker StartStaticManager
		// gives a paid level whose stored score is 0. The level must lie in 0 to maxlevel-1, or
		// the array access throws before anything is stored.
		if(on)
			StaticManager.levelscore[level] = -2;
		PlayerPrefs.SetInt ("Level_Payment_open_" + level, on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetRock(int chapter) {
		return PlayerPrefs.GetInt ("Chapter_open_" + chapter, 0) > 0 ? true : false;
	}
	
	public static void SetRock(int chapter, bool on) {
		// Opening a chapter also makes it StaticManager.presentChapter; closing one leaves
		// presentChapter as it is.
		if(on)
			StaticManager.presentChapter = chapter;
		PlayerPrefs.SetInt ("Chapter_open_" + chapter, on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetUITutorial() {
		return PlayerPrefs.GetInt ("UITutorial_", 0) > 0 ? true : false;
	}
	
	public static void SetUITutorial(bool on) {
		PlayerPrefs.SetInt ("UITutorial_", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetPaymentPopupConfirm(int chapter) {
		return PlayerPrefs.GetInt (GetPrefix () + "PaymentPopup" + chapter, 0) > 0 ? true : false;
	}
	
	public static void SetPaymentPopupConfirm(int chapter, bool isReview) {
		PlayerPrefs.SetInt (GetPrefix () + "PaymentPopup" + chapter, isReview ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetReviewConfirm(string postFix) {
		return PlayerPrefs.GetInt (GetPrefix () + "ReviewConfirm_" + postFix, 0) > 0 ? true : false;
	}
	
	public static void SetReviewConfirm(string postFix, bool isReview) {
		PlayerPrefs.SetInt (GetPrefix () + "ReviewConfirm_" + postFix, isReview ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetSkillConfirm(string postFix) {
		return PlayerPrefs.GetInt (GetPrefix () + "SkillConfirm_" + postFix, 0) > 0 ? true : false;
	}
	
	public static void SetSkillConfirm(string postFix, bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "SkillConfirm_" + postFix, on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetFacebookConfirm(string postFix) {
		return PlayerPrefs.GetInt (GetPrefix () + "FacebookConfirm_" + postFix, 0) > 0 ? true : false;
	}
	
	public static void SetFacebookConfirm(string postFix, bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "FacebookConfirm_" + postFix, on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetFirstLogin() {
		// Unlike most flags here, an unset key reads as true, so the first call before
		// SetFirstLogin returns true.
		return PlayerPrefs.GetInt (GetPrefix () + "FirstLogin", 1) > 0 ? true : false;
	}
	
	public static void SetFirstLogin(bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "FirstLogin", on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static DateTime GetFirstLoginTime() {
		// When no time is stored, the current time is returned but not saved, so each call before
		// SetFirstLoginTime gives a different result.
		string timeText = PlayerPrefs.GetString (GetPrefix () + "FirstTime_", DateTime.Now.ToString ());
		
		return Convert.ToDateTime(timeText);
	}
	
	public static void SetFirstLoginTime() {
		string timeText = DateTime.Now.ToString ();
		PlayerPrefs.SetString (GetPrefix () + "FirstTime_", timeText);
		PlayerPrefs.Save();
	}

	public static bool GetFacebookLoginState() {
		// An unset key reads as true.
		return PlayerPrefs.GetInt (GetPrefix () + "FacebookLoginState", 1) > 0 ? true : false;
	}
	
	public static void SetFacebookLoginState(bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "FacebookLoginState", on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetReview() {
		// No default is passed, so PlayerPrefs returns 0 for a missing key and the result is
		// false.
		return PlayerPrefs.GetInt (GetPrefix () + "Review_") > 0 ? true : false;
	}
	
	public static void SetReview(bool isReview) {
		PlayerPrefs.SetInt (GetPrefix () + "Review_", isReview ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static int GetLastPlayLevel() {
		return PlayerPrefs.GetInt (GetPrefix () + "Galvovex_LastPlayLevel", 1);
	}
	
	public static void SetLastPlayLevel(int level) {
		PlayerPrefs.SetInt (GetPrefix () + "Galvovex_LastPlayLevel", level);
		PlayerPrefs.Save();
	}
	
	public static int GetPromotionEvent() {
		// Returns -1 when unset, which keeps "never set" apart from index 0.
		return PlayerPrefs.GetInt (GetPrefix () + "PromotionEvent", -1);
	}
	
	public static void SetPromotionEvent(int index) {
		PlayerPrefs.SetInt (GetPrefix () + "PromotionEvent", index);
		PlayerPrefs.Save();
	}
	
	public static int GetPromotionPopup() {
		return PlayerPrefs.GetInt (GetPrefix () + "PromotionPopup", 0);
	}
	
	public static void SetPromotionPopup(int index) {
		PlayerPrefs.SetInt (GetPrefix () + "PromotionPopup", index);
		PlayerPrefs.Save();
	}
	
	public static DateTime GetPromotionEndTime() {
		string timeText = PlayerPrefs.GetString (GetPrefix () + "PromotionEnd_", new DateTime(2014, 1, 1).ToString ());
		
		return Convert.ToDateTime(timeText);
	}
	
	public static void SetPromotionEndTime() {
		// The end time is thirty minutes after the current local time.
		string timeText = (DateTime.Now + TimeSpan.FromMinutes(30)).ToString (); 
		PlayerPrefs.SetString (GetPrefix () + "PromotionEnd_", timeText.ToString ());
		PlayerPrefs.Save();
	}
	
	public static void SetPromotionEndTime(DateTime date) {
		PlayerPrefs.SetString (GetPrefix () + "PromotionEnd_", date.ToString ());
		PlayerPrefs.Save();
	}

	public static DateTime GetInviteTime() {
		string timeText = PlayerPrefs.GetString (GetPrefix () + "InviteTime", new DateTime(2014, 1, 1).ToString ());
		
		return Convert.ToDateTime(timeText);
	}
	
	public static void SetInviteTime() {
		PlayerPrefs.SetString (GetPrefix () + "InviteTime", DateTime.Now.ToString ());
		PlayerPrefs.Save();
	}
	
	public static void SetInviteTime(DateTime date) {
		PlayerPrefs.SetString (GetPrefix () + "InviteTime", date.ToString ());
		PlayerPrefs.Save();
	}

	public static int GetInviteReward() {
		return PlayerPrefs.GetInt (GetPrefix () + "InviteEvent", 0);
	}
	
	public static void SetInviteReward(int index) {
		PlayerPrefs.SetInt (GetPrefix () + "InviteEvent", index);
		PlayerPrefs.Save();
	}

	public static DateTime GetPromotionDay() {
		string timeText = PlayerPrefs.GetString (GetPrefix () + "PromotionDay", new DateTime(2014, 1, 1).ToString ());
		
		return Convert.ToDateTime(timeText);
	}
	
	public static void SetPromotionDay() {
		string timeText = DateTime.Now.ToString ();
		PlayerPrefs.SetString (GetPrefix () + "PromotionDay", timeText.ToString ());
		PlayerPrefs.Save();
	}
	
	public static void SetPromotionDay(DateTime date) {
		PlayerPrefs.SetString (GetPrefix () + "PromotionDay", date.ToString ());
		PlayerPrefs.Save();
	}
	
	public static int GetSunlight() {
		// This key holds the coin count (StaticManager.coin), not the heart count stored under
		// "Heart_".
		return PlayerPrefs.GetInt (GetPrefix () + "Sunlight_", 0);
	}
	
	public static void SetSunlight(int sunlight) {
		// Only a rise is reported, as the difference: going from 40 to 55 coins sends 15 to
		// "GetCoins". An object tagged "GAManager" must then exist, or the call fails before the
		// coin field and storage change.
		if (StaticManager.coin < sunlight) {
			GameObject.FindGameObjectWithTag ("GAManager").SendMessage ("GetCoins", sunlight - StaticManager.coin);
		}
		StaticManager.coin = sunlight;
		PlayerPrefs.SetInt (GetPrefix () + "Sunlight_", sunlight);
		PlayerPrefs.Save();
	}

	public static int GetItem(int index) {
		return PlayerPrefs.GetInt (GetPrefix () + "SkillItem_" + index, 0);
	}
	
	public static void SetItem(int index, int item) {
		// Indexes 1 to 4 are mirrored into StaticManager.skill1 to skill4; any other index is only
		// stored.
		if (index == 1)
			StaticManager.skill1 = item;
		else if (index == 2)
			StaticManager.skill2 = item;
		else if (index == 3)
			StaticManager.skill3 = item;
		else if (index == 4)
			StaticManager.skill4 = item;
	
		PlayerPrefs.SetInt (GetPrefix () + "SkillItem_" + index, item);
		PlayerPrefs.Save();
	}

	public static bool GetItemReward(int index) {
		return PlayerPrefs.GetInt (GetPrefix () + "SkillItemReward_" + index, 0) > 0 ? true : false;
	}
	
	public static void SetItemReward(int index, bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "SkillItemReward_" + index, on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static bool GetFacebookReward(int level) {
		return PlayerPrefs.GetInt (GetPrefix () + "FacebookReward" + level, 0) > 0 ? true : false;
	}
	
	public static void SetFacebookReward(int level, bool on) {
		PlayerPrefs.SetInt (GetPrefix () + "FacebookReward" + level, on ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static string GetLanguage() {
		return PlayerPrefs.GetString ("Language", string.Empty);
	}
	
	public static void SetLanguage(string language) {
		PlayerPrefs.SetString ("Language", language);
		PlayerPrefs.Save();
	}

	public static string GetInstallLanguage() {
		return PlayerPrefs.GetString ("InstallLanguage_", string.Empty);
	}
	
	public static void SetInstallLanguage(string language) {
		PlayerPrefs.SetString ("InstallLanguage_", language);
		PlayerPrefs.Save();
	}
	
	public static int GetBestTime(string postFix) {
		// Returns -1 when no best time has been recorded for this postfix.
		int time = PlayerPrefs.GetInt (GetPrefix () + "BestTime_" + postFix, -1);
		return time;
	}
	
	public static void SetBestTime(string postFix, int time) {
		PlayerPrefs.SetInt (GetPrefix () + "BestTime_" + postFix, time);
		PlayerPrefs.Save();
	}
	
	public static int GetLevelScore(string postFix) {
		// Returns -1 when no score is stored; StartStaticManager counts only positive scores
		// towards stars.
		int score = PlayerPrefs.GetInt (GetPrefix () + "LevelScore_" + postFix, -1);
		return score;
	}
	
	public static void SetLevelScore(string postFix, int score) {
		PlayerPrefs.SetInt (GetPrefix () + "LevelScore_" + postFix, score);
		PlayerPrefs.Save();
	}
	
	public static bool GetBackgroundMusic() {
		int stored = PlayerPrefs.GetInt (GetPrefix () + "Audio_Background", 1);
		// Only exactly 1 counts as on, so any other stored number reads as off; an unset key reads
		// as on.
		return stored == 1 ? true : false;
	}
	
	public static void SetBackgroundMusic(bool isBackground) {
		PlayerPrefs.SetInt (GetPrefix () + "Audio_Background", isBackground ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetSoundEffect() {
		int stored = PlayerPrefs.GetInt (GetPrefix () + "Audio_Effect", 1);
		return stored == 1 ? true : false;
	}
	
	public static void SetSoundEffect(bool isEffect) {
		PlayerPrefs.SetInt (GetPrefix () + "Audio_Effect", isEffect ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static bool GetSunlightState(string postFix) {
		return PlayerPrefs.GetInt (GetPrefix () + "Give_Sunlight_" + postFix, 0) > 0 ? true : false;
	}
	
	public static void SetSunlightState(string postFix, bool state) {
		PlayerPrefs.SetInt (GetPrefix () + "Give_Sunlight_" + postFix, state ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Every prefixed key depends on this text, so changing it makes all earlier saved prefixed
	/// values unreachable.
	/// </summary>
	public static string GetPrefix() {
		string prefix;
		prefix = "Galvovex_";
		return prefix;
	}
}
