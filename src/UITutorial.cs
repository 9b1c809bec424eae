/*
 * Steps through a paged tutorial in which message boxes and animators each carry a step number.
 * Every back click advances a shared counter, shows the boxes of that step and plays its
 * animators. When no message box matches the new step, the tutorial closes, records completion in
 * preferences and notifies the popup, popup menu and fade objects.
 */
using UnityEngine;

[System.Serializable]
public class LocalMessageList {
	
	public GameObject MsgBox;
	public UILabel Msg;
	
	public string key;
	public int messagecount;
}
[System.Serializable]
public class AnimationList {
	
	public Animator AniObj;
	public int count;
}

public class UITutorial : MonoBehaviour {
	
	private MyLocalization local;
	
	public LocalMessageList[] msgList;
	public AnimationList[] aniList;
	
	/// <summary>
	/// Static, so every instance shares it; Awake resets it to 1.
	/// </summary>
	public static int clickcount;
	
	private bool end;
	
	void Awake() {
		clickcount = 1;
		
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	public void Load() {
		
		for (int i=0; i < msgList.Length; i++) {
			msgList[i].MsgBox.SetActive(false);
		}
		RefreshText();
		// Boxes stay hidden for half a second after the text is filled, and then step 1 appears.
		Invoke("LoadFirst",0.5f);
	}
	
	public void LoadFirst() {
		
		for (int i=0; i < msgList.Length; i++) {
			if (msgList[i].messagecount == 1) {
				msgList[i].MsgBox.SetActive(true);
			} else {
				msgList[i].MsgBox.SetActive(false);	
			}
		}
		
		for (int i=0; i < aniList.Length; i++) {
			
			if (aniList[i].count == 1) {
				aniList[i].AniObj.speed = 1f;
				aniList[i].AniObj.Play("Start");
			} else {
				// Animators of other steps are frozen at speed 0 but stay active, whereas
				// BackClick also deactivates them.
				aniList[i].AniObj.speed = 0f;
			}
		}	
	}
	
	void RefreshText() {
		for (int i=0; i < msgList.Length; i++) {

			TextData text = local.Get(msgList[i].key);
			// Keys with no localized text leave their label unchanged.
			if (text != null) {
				msgList[i].Msg.bitmapFont = MyLocalization.uifont;
				msgList[i].Msg.text = text.text.Replace("\\n", "\n");
			}
		}
	}
	
	void BackClick () {
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", true);
		
		clickcount += 1;
		end = false;
		
		for (int i=0; i < aniList.Length; i++) {
			
			if (aniList[i].count == clickcount) {
				aniList[i].AniObj.gameObject.SetActive(true);
				aniList[i].AniObj.speed = 1f;
				aniList[i].AniObj.Play("Start");
			} else {
				aniList[i].AniObj.speed = 0f;
				
				aniList[i].AniObj.gameObject.SetActive(false);
			}
		}
		
		for (int i=0; i < msgList.Length; i++) {
			
			if (msgList[i].messagecount == clickcount) {
				msgList[i].MsgBox.SetActive(true);	
				end = true;
			} else {
				msgList[i].MsgBox.SetActive(false);	
			}
		}
		
		// Only message boxes decide the finish. With boxes on steps 1, 2 and 3, the third click
		// sets the counter to 4, nothing matches, and the tutorial closes.
		if (!end) {
			gameObject.SetActive(false);
			PreferencesManager.SetUITutorial(true);
			GameObject.FindGameObjectWithTag("PopupMenu").SendMessage("ButtonOptionClick", false);
			GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckFacebookLogin");
			GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", false);
		} else {
			GameObject.FindGameObjectWithTag("PopupMenu").SendMessage("ButtonOptionClick", true);
		}
	}
	
}
