/*
 * Handles the popups on the stage selection screen, starting one second after Start. CheckPopup
 * takes one path. With no sunlight, or more than two failures on the last played level, it goes to
 * the promotion logic. Otherwise it may show the UI tutorial on level 1, the skill unlock on level
 * 2, or a review prompt. Accepting the review opens a link chosen by install language and sets
 * onreview; the next pause callback then grants 100 sunlight one second later. PromotionEvent
 * decides between the first and second promotion popups and records the step in
 * StaticManager.promotionpopup.
 */
using UnityEngine;
using System.Collections;
using System;

public class StageSelectionDialog : MonoBehaviour {
	public GameObject okDialogPrefab;
	public GameObject yesnoDialogPrefab;
	public GameObject skillDialogPrefab;
	public GameObject rewardDialogPrefab;
	public GameObject UITutorialPrefab;
	public GameObject PromotionPrefab;
	public GameObject FacebookLoginPrefab;
	private string ReviewURL;
	private MyLocalization local;
	private int level;
	private int levelscore;
	public GameObject specialOfferBtn;
	public AudioClip soundcoin;
	private bool onreview;
	
	// Use this for initialization
	void Awake () {
		level = PreferencesManager.GetLastPlayLevel ();
		// Both level and levelscore refer to the last played level. The other checks in this class
		// use these fields unless a level is passed in.
		levelscore = StaticManager.levelscore[level];
		UITutorialPrefab.SetActive(false);	
		onreview = false;
		
		
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		if(PreferencesManager.GetInstallLanguage() == "Russian"){
			ReviewURL = "http://play.google.com/store/apps/details?id=com.elsavik.galvovex&hl=ru";
		}else if(PreferencesManager.GetInstallLanguage() == "Spanish"){
			ReviewURL = "http://blog.studio.example/review/Spanish/review_es.html";
		}else{
			ReviewURL = "http://blog.studio.example/review/English/review.html";
		}
		
	}
	
	void Start () {
		// Invoke calls by name, so CheckPopup must keep that exact name.
		Invoke("CheckPopup", 1f);
	}
	
	private void CheckPopup() {
		if(StaticManager.sunlight == 0 || StaticManager.failedcount[PreferencesManager.GetLastPlayLevel()] > 2){
			PromotionEvent();
		}else if(StaticManager.sunlight>0) {
			StaticManager.outofsunlight = false;
			// The review branch matches levels 10, 25, 40 and so on, and only when that level has
			// a score above zero.
			if (level == 1) CheckUITutorial ();
			else if (level == 2 && levelscore > 0)	CheckSkillConfirm (2);
			else if (level % 15 == 10 && levelscore > 0) CheckReviewConfirm();
				
		}
	}

	private void CheckUITutorial () {
#region CheckUITutorial
		if (PreferencesManager.GetUITutorial () == false) {			
			UITutorialPrefab.SetActive(true);
			UITutorialPrefab.GetComponent<UITutorial>().Load();		
		}
#endregion
	}
	
	private void CheckFacebookLogin() {
		if (!FB.IsLoggedIn) {
			GameObject obj = (GameObject)Instantiate(FacebookLoginPrefab);
			Facebook_Login pop = obj.GetComponent<Facebook_Login>();
			pop.localText = "option_fb_log_in";
			obj.SetActive(true);
		}
	}
	
	private void CheckReviewConfirm() {
#region CheckReviewConfirm
		// The prompt appears at most once per level key, and only if no review reward was given
		// yet and CheckAllClear passes.
		if (PreferencesManager.GetReview() == false && CheckAllClear(level) == true && PreferencesManager.GetReviewConfirm("Galvovex_" + level) == false) {
			CheckReview(level);
		}
#endregion		
	}
	
	private bool CheckAllClear(int level) {
#region 
		// Every level from 1 up to the given one must have a score of at least 0, and a score of
		// exactly 0 also needs a recorded payment. Index 0 is never checked.
		for (int i = 1; i <= level; i++) {
			// Check level pass
			int levelscore = StaticManager.levelscore[i];		

			if (levelscore < 0)	return false;
			else if (levelscore == 0 && PreferencesManager.GetLevelPayment(i) == false)	return false;
		}
		
#endregion
		return true;
		
	}
	
	private void CheckReview(int level) {
#region CheckReview
			// The confirm flag is saved before the dialog opens, so saying no still stops the
			// prompt from coming back for this level.
			PreferencesManager.SetReviewConfirm("Galvovex_" + level, true);
			GameObject obj = (GameObject)Instantiate(yesnoDialogPrefab);
			newDialog_YesNo yesno = obj.GetComponent<newDialog_YesNo>();
			yesno.receiver = gameObject;
			yesno.localText = "review_confirm";
			yesno.yesFunctionName = "GetReviewConfirm";
			obj.gameObject.SetActive(true);
#endregion
	}
	
