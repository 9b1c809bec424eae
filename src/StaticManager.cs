/*
 * Holds the game's live state in static fields. StartStaticManager fills them from
 * PreferencesManager, and GameOver writes the four skill counts back. Several PreferencesManager
 * setters also write into these fields, so the fields and storage stay in step. StartStaticManager
 * ends by sending "EndSetting" to the object tagged "HeartManager", which must exist at that
 * point.
 */
using UnityEngine;

public class StaticManager : MonoBehaviour {

	public static string Version = string.Empty;

	public static int coin = 0;

	public static int sunlight = 0;
	public static int chargeTime = 0;
	public static int maxsunlight = 0;
	public static int sunlightitem = 0;
	public static System.DateTime itemEndTime;
	public static System.DateTime lastPlaytime;
	public static int star = 0;

	public static int skill1 = 0;
	public static int skill1price = 10;
	public static int	skill1level = 3;
	public static float skill1cooltime = 20;
	
	public static int skill2 = 0;
	public static int skill2price = 35;
	public static int	skill2level = 16;
	public static float skill2cooltime = 10;
	
	public static int skill3 = 0;
	public static int skill3price = 50;
	public static int	skill3level = 31;
	public static float skill3cooltime = 17;
	
	public static int skill4 = 0;
	public static int skill4price = 85;
	public static int	skill4level = 46;
	public static float skill4cooltime = 15;

	public static int maxlevel = 106;
	public static int presentChapter = 7;
	public static int[] levelscore = new int[maxlevel];
	public static int[] failedcount = new int[maxlevel];

	public static int firstscene = 0;

	public static bool iconclick = false;
	public static bool restoring = false;

	public static bool outofsunlight = false;

	public static string clickeditemid = string.Empty;
	public static int promotionpopup = 0;

	public static void StartStaticManager()
	{
		// Screens narrower than 500 pixels select "3g"; all others select "4g".
		if (Screen.width < 500)
			Version = "3g";
		else
			Version = "4g";

		clickeditemid = string.Empty;

		restoring = false;
		iconclick = false;

		promotionpopup = PreferencesManager.GetPromotionPopup ();

		coin = PreferencesManager.GetSunlight ();
		sunlight = PreferencesManager.GetHeart ();
		chargeTime = PreferencesManager.GetChargeTime ();
		maxsunlight = PreferencesManager.GetMaxHeart ();
		itemEndTime = PreferencesManager.GetItemEndTime ();
		lastPlaytime = PreferencesManager.GetLastPlayTime ();

		// The per-item flag wins over the plain item flag, and 1 is used when neither is set.
		if (PreferencesManager.GetHeartPerItemState()) {
			sunlightitem = 3;
		} else if (PreferencesManager.GetHeartItemState()) {
			sunlightitem = 2;
		} else {
			sunlightitem = 1;
		}

		for (int i = 0; i < maxlevel; i++)
		{
			// A stored score of 0 on a paid level becomes -2. A level with no stored score keeps
			// -1.
			levelscore[i] = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(i));
			if(levelscore[i] == 0 && PreferencesManager.GetLevelPayment(i)) {
				levelscore[i] = -2;
			}
			failedcount[i] = 0;
		}
		int totalscore = 0;
		// Only positive scores count, so scores 3, -1, -2 and 2 give star = 5.
		for (int i = 0; i < maxlevel; i++)
		{
			if(levelscore[i] > 0)
				totalscore += levelscore[i];
		}
		star = totalscore;
		skill1 = PreferencesManager.GetItem (1);
		// Each skill's price, unlock level and cooldown are reset to the same values as the field
		// initialisers; only the counts come from storage.
		skill1price = 10;
		skill1level = 3;
		skill1cooltime = 20;
		
		skill2 = PreferencesManager.GetItem (2);
		skill2price = 35;
		skill2level = 16;
		skill2cooltime = 10;
		
		skill3 = PreferencesManager.GetItem (3);
		skill3price = 50;
		skill3level = 31;
		skill3cooltime = 17;
		
		skill4 = PreferencesManager.GetItem (4);
		skill4price = 85;
		skill4level = 46;
		skill4cooltime = 15;

		// presentChapter becomes the first of chapters 1 to 7 not marked open. If all seven are
		// open, it keeps its previous value.
		for (int i = 1; i < 8; i++)
		{
			if (!PreferencesManager.GetRock(i))
			{
				presentChapter = i;
				break;
			}
		}
		
		firstscene = 0;
		GameObject.FindGameObjectWithTag ("HeartManager").SendMessage ("EndSetting");

	}
//---------------------------------END STARTSTATICMANAGER---------------------------------

	//------------------------------------GAMEOVER--------------------------------------
	public static void GameOver()
	{
		// Each SetItem also assigns the same count back to its skill field before saving.
		PreferencesManager.SetItem (1, skill1);
		PreferencesManager.SetItem (2, skill2);
		PreferencesManager.SetItem (3, skill3);
		PreferencesManager.SetItem (4, skill4);
	}
	
}
