/*
 * Receives named animation events and reacts to them by starting up to five follow-on animations,
 * messaging a target at the end, hiding this object, showing another, or destroying this one.
 */
using UnityEngine;


public class DoAnimationEvent : MonoBehaviour {
	
	public FollowingAnimation[] animations;
	
	public GameObject endAnimationTarget;
	public string endAnimationFunction;
	
	public GameObject Showtarget;
	
	
	// animation play event
	void FollowAnimation1Start() {
		
		// FollowAnimationNStart reads entry N-1, so the array needs at least as many entries as
		// the highest N an animation calls. Entries with a null object are skipped.
		if (animations[0].AniObj != null) {
			animations[0].AniObj.SetActive(true);
			animations[0].AniObj.animation.Play(animations[0].AniName);
		}
	}
	
	void FollowAnimation2Start() {
		if (animations[1].AniObj != null) {
			animations[1].AniObj.SetActive(true);
			animations[1].AniObj.animation.Play(animations[1].AniName);
		}
	}
	
	void FollowAnimation3Start() {
		if (animations[2].AniObj != null) {
			animations[2].AniObj.SetActive(true);
			animations[2].AniObj.animation.Play(animations[2].AniName);
		}
	}
	
	void FollowAnimation4Start() {
		if (animations[3].AniObj != null) {
			animations[3].AniObj.SetActive(true);
			animations[3].AniObj.animation.Play(animations[3].AniName);
		}
	}
	
	void FollowAnimation5Start() {
		if (animations[4].AniObj != null) {
			animations[4].AniObj.SetActive(true);
			animations[4].AniObj.animation.Play(animations[4].AniName);
		}
	}
	
	// Animation end event
	void EndAnimation() {
		
		// Both a target and a method name are needed. SendMessage here requires a receiver, so a
		// name the target lacks logs an error.
		if ((endAnimationTarget != null) && (endAnimationFunction != string.Empty)) {
			endAnimationTarget.SendMessage(endAnimationFunction);
		}
		
	}
	
	// Animation destroy event
	void DestroyObject() {
		
		Destroy(gameObject);	
	}
	
	// Animation hide event
	void HideObject() {
		
		gameObject.SetActive(false);
	}
	
	void ShowObject() {
		if (Showtarget != null) {
			Showtarget.SetActive(true);
		}	
	}
}
