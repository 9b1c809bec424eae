/*
 * Runs a paged tutorial dialog. Start reports the screen, plays the opening tween and shows only
 * page 0 with its animation. The before and next buttons hide the current page, move the index and
 * replay the new page's animation after a short delay. Before is hidden on the first page and next
 * on the last.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewTutorial {
	public GameObject TutorialPanel;
	public GameObject firstAniObj;
	public string AniName;
	public GameObject[] aniObjs;
}
public class newTutorialDialog : MonoBehaviour {
	public GameObject receiver;
	public GameObject btnnext;
	public GameObject btnbefore;
	public TweenScale uitween;
	
	public NewTutorial[] newTutorials;
	/// <summary>
	/// Starts at 0 by default, which Start relies on when it checks the buttons.
	/// </summary>
	private int presentTutorialNum;
	
	
	// Use this for initialization
	void Start () {
		//GAManager
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "tutorial_screen");
		
		uitween.Play(true);
		for (int i=0; i < newTutorials.Length;i++) {
			newTutorials[i].TutorialPanel.SetActive(false);
		}
		newTutorials[0].TutorialPanel.SetActive(true);
		
		newTutorials[0].firstAniObj.animation.Play(newTutorials[0].AniName);
		CheckButton(presentTutorialNum);
	}
	
	void ButtonBeforeClick() {
		newTutorials[presentTutorialNum].TutorialPanel.SetActive(false);
		
		if (presentTutorialNum == 0) {
			// Wraps to the last page, though CheckButton hides the before button on page 0.
			presentTutorialNum = newTutorials.Length-1;
		} else {
			presentTutorialNum -= 1;
		}
		
		CheckButton(presentTutorialNum);
		SendMessage("PlayAni", presentTutorialNum);
	}
	
	void ButtonNextClick() {
		newTutorials[presentTutorialNum].TutorialPanel.SetActive(false);
		
		if (presentTutorialNum == newTutorials.Length-1) {
			presentTutorialNum = 0;
		} else {
			presentTutorialNum += 1;
		}
		
		CheckButton(presentTutorialNum);
		SendMessage("PlayAni", presentTutorialNum);
	}
	
	void CheckButton(int i) {
		// Page 0 is tested first, so a single-page dialog shows next and hides before, and Next
		// then wraps back to page 0.
		if (i == 0) {
			btnbefore.SetActive(false);
			btnnext.SetActive(true);
		} else if (i == (newTutorials.Length-1)) {
			btnbefore.SetActive(true);
			btnnext.SetActive(false);
		} else {
			btnbefore.SetActive(true);
			btnnext.SetActive(true);
		}
	}
	IEnumerator PlayAni(int num) {
		newTutorials[num].TutorialPanel.SetActive(true);
		
		for (int i=0; i < newTutorials[num].aniObjs.Length; i++) {
			newTutorials[num].aniObjs[i].SetActive(false);	
		}
		
		// The panel is shown and its objects cleared first, so the page stays empty for 0.5
		// seconds before the first object animates.
		yield return new WaitForSeconds(0.5f);
		
		newTutorials[num].firstAniObj.SetActive(true);
		newTutorials[num].firstAniObj.animation.Play(newTutorials[num].AniName);
	}
	
	/// <summary>
	/// Puts page 0 back into the state PlayAni reaches, without the delay: all its objects hidden,
	/// then the first one shown and replayed.
	/// </summary>
	void EndTutorial0() {
		for (int i=0; i < newTutorials[0].aniObjs.Length; i++) {
			newTutorials[0].aniObjs[i].SetActive(false);	
		}
		
		newTutorials[0].firstAniObj.SetActive(true);
		newTutorials[0].firstAniObj.animation.Play(newTutorials[0].AniName);
	}
	
	void EndTutorial1() {
		for (int i=0; i < newTutorials[1].aniObjs.Length; i++) {
			newTutorials[1].aniObjs[i].SetActive(false);	
		}
		
		newTutorials[1].firstAniObj.SetActive(true);
		newTutorials[1].firstAniObj.animation.Play(newTutorials[1].AniName);
	}
}
