/*
 * Seeds saved progress at startup according to the build type and language chosen in the
 * inspector, then hands off to the other managers. A normal build resets counters, items, flags
 * and per-level records only on first login. An open-stage build grants resources and scores every
 * level on every start. Both paths set the UI language and the static level cap, start
 * StaticManager, and then send EndSetting to the objects tagged WindowManager and BuyingManager.
 */
using UnityEngine;

public class BuildManager : MonoBehaviour 
{
	public enum ReleaseLanguage
	{
		ENGLISH,
		RUSSIAN,
		SPANISH,
		KOREAN
	}
	public enum ReleaseType
	{
		NORMAL,
		OPENSTAGE
	}
	public ReleaseLanguage Language;
	public ReleaseType Type;

	public bool reset;
	/// <summary>
	/// Last-played level, written only in open-stage builds.
	/// </summary>
	public int lastlevel = 105;

	/// <summary>
	/// Highest level number; the per-level loops run from 1 to this value inclusive.
	/// </summary>
	private int maxLevel = 106;

	void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
		if(Type == ReleaseType.NORMAL)
		{
			// The first-login flag is left set here, because BuyingManager checks it after
			// EndSetting and clears it in Restore.
			if(PreferencesManager.GetFirstLogin())
			{
				// The install language is recorded only on first login, while the UI language
				// below is set on every start.
				if(Language == ReleaseLanguage.KOREAN)
					PreferencesManager.SetInstallLanguage("Korean");
				else if(Language == ReleaseLanguage.SPANISH)
					PreferencesManager.SetInstallLanguage("Spanish");
				else if(Language == ReleaseLanguage.RUSSIAN)
					PreferencesManager.SetInstallLanguage("Russian");
				else if(Language == ReleaseLanguage.ENGLISH)
					PreferencesManager.SetInstallLanguage("English");

				PreferencesManager.SetFirstLoginTime();
				PreferencesManager.SetSunlight(0);
				PreferencesManager.SetHeart(5);
				PreferencesManager.SetMaxHeart(5);
				// Charge time is stored in seconds: 20 * 60 = 1200.
				PreferencesManager.SetChargeTime(20 * 60);
				PreferencesManager.SetHeartPerItemState(false);	
				PreferencesManager.SetHeartItemState(false);
				PreferencesManager.SetItemEndTime(System.DateTime.Now);
				PreferencesManager.SetBuyHistory(false);
				PreferencesManager.SetItem(1,0);
				PreferencesManager.SetItem(2,0);
				PreferencesManager.SetItem(3,0);
				PreferencesManager.SetItem(4,0);
				PreferencesManager.SetReview(false);
				PreferencesManager.SetSunlightState("Galvovex_1",false);
				PreferencesManager.SetLastPlayLevel(1);
				PreferencesManager.SetLastPlayTime(System.DateTime.Now);
				PreferencesManager.SetUITutorial(false);
				PreferencesManager.SetPromotionEvent(-1);
				// Stored one day in the past, so the saved day already lies behind the current
				// date.
				PreferencesManager.SetPromotionDay(System.DateTime.Now - System.TimeSpan.FromDays(1));
				PreferencesManager.SetPromotionEndTime(System.DateTime.Now);
				PreferencesManager.SetInviteTime(System.DateTime.Now - System.TimeSpan.FromDays(1));
				PreferencesManager.SetInviteReward(0);
				StaticManager.maxlevel = maxLevel;
				
				// Indices 1 to 7 inclusive.
				for(int i = 1; i < 8; i++)
				{
					PreferencesManager.SetRock(i,false);
					PreferencesManager.SetPaymentPopupConfirm(i,false);
				}
				for(int i = 1; i <= maxLevel; i++)
				{
					PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i),-1);
					PreferencesManager.SetBestTime(LevelData.GetLevelSigniture(i),0);
					PreferencesManager.SetReviewConfirm("Galvovex_" + i,false);
					PreferencesManager.SetSkillConfirm("Galvovex_" + i,false);
					PreferencesManager.SetFacebookConfirm("Galvovex_" + i,false);
					PreferencesManager.SetLevelPayment(i,false);
					PreferencesManager.SetFacebookReward(i,false);
					PreferencesManager.SetItemReward(i,false);
				}
				
				// After the loop, only level 1 is overwritten to 0, so every other level keeps -1.
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(1),0);
			}
		}
		else if(Type == ReleaseType.OPENSTAGE)
		{	
			PreferencesManager.SetSunlight(10000);
			PreferencesManager.SetHeartPerItemState(true);	
			PreferencesManager.SetHeartItemState(true);
			PreferencesManager.SetItemEndTime(System.DateTime.Now);
			PreferencesManager.SetReview(false); 
			PreferencesManager.SetSunlightState("Galvovex_1",false);
			PreferencesManager.SetLastPlayLevel(lastlevel);
			PreferencesManager.SetLastPlayTime(System.DateTime.Now);
			PreferencesManager.SetUITutorial(true);
			PreferencesManager.SetInviteTime(System.DateTime.Now - System.TimeSpan.FromDays(1));
			PreferencesManager.SetInviteReward(0);
			StaticManager.maxlevel = maxLevel;
			
			for(int i = 1; i < 8; i++)
			{
				PreferencesManager.SetRock(i,true);
			}
			for(int i = 1; i <= maxLevel; i++)
			{
				PreferencesManager.SetSkillConfirm("Galvovex_" + i,true);					
				// Each level gets a score of 3 in this build type.
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i),3);
				PreferencesManager.SetItemReward(i,false);
			}
		}
		
		if(Language == ReleaseLanguage.KOREAN)
			PreferencesManager.SetLanguage("Korean");
		else if(Language == ReleaseLanguage.SPANISH)
			PreferencesManager.SetLanguage("Spanish");
		else if(Language == ReleaseLanguage.RUSSIAN)
			PreferencesManager.SetLanguage("Russian");
		else if(Language == ReleaseLanguage.ENGLISH)
			PreferencesManager.SetLanguage("English");
		
		StaticManager.StartStaticManager();
		// Sent after StartStaticManager. If no object carries either tag, FindGameObjectWithTag
		// returns null and the call throws.
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("EndSetting");
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("EndSetting");
		
	}
}
