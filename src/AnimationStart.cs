/*
 * Starts the Animator on the idle state when the object starts.
 */
using UnityEngine;

public class AnimationStart : MonoBehaviour {

	void Start () {
		this.gameObject.GetComponent<Animator>().Play("Tentaclers_idle0");
	}
}
