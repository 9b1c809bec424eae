/*
 * Handles the level-cleared screen. Start grants one heart, tells the heart manager to reset, and
 * takes this panel's window data to learn the cleared level. Each button first disables all three
 * buttons. At certain levels, a button may show a one-time reward dialog instead, handing the
 * dialog this object and its own handler name. Because the reward flag is stored before the dialog
 * appears, running that handler again takes its normal branch. Next either builds the next stage's
 * map path and loads it, or returns to stage selection. Replay reloads the data from
 * WindowManager.Pop, and Exit returns to stage selection.
 */
using UnityEngine;
using System.Collections;

public class StageSuccessPanel : MonoBehaviour
{
	private WindowData data;

	private int levelIndex;
	private int nextLevelIndex;
	public GameObject skillreward;
	public GameObject okDialogPrefab;
	public UIButton btnExit, btnReplay, btnNext;
	public AudioClip soundclear, soundcoin;
	void Start() {
		//하트가 끝날때까지 다 소모해버렸을 경우 하트 타이머가 계속 0초로 되어져있을때 서버를 눌러 스톱시켰다가 처리하는경우가 있었다.
		//이에 대한 처리로 다시 초기화시켜준다. + 클리어 하트 한개
		PreferencesManager.SetHeart (PreferencesManager.GetHeart () + 1 );
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("EndSetting");
		// Pop consumes the window data pushed for this screen; iLevelIndex in it is the cleared
		// stage, and ButtonNextClick later reuses the same object for the next stage.
		data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
		levelIndex = (int)data.GetValue ("iLevelIndex");
		nextLevelIndex = levelIndex + 1;
		// The failure panel's Payment marks a level as paid when a skip is bought; clearing the
		// level removes that mark.
		if( PreferencesManager.GetLevelPayment( levelIndex ) )
			PreferencesManager.SetLevelPayment( levelIndex, false );
	}
	void SoundClear() {
		if (soundclear != null)
			AudioManager.instance.PlayEffect( soundclear );
	}
	void CheckPopup( string method ) {
		// The flag is stored before the dialog shows, so the button that called this takes another
		// branch the next time it runs.
		PreferencesManager.SetItemReward( levelIndex, true );
		GameObject go = (GameObject)Instantiate(  skillreward );
		newDialog_Reward dlg_reward = go.GetComponent<newDialog_Reward>();
		dlg_reward.skillindex = 1;
		dlg_reward.rewardnum = 10;
		// The ten items are written to preferences here, whether or not the dialog is ever
		// confirmed.
		PreferencesManager.SetItem(1, StaticManager.skill1 + 10);
		dlg_reward.receiver = gameObject;
		dlg_reward.msgkey = "skill_reward1";
		dlg_reward.OkFunctionName = method;
		
		dlg_reward.Refresh ();
		go.gameObject.SetActive( true );
	}
	void CheckGIveSunlight( string method ) {
		
		
		
		// The whole grant runs only once, guarded by the Galvovex_1 flag, which is set true just
		// below.
		if(PreferencesManager.GetSunlightState ("Galvovex_1") == false) {
			
			gameObject.SendMessage("SoundC");
			PreferencesManager.SetSunlightState ("Galvovex_1",true);
		// Adds 50 to stored sunlight; GetStarsCoins on the heart manager then refreshes the
		// displayed totals.
		PreferencesManager.SetSunlight( PreferencesManager.GetSunlight() + 50 );
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
				GameObject go = (GameObject)Instantiate(  okDialogPrefab );
				newDialog_Ok dlg_ok = go.GetComponent<newDialog_Ok>();
				dlg_ok.receiver = gameObject;
				dlg_ok.localText = "give_100_sunlight";
				dlg_ok.OkFunctionName = method;
				go.gameObject.SetActive( true );
		}
			
	
	}
	
