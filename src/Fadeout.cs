/*
 * CanTouch sends ColliderPosition false and CannotTouch sends true to the object tagged Fade.
 */
using UnityEngine;

public class Fadeout : MonoBehaviour {

	void CanTouch()
	{
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", false);
	}

	void CannotTouch()
	{
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", true);
	}
}
