using UnityEngine;

/// <summary>
/// Plays the intro clip numbered by the value it is sent, e.g. DoAni(2) plays
/// "GameStartIndexAnimation2".
/// </summary>
public class GameStageIndex : MonoBehaviour {

	
    void DoAni(int i)
    {
        this.animation.Play("GameStartIndexAnimation" + i);
    }
}
