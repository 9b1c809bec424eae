/*
 * Plays the stage part of the start intro, forwards EndStageAnimation to parentObj so the title
 * can follow, and plays the start sound through AudioManager when one is assigned.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

    public GameObject parentObj;

    public AudioClip soundstart;

    void DoAni()
    {
		this.animation.Play("GameStartAnimation");
    }

    void EndStageAnimation()
    {
        this.parentObj.SendMessage("EndStageAnimation");
    }

    void SoundS()
    {
        if (soundstart != null)
        {
            AudioManager.instance.PlayEffect(soundstart);
        }
    }
}
