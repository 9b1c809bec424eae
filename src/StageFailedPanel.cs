using UnityEngine;
using SimpleJSON;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// Result panel for a failed level, built from the WindowData popped off the WindowManager stack in
/// Start, so it must be opened right after a level pushes its data.
/// </summary>
public class StageFailedPanel : MonoBehaviour {
	public GameObject yesnoDialogPrefab, okDialogPrefab, rewardDialogPrefab;
	public UISprite btncolor;
	public AudioClip soundAppear;
	public GameObject coin;
	private WindowData data;
	private int levelIndex;
	public UIButton btnExit, btnReplay, btnNext, btnFacebook;
	public AudioClip soundBreak;
	private void SoundBroke() {
		if (soundBreak != null)
			AudioManager.instance.PlayEffect( soundBreak );
		// The localization lookup is cached here, so ButtonFacebookClick relies on SoundBroke
		// having run first; if it has not, local is still null there.
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}

	void Start() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "game_over_screen");	
		AudioManager.instance.PlayEffect( soundAppear );
		// Pop removes the level's WindowData; Replay later pops again, so the stack must still
		// hold the level entry beneath this one.
		data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
		levelIndex = (int)data.GetValue ("iLevelIndex");	
		// 마지막 레벨은 다음 버튼이 필요없으므로, 코인 다운로드 버튼 자체를 치운다.
		if (levelIndex == 105 || StaticManager.levelscore[levelIndex+1] != -1) {
			coin.SetActive(false);
		}
		else {
			coin.SetActive(true);
		}
		// The share button only appears once per level and only with a logged-in Facebook session.
		if( !FB.IsLoggedIn || PreferencesManager.GetFacebookReward(levelIndex) ) { // 페북 권한이 없거나, 이미 그 스테이지에서 보상을 받았다면? 이 버튼을 치웁니다.
			btnFacebook.gameObject.SetActive( false );
		}
		else {
			btnFacebook.gameObject.SetActive( true );
		}
	}

	void ButtonReplayClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"game_over", "tap_button", "retry"} );
		// All three buttons are disabled first so a double tap cannot start two level loads.
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;
		
		// 시작버튼을 누른 경우, 하트가 0일 경우에는 튜토리얼에서 넘어온 것이므로, 
		// 하트가 0일때는 별도의 조치를 취합니다.
		if( StaticManager.sunlight == 0 ) {
			// 초기에 스테이지가 동적으로 생성될 때에 생성되는 panel을 제거해줍니다.
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("RemoveBehind", "StageSelection");
			// windowData를 하나 재구성해주고, LoadLevel 처리를 해줍니다.
			WindowData wData = new WindowData ("StageSelection");
			// LoadLevel is sent before Push, so the rebuilt StageSelection entry is on the stack
			// by the time the new scene reads it.
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", wData);
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("Push",wData);
		}
		else {
			WindowManager wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
			// Pops the entry below this panel and reloads it, which replays the same level.
			wm.SendMessage( "LoadLevel", wm.Pop() );
		}
	}

	void ButtonExitClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"game_over", "tap_button", "quit"} );
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;

		// 시작버튼을 누른 경우, 하트가 0일 경우에는 튜토리얼에서 넘어온 것이므로, 
		// 하트가 0일때는 별도의 조치를 취합니다.
		if( StaticManager.sunlight == 0 ) {
			// 초기에 스테이지가 동적으로 생성될 때에 생성되는 panel을 제거해줍니다.
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("RemoveBehind", "StageSelection");
			// windowData를 하나 재구성해주고, LoadLevel 처리를 해줍니다.
			WindowData wData = new WindowData ("StageSelection");
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", wData);
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("Push",wData);
		}
		else {
			gotoStageSelection( levelIndex );
		}
	}
	void ButtonNextClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"game_over", "tap_button", "skip"} );
		
		// 일단 clear되어 있는 스테이지의 경우, 바로 다음 스테이지로.
		if( StaticManager.levelscore[levelIndex+1] != -1 ) {
			btnExit.isEnabled = false;
			btnReplay.isEnabled = false;
			btnNext.isEnabled = false;
			if( StaticManager.sunlight == 0 ) {
				gotoStageSelection(levelIndex);
			}
			// 다음 스테이지를 로드하도록 조치한다.
			else {
				// The same WindowData is reused: its level becomes the loading scene and the next
				// map is added, so no new window entry is pushed.
				data.level = "Temp_Loading";
				int iBtnNum;
				int nIndex = levelIndex + 1;
				// Levels come in chapters of 15 and the chapter number is a ceiling division, e.g.
				// level 30 gives chapter 2 and level 31 gives chapter 3.
				if( nIndex % 15 == 0 )
					iBtnNum = nIndex / 15;
				else
					iBtnNum = nIndex /15 + 1;
					
				string mapPath = "Maps/Galvovex/c" + iBtnNum + "_" + nIndex;
				
				data.Add("sMapPath", mapPath );
				data.Add("iLevelIndex", nIndex);
	
				GameObject.FindGameObjectWithTag("WindowManager").SendMessage( "LoadLevel", data );
			}
		}
		// 0이 나오기 전까지는 코인이 부족할 리도 없으므로, 다음 스테이지에서 요구하는 스테이지 수가 0이 아닐 때만 처리하면 된다.
		else {
			// 코인이 100개 이상이면 결제 여부를 묻고,
			// 부족하면 코인 100개가 부족합니다 라는 창을 띄운다.
			if( StaticManager.coin >= 100 ) {
				GameObject dialog = (GameObject)Instantiate( yesnoDialogPrefab );
				newDialog_YesNo dialog_yn = dialog.GetComponent<newDialog_YesNo>();
				dialog_yn.receiver = gameObject;
				dialog_yn.localText = "Next_button_Payment";
				// The dialog calls Payment on this object by name when the player confirms.
				dialog_yn.yesFunctionName = "Payment";
				dialog.gameObject.SetActive( true );
			}
			else {
				GameObject dialog = (GameObject)Instantiate( okDialogPrefab );
				newDialog_Ok dialog_yn = dialog.GetComponent<newDialog_Ok>();
				dialog_yn.receiver = gameObject;
				dialog_yn.localText = "Next_button_Payment_Nomoney";
				dialog.gameObject.SetActive( true );
			}
		}
	}
	void Payment() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"store", "IGC_purchase", "skip"} );
		// 코인을 소비해서 다음 스테이지를 열어준다.
		PreferencesManager.SetLevelPayment(levelIndex, true );
		// The new balance is coin minus 100 but goes through SetSunlight, and HeartManager then
		// re-reads the displayed stars and coins.
		PreferencesManager.SetSunlight( StaticManager.coin - 100 );
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
		
		// After the last level of a chapter (a multiple of 15) the player goes back to stage
		// selection instead of loading straight into the next chapter.
		if( levelIndex % 15 == 0 )
			gotoStageSelection(levelIndex);
		else {
			// Writing score 0 unlocks the next level both in saved preferences and in the
			// in-memory table, so both stay in step.
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(levelIndex+1), 0);
			StaticManager.levelscore[levelIndex+1] = 0;
			
			if( StaticManager.sunlight == 0 || levelIndex == 2 ) {
				gotoStageSelection(levelIndex);
			}
			else {
				data.level = "Temp_Loading";
				
				// Since levelIndex is not a multiple of 15 here, levelIndex/15+1 gives the same
				// chapter as the ceiling form used in ButtonNextClick.
				string mapPath = "Maps/Galvovex/c"+(levelIndex/15+1)+"_"+(levelIndex+1);
				// 다음 스테이지 패스 다시 조립한다.
				
				data.Add("sMapPath", mapPath );
				data.Add("iLevelIndex", (levelIndex+1));
	
				GameObject.FindGameObjectWithTag("WindowManager").SendMessage( "LoadLevel", data );
			}
		}
	}
	// 스테이지 선택 화면으로 직접 전환시키는 함수
	void gotoStageSelection( int level ) {
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("RemoveBehind", "StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
	}
	private MyLocalization local;

	// facebook 버튼을 누르면 실행된다.
	void ButtonFacebookClick() {
		// The reward flag is set when sharing starts, so the button stays hidden even if the share
		// is later cancelled.
		PreferencesManager.SetFacebookReward( levelIndex, true );
		
		// 페이스북 보상 비활성화
		btnFacebook.gameObject.SetActive( false );
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"social", "Share", "FB_initiated"} );
		
		int chapter;
		// The chapter number is a ceiling division by 15 and picks the chapter picture for the
		// post.
		if( levelIndex % 15 == 0 )
			chapter = levelIndex / 15;
		else
			chapter = levelIndex / 15 + 1;
		string link = string.Empty;
		link = "http://blog.example/enemy_rush/fb_posting/fb_posting_picture_ch" + (chapter) + ".png";
		var postlink = string.Empty;
		var linkName = string.Empty;
		var linkcaption = string.Empty;
		var linkdes = string.Empty;
		postlink = local.Get ("postlinkurl").text;
		linkName = "<" + local.Get ("linkName1").text + "> " + local.Get ("linkName2").text;
		// The caption ends with the raw level index.
		linkcaption = local.Get ("linkCaption").text + levelIndex;
		linkdes = local.Get ("linkDescription").text;
		FB.Feed(
			string.Empty,
			postlink,
			linkName,
			linkcaption,
			linkdes,
			link,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			this.FeedCallback);
	}
	
	// 페이스북 공유를 누르고 성공한 경우 실행된다.
	// 하트 +1, facebookReward를 true로 체크해준다.
	private void FeedCallback(FBResult fbresult) {		
		// A failed request grants nothing and shows no message; only a result without an error is
		// parsed.
		if( fbresult.Error == null ) {
			var JSNode = JSON.Parse(fbresult.Text);
			string cancelled = string.Empty;
			// The feed result is read as JSON; a "cancelled" value of "true" means the player
			// closed the share dialog.
			cancelled =(string) JSNode["cancelled"];
			if( cancelled == "true" )
				GameObject.FindGameObjectWithTag("ServerManager").SendMessage("Message", "Cancelled");
			else 
			{
				// One heart is granted per successful share; the flag is written again in case it
				// was cleared meanwhile.
				PreferencesManager.SetHeart( PreferencesManager.GetHeart() + 1 );
				PreferencesManager.SetFacebookReward( levelIndex, true );
				GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"social", "Share", "FB_success"} );
				GameObject go = (GameObject)Instantiate(  rewardDialogPrefab );
				newDialog_Reward dlg_reward = go.GetComponent<newDialog_Reward>();
				dlg_reward.receiver = gameObject;
				dlg_reward.skillindex = 0;
				dlg_reward.rewardnum = 1;
				dlg_reward.msgkey = "share_reward";
				dlg_reward.Refresh ();
				go.gameObject.SetActive( true );
			}
		}
	}
}
