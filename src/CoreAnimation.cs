/*
 * Pulses a pooled sprite's scale from 1 up to 2 and back from its pausable update, with each half
 * lasting duration seconds.
 */
using UnityEngine;

public class CoreAnimation : PausibleBehaviour, IPool {

	public float duration = 0.25f;
	public float updateRate = 0.05f;
	public float updateSum = 0;
	
	private tk2dSprite sprite;
	private bool inverseScale = false;
	private bool onScale = false;
	
	private float timeSum = 0;
	
	void Awake() {
		sprite = gameObject.GetComponent<tk2dSprite>();
	}

	void Start () {
	}

	protected override void PausibleUpdate ()
	{
		if(onScale) {
			timeSum += Time.deltaTime;
			updateSum += Time.deltaTime;
			
			// Scale changes only in steps of updateRate: with duration 0.25 and rate 0.05, each
			// half takes about five steps.
			if(updateRate <= updateSum) {
				updateSum -= updateRate;
				if(!inverseScale) {
					var size = Mathf.Lerp(1f, 2f, timeSum / duration);
					sprite.scale = new Vector3(size, size, 1);
					if(timeSum >= duration) {
						// Carrying the overshoot into the shrink half keeps the total time near
						// two durations.
						timeSum -= duration;
						inverseScale = true;
					}
				} else {

					var size = Mathf.Lerp(2f, 1f, timeSum / duration);
					sprite.scale = new Vector3(size, size, 1);
					if(timeSum >= duration) {
						onScale = false;
					}
				}
			}
		}
	}
	
	public void PlayScaleUp() {
		timeSum = 0f;
		updateSum = 0f;
		onScale = true;
		inverseScale = false;
	}
	
	public void OnPoolActive ()
	{
		sprite.scale = new Vector3(1f, 1f, 1f);
	}
	
	public void OnPoolDeactive ()
	{
		onScale = false;
	}

}
