/*
 * Handles unlocking the next chapter at the last level of the current one, where level is chapter
 * × 15. Awake computes two conditions. LevelCondition is true when that level's score is neither
 * -1 nor 0, the rock is still set false and the level is not 105. StarCondition becomes the
 * chapter number once total stars reach that chapter's threshold. Start unlocks at once when both
 * hold. When only stars are missing, it offers a paid unlock once per chapter. Either way,
 * unlocking saves the rock flag, gives the next chapter's first level a score of 0 and passes the
 * chapter to the scroll object. StartRockAnimation and EndRockAnimation then play and finish the
 * opening.
 */
using UnityEngine;
using System.Collections;

public class StageSelectionRockAnimation : MonoBehaviour {
	private int level;
	private int chapter;
	private bool LevelCondition;
	private int StarCondition;
	private int PaymentCondition;
	
	public GameObject yesnoDialogPrefab;
	public GameObject okDialogPrefab;
	public GameObject scroll;
	public GameObject[] chapters = new GameObject[7];
	public AudioClip congratulationS;
	
	// Use this for initialization
	void Awake () {
		chapter = StaticManager.presentChapter;
		// For example, chapter 3 gives level 45.
		level = chapter * 15;
		
#region Chapter Condition Confirm
		if (StaticManager.levelscore[level] != -1 && StaticManager.levelscore[level] != 0 && level != 105 && level % 15 == 0 && PreferencesManager.GetRock (chapter) == false) {
			 LevelCondition = true;
		}
		
		// The star thresholds are 30, 65, 110, 155, 205 and 260. Any other chapter leaves
		// StarCondition at 0, so only the paid path is left.
		if (chapter == 1 && StaticManager.star >= 30) StarCondition = 1;
		if (chapter == 2 && StaticManager.star >= 65) StarCondition = 2;
		if (chapter == 3 && StaticManager.star >= 110) StarCondition = 3;
		if (chapter == 4 && StaticManager.star >= 155) StarCondition = 4;
		if (chapter == 5 && StaticManager.star >= 205) StarCondition = 5;
		if (chapter == 6 && StaticManager.star >= 260) StarCondition = 6;
#endregion		
	}
	
	/// <summary>
	/// If the chapter's last level is not cleared, an OK message is shown. If it is cleared but
	/// still locked, the payment confirm is shown. If it is already unlocked, nothing happens.
	/// </summary>
	void ButtonNextClick (GameObject sender) {
		if(StaticManager.levelscore[level] == -1 || StaticManager.levelscore[level] == 0){
			GameObject obj = (GameObject)Instantiate(okDialogPrefab);
			newDialog_Ok ok = obj.GetComponent<newDialog_Ok>();
			ok.localText = "Not_StageClear";
			ok.receiver = gameObject;
			obj.SetActive(true);
		}else if(PreferencesManager.GetRock(chapter)==false){
			GameObject obj = (GameObject)Instantiate(yesnoDialogPrefab);
			newDialog_YesNo yesno = obj.GetComponent<newDialog_YesNo>();
			yesno.receiver = gameObject;
			yesno.localText = "Payment_Confirm" + StaticManager.presentChapter;
			yesno.yesFunctionName = "Payment";
			obj.gameObject.SetActive(true);
		}
	}
	
