/*
 * Keeps tutorial comment bubbles in two lists, ordinary ones and ones that pause the game, and
 * shows or hides them as tutorial event strings arrive. Each event first hides and drops matching
 * comments and then shows waiting ones. Next it plays board movements tied to the same string, and
 * finally it records the string. A comment with a subMsg appears only once an earlier event has
 * recorded that subMsg. Showing a pausing comment opens the pause menu and fades in the
 * background, and EndPause, sent by the comment, undoes both.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialCommentManager : MonoBehaviour {

	public TweenAlpha commentbackground;
	public BasePosition basePosition;
	public GameObject ancL;
	public GameObject ancC;
	
	public List<GameObject> TutorialComments = new List<GameObject>();
	public List<GameObject> TutorialCommentsPause = new List<GameObject>();
	
	private List<string> submsglist = new List<string>();
	
	public enum BasePosition {
		CENTER, LEFT
	}
	
	void Start() {
		// Runs the background fade in reverse, the same call EndPause uses to undo Play(true).
		commentbackground.Play(false);
	}
	
	#region Tutorial Center
	public void OnTutorialEvent(string msg) {
		DisappearTutorialComments(msg);
		AppearTutorialComments(msg);
		CellMovement(msg);
		
		// Recorded after the appear pass, so an event cannot satisfy its own subMsg. A comment
		// with appearMsg "b" and subMsg "a" shows on event "b" only if "a" arrived earlier.
		submsglist.Add(msg);
	}
	#endregion
	#region Add Tutorial
	/// <summary>
	/// objs holds the object, the pause string "yes" or "no", and the base position as a boxed int
	/// (0 for CENTER, 1 for LEFT). Any other pause string parents the object but adds it to neither
	/// list. Every registered object starts hidden.
	/// </summary>
	public void AddTutorialComments(object[] objs) {
		GameObject obj = (GameObject) objs[0];
		string pause = (string) objs[1];
		BasePosition basePosition = (BasePosition) (int) objs[2];
		
		if (basePosition == BasePosition.LEFT) {
			obj.transform.parent = ancL.transform;
		} else {
			obj.transform.parent = ancC.transform;
		}
		
		if (pause == "no") {
			TutorialComments.Add(obj);
		} else if (pause == "yes") {
			TutorialCommentsPause.Add(obj);
		}
		
		if (obj.activeSelf) {
			obj.SetActive(false);
		}
	}
	#endregion
	#region Clear Tutorial
	public void ClearTutorialComments() {
		foreach(GameObject tutorialObj in TutorialComments) {
			if (tutorialObj.activeSelf) {
				tutorialObj.SetActive(false);
			}
		}
	}
	#endregion
	#region Disappear Tutorial
	public void DisappearTutorialComments(string msg) {
		List<GameObject> removeList = new List<GameObject>();
		// "gameover" hides every ordinary comment but keeps it listed. Other strings remove
		// matching comments through a separate list, because removing inside the foreach would
		// break the enumeration.
		if (msg == "gameover") {
			foreach(GameObject tutorialObj in TutorialComments) {
				tutorialObj.SetActive(false);
			}
		} else {
			foreach(GameObject tutorialObj in TutorialComments) {
				if (tutorialObj.GetComponent<TutorialComment>().disappearMsg == msg) {
					tutorialObj.SetActive(false);
					removeList.Add(tutorialObj);
				}
			}
			
			foreach(GameObject removeObj in removeList) {
				TutorialComments.Remove(removeObj);
			}
		}
		
		
	}
	#endregion	
	#region Appear Tutorial
	public void AppearTutorialComments(string msg) {
		foreach(GameObject tutorialObj in TutorialComments) {
			// Only hidden comments are considered, so a visible one is left as it is.
			if (!tutorialObj.activeSelf) {
				if (tutorialObj.GetComponent<TutorialComment>().appearMsg == msg) {
					if (tutorialObj.GetComponent<TutorialComment>().subMsg == string.Empty) {
						tutorialObj.SetActive(true);			
					} else {	
						foreach(string tmpMsg in submsglist) {
							if (tutorialObj.GetComponent<TutorialComment>().subMsg == tmpMsg) {
								tutorialObj.SetActive(true);
							}
						}
					}
				}
			}
		}
		
		foreach(GameObject tutorialObj in TutorialCommentsPause) {
			// Pausing comments destroy themselves when clicked, and Unity reports destroyed
			// objects as null, so this check skips them. They are never removed by
			// DisappearTutorialComments.
			if (tutorialObj != null) {
				if (!tutorialObj.activeSelf) {
					if (tutorialObj.GetComponent<TutorialComment>().appearMsg == msg) {
						if (tutorialObj.GetComponent<TutorialComment>().subMsg == string.Empty) {
							GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
							GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", true);
							
							commentbackground.Play(true);
							
							tutorialObj.SetActive(true);			
						} else {	
							foreach(string tmpMsg in submsglist) {
								if (tutorialObj.GetComponent<TutorialComment>().subMsg == tmpMsg) {
									GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
									GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", true);
									
									commentbackground.Play(true);
									
									tutorialObj.SetActive(true);
								}
							}
						}
					}
				}
			}
		}
	}
	#endregion
	#region Pause & Cell control
	void EndPause() {
		commentbackground.Play(false);
		
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", false);
		GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", false);
	}
	
	void CellMovement(string msg) {
		// Asks the board for the movements tied to this string and plays only those of MESSAGE
		// type; a movement without an OnPlay handler is tolerated.
		List<Movement> movementList = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetMovementsByMsg(msg);
		
		foreach (Movement movement in movementList) {
			if (movement != null) {
				if (movement.type == Movement.Type.MESSAGE) {
					movement.SendMessage("OnPlay", SendMessageOptions.DontRequireReceiver);	
				}
			}

		}
	}
	#endregion
}
