/*
 * Back button handler: sends RemoveBehind, then LoadLevel, each with StageSelection, to the object
 * tagged WindowManager.
 */
using UnityEngine;

public class BtnBack : MonoBehaviour {
	
	void ButtonBackClick() {
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("RemoveBehind", "StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
	}
	
}
