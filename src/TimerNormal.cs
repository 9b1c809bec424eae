/*
 * Holds the clock label and three star objects that Timer uses in normal mode.
 */
using UnityEngine;

public class TimerNormal : MonoBehaviour {
	
	public UILabel NormalTimeText;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
}