	void GetReviewConfirm() {
		onreview = true;
		Application.OpenURL(ReviewURL);		
	}
	
	/// <summary>
	/// This callback runs on both pause and resume. Clearing onreview on the first call means the
	/// reward is scheduled only once, while promotionpopup is saved every time.
	/// </summary>
	void OnApplicationPause(bool isPause){
		PreferencesManager.SetPromotionPopup(StaticManager.promotionpopup);
		if(onreview){
			onreview = false;
			Invoke("ReviewReward",1f);
		}
	}
	
	/// <summary>
	/// The 100 added here matches the rewardnum shown in the dialog. A skillindex of -1 is passed
	/// to the reward dialog.
	/// </summary>
	void ReviewReward() {
			PreferencesManager.SetReview(true);
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 100);
			GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins", SendMessageOptions.RequireReceiver);
			gameObject.SendMessage("SoundC");
		
			GameObject obj = (GameObject)Instantiate(rewardDialogPrefab);
			newDialog_Reward dialog = obj.GetComponent<newDialog_Reward>();
			dialog.skillindex = -1;
			dialog.rewardnum = 100;
			dialog.msgkey = "review_reward";
			dialog.Refresh();
			obj.SetActive(true);					
	}
	
	IEnumerator SoundC(){
		// The coin sound plays five times, 0.2 s apart, about one second in all.
		for(int i =0; i<5;i++){
		if(soundcoin != null){
			AudioManager.instance.PlayEffect(soundcoin);
		}
		yield return new WaitForSeconds(0.2f);
		}
	}
	
	private void CheckSkillConfirm (int level) {
#region CheckSkillConfirm
		// Only levels 2, 15, 30 and 45 pass. The levelscore test uses the field for the last
		// played level, not the level argument.
		if (level == 2 || level == 15 || level == 30 || level == 45) {
			if (PreferencesManager.GetSkillConfirm("Galvovex_" + level) == false && levelscore != -1) {
				PreferencesManager.SetSkillConfirm("Galvovex_" + level, true);
				GameObject obj = (GameObject)Instantiate(skillDialogPrefab);
				newDialog_Skillunlock popup = obj.GetComponent<newDialog_Skillunlock>();
				popup.index = level;
				popup.Refresh();
				obj.SetActive(true);					
			}
		}
#endregion				
	}
	
	private void PromotionEvent() {
		// Promotions only start after level 15.
		if(PreferencesManager.GetLastPlayLevel()>15){
			DateTime nowTime = DateTime.Now;;
			DateTime promotionTime =PreferencesManager.GetPromotionDay();
			DateTime promoEndTime =PreferencesManager.GetPromotionEndTime();
			TimeSpan passed = (nowTime - promotionTime);
			TimeSpan left = (promoEndTime - nowTime);
			
			// Hours are cut down to whole numbers, so 23.9 hours becomes 23 and the first branch
			// needs at least 24 hours.
			int passedTime = (int)float.Parse(passed.TotalHours.ToString());
			int endTime = (int)float.Parse(left.TotalSeconds.ToString());
			
			// A new cycle starts here: the popup gets 1800 s (30 minutes) and the promotion day is
			// reset to now.
			if(passedTime > 23){ 	// If longer than 1 day(23 hours)
				StaticManager.promotionpopup = 1;
				GameObject obj = (GameObject)Instantiate(PromotionPrefab);
				obj.SendMessage("ShowPromotion");
				obj.GetComponent<PromotionPopup>().timer = 1800;
				specialOfferBtn.SendMessage("SetOffer");
				PreferencesManager.SetPromotionDay();
			}else if(passedTime <= 23 && endTime >0 ){
				// If 23 hours later and special offer no played
				if(StaticManager.promotionpopup == 0){
					// This branch needs exactly three failures, while CheckPopup lets in any count
					// above two.
					if(StaticManager.sunlight == 0 || StaticManager.failedcount[PreferencesManager.GetLastPlayLevel()]==3){
						StaticManager.promotionpopup = 1;
						GameObject obj = (GameObject)Instantiate(PromotionPrefab);
						obj.SendMessage("ShowPromotion");
						obj.GetComponent<PromotionPopup>().timer = (int)(PreferencesManager.GetPromotionEndTime() - DateTime.Now).TotalSeconds;
						specialOfferBtn.SendMessage("SetOffer");
						PreferencesManager.SetPromotionDay();
					}
				// Second Popup
				}else if(StaticManager.promotionpopup == 1){	
					if(StaticManager.sunlight == 0){
						StaticManager.promotionpopup = 2;
						GameObject obj = (GameObject)Instantiate(PromotionPrefab);
						obj.GetComponent<PromotionPopup>().timer = endTime;
						obj.SendMessage("ShowPromotion2", PreferencesManager.GetPromotionEvent());
						specialOfferBtn.SendMessage("SetOffer");
					}
				}
			}else if(endTime <0){
				StaticManager.promotionpopup=3;
			}
		}
	}
	

}
