/*
 * Relays each tutorial event string to the comment and loader objects. It then hides and shows its
 * own Tutorial children by the same appear, disappear and subMsg rules as the comment manager,
 * recording the string last.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
	
	public GameObject comment;
	public GameObject loader;
	
	public List<GameObject> tutorials = new List<GameObject>();
	
	private List<string> submsglist = new List<string>();
	
	public void OnTutorialEvent(string msg) {
		comment.SendMessage("OnTutorialEvent", msg);
		loader.SendMessage("OnTutorialEvent", msg);
		
		DisappearTutorials(msg);
		AppearTutorials(msg);
		
		submsglist.Add(msg);
	}
	

	/// <summary>
	/// Children are reparented under the manager and stay hidden until an event shows them.
	/// </summary>
	public void AddTutorial(GameObject tutorialObj) {
		tutorialObj.transform.parent = gameObject.transform;
		tutorials.Add(tutorialObj);
	
		if (tutorialObj.activeSelf) {
			tutorialObj.SetActive(false);
		}
	}
	
	public void ClearTutorials() {
		foreach(GameObject tutorialObj in tutorials) {
				if (tutorialObj.activeSelf) {
					tutorialObj.SetActive(false);
				}
			}
	}
	
	public void DisappearTutorials(string msg) {
		List<GameObject> removeList = new List<GameObject>();
		// "gameover" hides every tutorial but keeps it listed, so later events can show it again.
		if (msg == "gameover") {
			foreach(GameObject tutorialObj in tutorials) {
				tutorialObj.SetActive(false);
			}
		} else {
			foreach(GameObject tutorialObj in tutorials) {
				if (tutorialObj.GetComponent<Tutorial>().disappearMsg == msg) {
					tutorialObj.SetActive(false);
					removeList.Add(tutorialObj);
				}
			}
			
			foreach(GameObject removeObj in removeList) {
				tutorials.Remove(removeObj);
			}
		}
			
		
	}
	
	public void AppearTutorials(string msg) {
		foreach(GameObject tutorialObj in tutorials) {
			// Visible tutorials are not skipped here, so a repeated appear string sends OnPlay
			// again and restarts the animation.
			if (tutorialObj.GetComponent<Tutorial>().appearMsg == msg) {
				if (tutorialObj.GetComponent<Tutorial>().subMsg == string.Empty) {
					tutorialObj.SetActive(true);			
					tutorialObj.SendMessage("OnPlay");
				} else {	
					foreach(string tmpMsg in submsglist) {
						if (tutorialObj.GetComponent<Tutorial>().subMsg == tmpMsg) {
							tutorialObj.SetActive(true);
							tutorialObj.SendMessage("OnPlay");
						}
					}
				}
			}
		}
	}
	
	
}
