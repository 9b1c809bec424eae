/*
 * Animation event receivers; the restart end is passed to the Pause-tagged object.
 */
using UnityEngine;

public class AnimationPause : MonoBehaviour {

	private void EndPauseAni()
	{
	}
	
	private void EndRestartAni()
	{
		GameObject.FindGameObjectWithTag("Pause").SendMessage("EndRestartAni");
	}
}