	void ButtonNextClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"level_complete", "tap_button", "next"} );
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;
		// Order matters: the item reward is checked first, so levels 10 to 90 in this list show
		// their popup before any later rule applies.
		if ((levelIndex == 10 || levelIndex == 30 || levelIndex == 45 || levelIndex == 60 || levelIndex == 75 || levelIndex == 90) 
			&& !PreferencesManager.GetItemReward( levelIndex ) ) 
		{ // 스테이지 10,30,45,60,75,90을 클리어할 때 한번만 팝업을 띄워준다.
			CheckPopup ("ButtonNextClick");
		}
		else if( levelIndex % 15 == 0 ) 
			gotoStageSelection( levelIndex );
		else if( levelIndex % 15 == 10 && !PreferencesManager.GetReviewConfirm( "Galvovex_" + levelIndex) && !PreferencesManager.GetReview( ) )
		{	// 리뷰 확인을 받지 않았다면 스테이지 선택창으로 돌아간다.
			gotoStageSelection (levelIndex);
		}
		else if( levelIndex == 3 && PreferencesManager.GetSunlightState ("Galvovex_1") == false) 
		{
			CheckGIveSunlight ("ButtonNextClick");
		}
		else if( levelIndex == 2 && !PreferencesManager.GetSkillConfirm( "Galvovex_" + levelIndex ) )
		{
			gotoStageSelection (levelIndex);
		}
		else 
		{
			// Reusing data with Temp_Loading as its level sends LoadLevel through the loading
			// screen, carrying the new map path and index.
			data.level = "Temp_Loading";
			int iBtnNum;
			// The chapter is the index divided by 15, rounded up: 15 gives c1_15 and 16 gives
			// c2_16.
			if( nextLevelIndex % 15 == 0 )
				iBtnNum = nextLevelIndex / 15;
			else
				iBtnNum = nextLevelIndex /15 + 1;
			string mapPath = "Maps/Galvovex/c" + (iBtnNum) + "_" + nextLevelIndex;
			
			data.Add("sMapPath", mapPath );
			data.Add("iLevelIndex", nextLevelIndex);

			GameObject.FindGameObjectWithTag("WindowManager").SendMessage( "LoadLevel", data );
		}
	}
	// 스테이지 선택 화면으로 직접 전환시키는 함수
	void gotoStageSelection( int level ) {
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("RemoveBehind", "StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
	}
	
	void ButtonReplayClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"level_complete", "tap_button", "retry"} );
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;
		if (levelIndex == 10 || levelIndex == 30 || levelIndex == 45 || levelIndex == 60 || levelIndex == 75 || levelIndex == 90 ) 
		{ // 스테이지 10,30,45,60,75,90을 클리어할 때 한번만 띄워준다.
			if( !PreferencesManager.GetItemReward( levelIndex ) ) 
			{			// 팝업 처리가 안되어있다면, 이제서야 팝업을 띄워준다.
				CheckPopup ("ButtonReplayClick");	
			}
			else {
				WindowManager wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
				// Unlike Next, Replay never sends the player to stage selection; it always reloads
				// from the popped window data once any reward is settled.
				wm.SendMessage( "LoadLevel", wm.Pop() );
			}
		}
		else if( levelIndex == 3 && PreferencesManager.GetSunlightState ("Galvovex_1") == false) {
			CheckGIveSunlight ("ButtonReplayClick");
		}
		else {
			WindowManager wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
			wm.SendMessage( "LoadLevel", wm.Pop() );
		}
	}
	
	void ButtonExitClick() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"level_complete", "tap_button", "quit"} );
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;
		if (levelIndex == 10 || levelIndex == 30 || levelIndex == 45 || levelIndex == 60 || levelIndex == 75 || levelIndex == 90 ) 
		{ // 스테이지 10,30,45,60,75,90을 클리어할 때 한번만 띄워준다.
			if( !PreferencesManager.GetItemReward( levelIndex ) ) 
			{			// 팝업 처리가 안되어있다면, 이제서야 팝업을 띄워준다. 이미 처리되었다면 스테이지 선택창으로 돌아간다.
				CheckPopup ("ButtonExitClick");
			} 
			else
				gotoStageSelection (levelIndex);
		}
		else if( levelIndex == 3 && PreferencesManager.GetSunlightState ("Galvovex_1") == false) {
			CheckGIveSunlight ("ButtonExitClick");
		}
			
		else
			gotoStageSelection (levelIndex);
	}
	/// <summary>
	/// Plays the coin sound five times, waiting 0.15 s after each play, so it runs for about 0.75
	/// s; the waits happen even when no clip is set.
	/// </summary>
	private IEnumerator SoundC() {
		for (int i =0;i<5;i++) {
		if (soundcoin != null)
			AudioManager.instance.PlayEffect( soundcoin );
			yield return new WaitForSeconds(0.15f);
		}
	
	}
}
