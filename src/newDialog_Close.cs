/*
 * A close button that reverses whichever tweens are assigned. After 0.7 s, long enough for the
 * tweens to play, it tells message to Close and destroys parent.
 */
using UnityEngine;
using System.Collections;

public class newDialog_Close : MonoBehaviour {
	public TweenScale panel;
	public TweenPosition panelpos;
	public TweenAlpha background;
	public GameObject parent;
	public GameObject message;
	
	void CloseClick(){
		this.gameObject.SendMessage("ClosePopup");
		if(panel != null){
			panel.Play(false);
		}
		if(panelpos != null){
			panelpos.Play(false);
		}
		if(background != null){
			background.Play(false);
		}
	}
		
	IEnumerator ClosePopup(){						
		yield return new WaitForSeconds(0.7f);
		if(message != null)message.SendMessage("Close");	
		Destroy(parent);
	}
}
