/*
 * Holds the slider that Timer sets to the remaining fraction of defence time.
 */
using UnityEngine;

public class TimerDefence : MonoBehaviour {
	
	public UISlider slider;
}
