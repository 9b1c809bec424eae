/*
 * Drives the option side panel of the main screen. It opens and closes the panel by animation,
 * spawns the settings, skill, tutorial, promotion and login dialogs, counts down a special offer
 * and rewards invites. PanelOpen records whether the panel is out; every open or close disables
 * all buttons, and EndAni enables them again. Half a second after Awake, SetOffer uses the stored
 * promotion end time to decide whether to run the SpecialTimer countdown. That countdown shares
 * timer with OnApplicationPause and ButtonPromotionClick. Invite results come back through
 * LogCallback, which may grant a heart and refreshes the heart display.
 */
using UnityEngine;
using System.Collections;

public class OptionPanel : MonoBehaviour {

	bool PanelOpen;

	public GameObject tutorialDialogPrefab;
	public GameObject skillDialogPrefab;

	public GameObject settingPrefab;
	public GameObject specialOfferPrefab;
	public GameObject facebookLogin;
	public GameObject rewardDialogPrefab;
	public GameObject okPrefab;
	
    public GameObject description;

	public UIButton[] buttons;

	//for timer
	public GameObject specialOfferButton;
	public UILabel specialOfferTimer;
	int timer = 0;
	bool ontimer = false;
	int pcode = -1;

	void Awake(){
		specialOfferButton.SetActive (false);
		// SetOffer reads the promotion state half a second after the panel wakes, while the offer
		// button stays hidden.
		Invoke ("SetOffer", 0.5f);
	}
	
	void SetOffer(){
		pcode = PreferencesManager.GetPromotionEvent ();
		if (StaticManager.promotionpopup==1 || StaticManager.promotionpopup==2) {
			System.DateTime end = PreferencesManager.GetPromotionEndTime();
			System.DateTime now = System.DateTime.Now;
			System.TimeSpan t = end - now;
			// The remaining seconds are truncated to an int; an end time already past gives zero
			// or less.
			int rawtime = (int)(float.Parse(t.TotalSeconds.ToString()));
			timer = rawtime;
			// Example: an end time ten minutes away gives 600, which starts the countdown. An
			// expired end, or one more than 1800 seconds away, hides the button and clears the
			// stored event to -1.
			if(rawtime>0&&rawtime<=1800) // under 30min
			{
				// ontimer stops a second countdown from starting if SetOffer runs again.
				if(!ontimer)
					gameObject.SendMessage("SpecialTimer");
			}
			else
			{
				specialOfferButton.SetActive(false);
				PreferencesManager.SetPromotionEvent(-1);
			}
		} 
		else 
		{
			specialOfferButton.SetActive (false);
		}
	}

	/// <summary>
	/// Recomputes the remaining time from the stored end on both pausing and resuming, so the
	/// countdown matches the clock after time in the background.
	/// </summary>
	void OnApplicationPause(bool pause){
		System.DateTime end = PreferencesManager.GetPromotionEndTime();
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan t = end - now;
		int rawtime = (int)(float.Parse(t.TotalSeconds.ToString()));
		timer = rawtime;
	}

	IEnumerator SpecialTimer(){
		ontimer = true;
		specialOfferButton.SetActive(true);
		
		// timer is decremented before it is shown, so 600 first displays 9:59. The label shows
		// minutes and two-digit seconds.
		while (timer>0) {
			timer--;
			int min=timer/60;
			int sec=timer%60;
			specialOfferTimer.text=min+":"+sec.ToString("D2");
			yield return new WaitForSeconds (1.0f);
		}
		// When the count reaches zero, the offer expires the same way as in SetOffer.
		specialOfferButton.SetActive(false);
		PreferencesManager.SetPromotionEvent(-1);
	}
	
