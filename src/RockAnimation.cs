/*
 * Plays a rock's idle and named animations, plays the break sound from an animation event, and
 * tells the ChapterData object when the rock animation ends.
 */
using UnityEngine;

public class RockAnimation : MonoBehaviour {

	public AudioClip soundBreak;
	
	void Awake () {
		animation.Play("Rock_Idle");
	}
	
	private void SoundBroke() {
		if(soundBreak != null){	
			AudioManager.instance.PlayEffect(soundBreak);
		}
	}
	
	private void FinishedRockAnimation() {
		GameObject.FindGameObjectWithTag("ChapterData").SendMessage("EndRockAnimation");
	}
	
	public void DoAnimation(string aniname) {
		animation.Play(aniname);
	}
}