	// Always first, if it's conditional
	void Start () {
		if (LevelCondition && StarCondition != 0) {
			PreferencesManager.SetRock(chapter, true);
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 +1), 0);
			StaticManager.levelscore[chapter * 15 + 1] = 0;
			gameObject.SendMessage("BeforeRockAnimation", StarCondition, SendMessageOptions.DontRequireReceiver);	
		}
		// The paid offer only appears right after playing the chapter's last level, and the flag
		// set just below shows it once per chapter.
		if (LevelCondition == true && StarCondition == 0 && PreferencesManager.GetLastPlayLevel () == level && PreferencesManager.GetPaymentPopupConfirm (chapter) == false) {
			PreferencesManager.SetPaymentPopupConfirm (chapter, true);
			GameObject obj = (GameObject)Instantiate (yesnoDialogPrefab);
			newDialog_YesNo yesno = obj.GetComponent<newDialog_YesNo>();
			yesno.receiver = gameObject;
			yesno.localText = "Payment_Confirm" + chapter;
			yesno.yesFunctionName = "Payment";
			obj.gameObject.SetActive(true);
		}
	}
	
	void Payment () {
		// level / 15 gives back the chapter number, which is sent to BuyChapter.
		PaymentCondition = level/15;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyChapter",PaymentCondition);		
	}
	
	void PaymentSuccess(int paycon){
		PreferencesManager.SetRock(chapter, true);
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 +1), 0);
		StaticManager.levelscore[chapter * 15 + 1] = 0;
		gameObject.SendMessage ("BeforeRockAnimation", paycon, SendMessageOptions.DontRequireReceiver);			
	}
	
	
	void BeforeRockAnimation(int chapter){
		scroll.SendMessage("RockFocus",chapter);
	}
	
	IEnumerator StartRockAnimation (int chapter) {
		int maxarea;
		// maxarea is the chapter of the last played level, rounded up: level 30 gives 2, level 31
		// gives 3.
		if(PreferencesManager.GetLastPlayLevel()%15 == 0){
			maxarea = PreferencesManager.GetLastPlayLevel()/15;
		}else{
			maxarea = PreferencesManager.GetLastPlayLevel()/15+1;
		}
		// The delay grows with the gap between chapters. For example, chapter 3 with maxarea 2
		// waits 2.5 s.
		float time = chapter - maxarea + 1.5f;
		chapters[chapter - 1].SendMessage("ShowAll");
		yield return new WaitForSeconds(time);							
		chapters[chapter - 1].SendMessage("DoAnimations", SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator EndRockAnimation () {
		// Finishing chapters 1 to 3 asks the Popup object for the skill unlocks at levels 15, 30
		// and 45.
		if (chapter == 1) GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 15);
		else if (chapter == 2) GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 30);
		else if (chapter == 3) GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 45);
		
		PreferencesManager.SetRock(chapter, true);
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 +1), 0);
		StaticManager.levelscore[chapter * 15 + 1] = 0;
		if(congratulationS != null){
			AudioManager.instance.PlayEffect(congratulationS);
		}		
		// The array starts at 0, so chapters[chapter] is the next chapter. Its 15 levels open 0.05
		// s apart, about 0.75 s in all.
		for (int i = 0; i < 15; i ++) {
			chapters[chapter].gameObject.GetComponent<ChapterFrame>().levels[i].state = Level.State.OPEN;			
			yield return new WaitForSeconds(0.05f);			
		}	
		chapters[chapter - 1].SendMessage("HideAll");	
		chapters[chapter-1].gameObject.GetComponent<ChapterFrame>().levels[14].particle.SetActive(false);
		chapters[chapter-1].gameObject.GetComponent<ChapterFrame>().levels[14].cover.SetActive(false);
		chapters[chapter].SendMessage("ShowNextButtonRock", SendMessageOptions.DontRequireReceiver);
		Level firstLevel = chapters[chapter].gameObject.GetComponent<ChapterFrame>().levels[0];
		// The first road turns green, with RGB 150, 234, 22 at full alpha.
		firstLevel.road.gameObject.GetComponent<UISprite>().color = new Color(150f/255.0f,234f/255.0f,22f/255.0f,255f/255.0f);
		firstLevel.label.SetActive(true);
		firstLevel.lockimg.SetActive(false);
		firstLevel.cover.SetActive(true);
		firstLevel.particle.SetActive(true);
		firstLevel.stars[0].SetActive(true);
		firstLevel.stars[1].SetActive(true);
		firstLevel.stars[2].SetActive(true);
		// level moves forward 15 so later checks point at the new chapter's end. The chapter field
		// is not changed.
		level = level + 15;
	}
}