	IEnumerator Start () {
		// All buttons stay disabled for the first half second after the panel starts.
		for(int i=0;i<buttons.Length;i++)
			buttons[i].isEnabled=false;
		PanelOpen = false;
		
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<buttons.Length;i++)
			buttons[i].isEnabled=true;
	}
	
	void ButtonOptionClick(bool on) {
		// Acts only on a real change of state, so closing a closed panel or opening an open one
		// does nothing.
		if (on==false && PanelOpen == true) {
			PanelOpen = false;
			animation.Play ("backPanelAnimationClose");
			for(int i=0;i<buttons.Length;i++)
				buttons[i].isEnabled=false;
		} 
		else if (on==true && PanelOpen == false) {
			PanelOpen = true;
			animation.Play ("backPanelAnimation");
			for(int i=0;i<buttons.Length;i++)
				buttons[i].isEnabled=false;
		}
		
	}

	void ButtonOptionClickm(){

		// The description object gets SetTextMessage on every toggle, before the open state is
		// checked.
		description.SendMessage("SetTextMessage");

		if (PanelOpen == true) {
			// While a TutorialManager object exists, the open panel cannot be closed this way;
			// opening is not blocked.
			if (GameObject.FindGameObjectWithTag ("TutorialManager") == null) {
				
				PanelOpen = false;
				
				animation.Play ("backPanelAnimationClose");
				for(int i=0;i<buttons.Length;i++)
					buttons[i].isEnabled=false;
			}
		} 
		else {
			// Only opening sends the analytics event.
			GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[]{"main_screen", "tap_button", "option_screen"});
			PanelOpen = true;
			animation.Play ("backPanelAnimation");
			for(int i=0;i<buttons.Length;i++)
				buttons[i].isEnabled=false;
		}
	}

	/// <summary>
	/// Enables the buttons again after an open or close animation. The animation is stopped when
	/// the UI tutorial preference reads false.
	/// </summary>
	void EndAni(){
		for(int i=0;i<buttons.Length;i++)
			buttons[i].isEnabled=true;
		if (!PreferencesManager.GetUITutorial ()) {
			animation.Stop ();
		}
	}

	void ButtonSettingClick() {
		// Like the skill, tutorial and invite buttons, this does nothing while a TutorialManager
		// exists, and it closes an open panel before spawning its dialog.
		if (GameObject.FindGameObjectWithTag ("TutorialManager") == null) {
			if (PanelOpen == true) {
				animation.Play ("backPanelAnimationClose");
				PanelOpen = false;
			}
			Instantiate(settingPrefab);
		}
	}

	void ButtonSkillClick() {
		if (GameObject.FindGameObjectWithTag ("TutorialManager") == null) {

			if (PanelOpen == true) {
				animation.Play ("backPanelAnimationClose");
				PanelOpen = false;
			}
			GameObject dialog = (GameObject)Instantiate(skillDialogPrefab);
			newDialog_Skill skill=dialog.GetComponent<newDialog_Skill>();
			dialog.SetActive(true);

			// All locks and new markers start hidden. The chain below then shows locks from the
			// first unconfirmed Galvovex_ step: if 15 is unconfirmed, locks 2 to 4 show; if 30,
			// locks 3 and 4; if 45, lock 4 only; if all three are confirmed, none.
			skill.Lock2.SetActive(false);
			skill.Lock3.SetActive(false);
			skill.Lock4.SetActive(false);
			skill.New1.SetActive(false);
			skill.New2.SetActive(false);
			skill.New3.SetActive(false);
			skill.New4.SetActive(false);

			if(!PreferencesManager.GetSkillConfirm("Galvovex_"+15)){
				skill.Lock2.SetActive(true);
				skill.Lock3.SetActive(true);
				skill.Lock4.SetActive(true);
			}
			else
			if(!PreferencesManager.GetSkillConfirm("Galvovex_"+30)){
				skill.Lock3.SetActive(true);
				skill.Lock4.SetActive(true);
			}else
			if(!PreferencesManager.GetSkillConfirm("Galvovex_"+45)){
				skill.Lock4.SetActive(true);
			}
			
		}
	}

	void ButtonTutorialClick() {
		if (GameObject.FindGameObjectWithTag ("TutorialManager") == null) {
			if (PanelOpen == true) {
				animation.Play ("backPanelAnimationClose");
				PanelOpen = false;
			}
			GameObject dialog = (GameObject)Instantiate(tutorialDialogPrefab);
			dialog.SetActive(true);
		}
	}
	
	void ButtonPromotionClick(){
		StaticManager.iconclick = true;
		GameObject dialog = (GameObject) Instantiate (specialOfferPrefab); 
		// pcode is read here if SetOffer has not set it yet.
		if(pcode==-1)
		{
			pcode=PreferencesManager.GetPromotionEvent();
		}
		PromotionPopup pp=dialog.GetComponent<PromotionPopup>();
		// The dialog receives the remaining countdown seconds. The panel is then closed through
		// ButtonOptionClick, which does nothing if it is already closed.
		pp.timer=timer;
		dialog.SendMessage("ShowPromotion2",pcode);
		ButtonOptionClick(false);
	}

	void ButtonInviteClick() {
		if (GameObject.FindGameObjectWithTag ("TutorialManager") == null) {
			if (PanelOpen == true) {
				animation.Play ("backPanelAnimationClose");
				PanelOpen = false;
			}	
			// Logged-in users send an app request with a localized title and message; everyone
			// else gets the login dialog instead.
			if(FB.IsLoggedIn)
			{
				
				string MESSAGE_TITLE = GameObject.FindGameObjectWithTag ("WindowManager").GetComponent<MyLocalization>().Get ("FB_Invite_Message_Title").text;
				string MESSAGE = GameObject.FindGameObjectWithTag ("WindowManager").GetComponent<MyLocalization>().Get ("FB_Invite_Message").text;
				
				FB.AppRequest (
					MESSAGE,
					null,
					"",
					null,
					1,
					"Invite Friends",
					MESSAGE_TITLE,
					LogCallback
					);
			}
			else{
				GameObject dialog = (GameObject)Instantiate(facebookLogin);
				Facebook_Login fbLogin=dialog.GetComponent<Facebook_Login>();
				fbLogin.localText="option_fb_log_in";
				dialog.SetActive(true);
			}
		}
	}

	void LogCallback(FBResult fbresult) {

		// An error skips all reward logic but still reaches the heart refresh at the end.
		if (fbresult.Error == null) 
		{
			SimpleJSON.JSONNode jsonString = SimpleJSON.JSON.Parse(fbresult.Text);
			string _cancelled = string.Empty;
			string _request = string.Empty;

			_cancelled = (string)jsonString["cancelled"];
			_request = (string)jsonString["request"];

			Debug.Log(fbresult.Text);

			// A cancelled request does nothing beyond the final refresh.
			if(_cancelled == "true")
			{}
			else
			{
				// A response without a request id shows the network error dialog, and only when
				// the device has no connection.
				if(string.IsNullOrEmpty(_request))
				{
					CheckNetwork();
				}
				else
				{
					GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[]{"social", "Share", "FB_success"});
					
					string[] _to = new string[10];
					int responses = 0;
					for(int i = 0; i < _to.Length; ++i)
					{
						_to[i] = (string)jsonString["to"][i];
					}
					for(int i = 0; i < _to.Length; ++i)
					{
						if(string.IsNullOrEmpty(_to[i]) && responses == 0)
						{
							responses = 1;
						}
					}

					// Hours since the last saved invite time, truncated to an int.
					System.DateTime lastTime = PreferencesManager.GetInviteTime();
					
					System.DateTime nowtime = System.DateTime.Now;
					System.TimeSpan t = nowtime - lastTime;
					int LstHour = (int)(float.Parse(t.TotalHours.ToString()));
					
					int rewardNum = PreferencesManager.GetInviteReward();
					
					// After more than 24 hours, the reward count restarts at 1 and the invite time
					// is saved. Otherwise rewards continue while the stored count is below 3, so
					// counts 0, 1 and 2 still earn one. Both paths show the reward dialog and add
					// one heart.
					if(LstHour > 24 && responses != 0)
					{
						PreferencesManager.SetInviteReward(1);
						PreferencesManager.SetInviteTime();

						GameObject rewardDlgInvisible = (GameObject)Instantiate(rewardDialogPrefab);
						newDialog_Reward dialog = rewardDlgInvisible.GetComponent<newDialog_Reward>();
						dialog.skillindex=0;
						dialog.rewardnum=1;
						dialog.msgkey="invite_reward";
						dialog.Refresh();
						rewardDlgInvisible.SetActive(true);
						PreferencesManager.SetHeart(PreferencesManager.GetHeart()+1);
					}
					else
					{
						if(rewardNum < 3 && responses != 0)
						{
							PreferencesManager.SetInviteReward(rewardNum + 1);
							
							GameObject rewardDlgInvisible = (GameObject)Instantiate(rewardDialogPrefab);
							newDialog_Reward dialog = rewardDlgInvisible.GetComponent<newDialog_Reward>();
							dialog.skillindex=0;
							dialog.rewardnum=1;
							dialog.msgkey="invite_reward";
							dialog.Refresh();
							rewardDlgInvisible.SetActive(true);
							PreferencesManager.SetHeart(PreferencesManager.GetHeart()+1);
						}
					}
				}
			}
		}
		
		// Runs on every callback, so the heart label reflects any heart just added.
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("RefreshText");
	}
	
	void CheckNetwork(){
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			ErrorMessage();
		}	
	}
	
	void ErrorMessage()
	{
		GameObject okDlg = (GameObject)Instantiate(okPrefab);
		newDialog_Ok ok=okDlg.GetComponent<newDialog_Ok>();
		// The dialog gets this panel's object as its receiver.
		ok.receiver=this.gameObject;
		ok.localText="Network_Connect_Fail";
		okDlg.gameObject.SetActive(true);
	}
}
