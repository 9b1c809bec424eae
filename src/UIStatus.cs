using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIStatus : MonoBehaviour
{
	public UILabel				coinText;
	public UILabel				heartText;
	public UILabel				heartTimer;
	// star = levelclear 보상.
	// check = 얻은 star.
	public UILabel				starText;

	/// <summary>
	/// Counter for hearts with a timed refill; the defaults are replaced from StaticManager in
	/// EndSetting and RefreshText.
	/// </summary>
	private int					heart = 5;
	private int					maxHeart = 5;	// 최대 하트 개수, 이것 이상으로 충전되지 않는다.
	private int					chargeTime = 1200;	// 하트가 충전되는 시간
	private bool ontimer = false;		// 타이머가 작동하고 있는가 체크, 한 Coroutine의 처리가 끝나고 다음으로 넘어가도록 한다.
	private int tempcount = 0;
	public UIFont candara, nanum;
	
	void EndSetting() {
		// Clearing ontimer ends any running TimeCount loop so RefreshText can start a fresh one.
		ontimer = false;
		heart = StaticManager.sunlight;
		maxHeart = StaticManager.maxsunlight;
		chargeTime = StaticManager.chargeTime;
		
		//오프라인 상황에서 주기적 충전으로 하트를 받았을 경우 충전.
		if( StaticManager.sunlightitem == 1 ) 
		{
			//오프라인으로 주어진 하트만큼 충전된 시간을 마지막 플레이 시간으로 저장해준다.
			//이 처리가 게임을 시작할때 처리가 되므로 됨.
			DateTime lastTime = PreferencesManager.GetLastPlayTime();
	   		DateTime now = System.DateTime.Now ;
	  		System.TimeSpan ts = now - lastTime;
	  		int Sec = (int)(float.Parse( ts.TotalSeconds.ToString() ) );
	  		// Whole refill periods since the last saved time, e.g. 2500 s at 1200 s each gives 2
	  		// hearts.
	  		int addheart = Sec / chargeTime;
	  		
	  		if( addheart > 0 ) {		// 오프라인으로 하트를 받았다.
	  			AddHeart( addheart );
	  			// The saved time advances by the credited periods only, so the 100 s remainder
	  			// still counts toward the next heart.
	  			PreferencesManager.SetLastPlayTime ( lastTime + TimeSpan.FromSeconds( addheart * chargeTime ));
	  		}
		}
		Invoke ("RefreshText",1f);
		
	}
	void RefreshText2(string levelName) { // 타이머가 끊기도록 수정함.
		heartText.text = string.Empty;
		heartTimer.text = string.Empty;
		Invoke ("RefreshText",0.5f);
	}

	void RefreshText() {
	
		GetStarsCoins ();
		
		heart = StaticManager.sunlight;
		maxHeart = StaticManager.maxsunlight;
		chargeTime = StaticManager.chargeTime;
		if( heart >= maxHeart ) {
			ontimer = false;
		}

		// status
		// 0 : 무한대 아이템 없음.
		// 1 : 무한대 아이템 사용중.
		// 2 : 아이템 기간 제한 사용중.
		// 3 : 돈 주고 무한대 아이템을 구매.
		if( StaticManager.sunlightitem == 3 )	// 무한 아이템 상태라면
		{
			// "^" stands in for the infinity sign in this font.
			heartText.text = "^"; // 무한대를 뜻하는 수학 부호 추가
			heartTimer.text = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("Unlimited").text; // "UNLIMITED"
			// 폰트 체크
			if(GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().GetLanguage() == "Russian") {
				heartTimer.bitmapFont = candara;
			} else {
				heartTimer.bitmapFont = nanum;
			}
		}
		else if( StaticManager.sunlightitem == 2 ) // 기간 제한이 있는 아이템을 사용중이라면
		{
			DateTime itemend = StaticManager.itemEndTime;
			DateTime endTime = System.DateTime.Now ;
	  		System.TimeSpan diff = itemend - endTime;
			int nSec = (int)(float.Parse( diff.TotalSeconds.ToString() ) );
			heartText.text = "^";	// 무한대를 뜻하는 수학 부호 추가
			// Over a day left shows whole days; the word picks Day for 1, Days for 2 to 4 and
			// Days2 from 5.
			if( nSec > 86400) // 하루 이상 남았다.
			{
				int iNum = nSec / 86400;
				if( iNum == 1 ) // Day
				{
					heartTimer.text = iNum + " " + GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("Day").text;
				}
				else if( iNum < 5 ) // Days
				{
					heartTimer.text = iNum + " " + GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("Days").text;
				}
				else
				{
					heartTimer.text = iNum + " " + GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("Days2").text;
				}
			}
			else if( nSec <= 86400 && nSec > 0 )
			{
				int h = nSec / 3600;
				int m = (nSec%3600)/60;
				int s = (nSec%3600)%60;
				
				heartTimer.text = h.ToString("D2") + ":" + m.ToString("D2") + ":" + s.ToString("D2");
				tempcount = nSec;
				StartTimer (2);
			}
			else if( nSec <= 0 ) // 시간이 끝났다. (하지만 오프라인 상태에서 시간이 끝났을 수도 있다는 점.)
			{
				// An expired timed item drops back to the normal refill mode and the display is
				// redrawn in that mode.
				StaticManager.sunlightitem = 1;
				RefreshText ();
			}
		}// StaticManager.sunlightitem == 1 일 경우가 가장 경우의 수가 많은 경우로, 아이템을 0~4개 가지고 있으면서 시간이 돌아가는 경우이다.
		else if( StaticManager.sunlightitem == 1 )
		{
			heartText.text = heart.ToString();		
			if( heart >= maxHeart ) 
			{
				heartTimer.text = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("FULL").text; // "FULL"
			}
			else
			{
				DateTime lastTime = PreferencesManager.GetLastPlayTime();
	    		DateTime now = System.DateTime.Now ;
	  			System.TimeSpan ts = now - lastTime;
	  			int Sec =(int)(float.Parse( ts.TotalSeconds.ToString() ) );
	  		
	  			// Seconds until the next heart, e.g. 1300 s elapsed at 1200 s each leaves 1100 s,
	  			// shown as 18:20.
	  			int left = chargeTime - Sec % chargeTime;
	  			int m = left / 60;
	  			int s = left % 60;    			
				heartTimer.text = m.ToString("D2") + ":" + s.ToString("D2");
				tempcount = left;
	      		StartTimer (1);                                     
			}
		}
		else {
			// With no item status known yet, the text is retried every second.
			Invoke ("RefreshText",1f);
		}
	}
	
	private void Initialize () {
		ontimer = false;
		PreferencesManager.SetHeart( maxHeart );
		heart = maxHeart;
		heartText.text = heart.ToString();
		heartTimer.text = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().Get ("FULL").text;
		tempcount = 0;//0초에서 다시 카운트시작.
	}
	private void StartTimer( int i ) {
		// The ontimer guard keeps a single TimeCount coroutine running per panel.
		if( !ontimer )
		{
			ontimer = true;
			gameObject.SendMessage("TimeCount", i);
		}
	}

	private IEnumerator TimeCount(int i) {
		while ( ontimer ) {
			yield return new WaitForSeconds(1);
			tempcount-=1;
			if( tempcount > 0 ) {
				if ( i == 1 ) {
					int min = tempcount / 60;
					int sec = tempcount % 60;
					// 중간에 강제로 끊기는 경우 처리.
					if(ontimer)
						heartTimer.text = min.ToString("D2") + ":" + sec.ToString("D2");
				}
				else {
					int hour_item = tempcount/3600;
					int min_item = (tempcount%3600)/60;
					int sec_item = (tempcount%3600)%60;
						if(ontimer)									//중간에 강제로 끊기는 경우 처리
						heartTimer.text = hour_item.ToString("D2") + ":" + min_item.ToString("D2") + ":" + sec_item.ToString("D2");
				}
			}
			else
			{
				if( i == 1 ) {
					AddHeart( 1 );
					// the period given here is not counted again as time away
					PreferencesManager.SetLastPlayTime( PreferencesManager.GetLastPlayTime() + TimeSpan.FromSeconds( chargeTime ) );
					if(ontimer)
					heartTimer.text = "00:00";
					// After a heart is added the countdown restarts at a full charge period.
					tempcount = chargeTime;//0초에서 다시 카운트시작.
				}
				else {
					// When the timed item runs out, hearts are refilled to the maximum.
					Initialize ();
					ontimer = false;
				}
			}
		}
		ontimer = false;	// 중간에 탈출하면서 타이머가 결국 끊어지는 경우(stageSelection에서 이동한 경우)가 있었다. 이 경우도 처리함.
	}
   
	void AddHeart(int h) {
		// A heart gain never goes past maxHeart, and nothing is added once the maximum is reached.
		if ( heart < maxHeart ) {
			int tempHeart = h + heart;
			PreferencesManager.SetHeart( Math.Min(tempHeart,maxHeart) );
		}
		heart = PreferencesManager.GetHeart();
		heartText.text = heart.ToString();
		if ( heart >= maxHeart ) {
			ontimer = false;
			Invoke ("RefreshText",1f);
		}
	}
   
    public void UseHeart() {
		if(	StaticManager.sunlightitem == 1 ) 
		{
			if ( heart > 0 ) {
				heart--;
				PreferencesManager.SetHeart( heart );
			}
			// heart의 개수가 5개 이하일 경우에만 의미가 있다. 6개 이상을 보유한 경우에는 시간 데이터의 조작이 필요하지 않다.
			if( heart == maxHeart - 1 ) {
				// 시간 데이터를 여기서 계산해준다.
				PreferencesManager.SetLastPlayTime();
				RefreshText();
				
			}
			if( heart == 0 ) {
				StaticManager.outofsunlight = false;	// 하트 소비 완료된 경우가 들어왔으므로, 일단 false
			}
		}
		// 다른 단계에서는 필요가 없다.
		heartText.text = heart.ToString();
    }
    
    // 어플리케이션이 Pause될 때에 실행, OnApplicationFocus - 포커스를 잃어도 경고 메시지가 안 뜰 수 있다.
    void OnApplicationPause(bool pause) {
    	// 게임이 다시 시작되었을 때에, 게임을 계속 진행한다.
		EndSetting();
    }
    
    // GetStars + GetCoin
    private void GetStarsCoins() {
    	int sum = 0;
    	// 레벨 점수에 대한 처리부터 일단 하고.
    	for( int i = 0; i < StaticManager.maxlevel; ++i ) {
	       	int newScore = StaticManager.levelscore[i];
    		if( newScore > 0 )
    			sum += newScore;
    	}
    
	   	starText.text = (sum).ToString();
    	StaticManager.star = sum;
    
    	coinText.text = StaticManager.coin.ToString();
    }
}
