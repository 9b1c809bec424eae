/*
 * Shows the swipe used to cut: a start marker on press, a stretched path sprite while dragging,
 * and after release a cutting animation that travels along the drag line. Each of these is drawn
 * only when the drag starts to the right of the locater's X position. Release plays the cut sound
 * and starts the travel, which ends after cuttingDelay seconds and destroys the path and
 * animation.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CutAnimation : PausibleBehaviour {

	public tk2dSprite cutStartAniPrefab;
	public tk2dSprite cutPathPrefab;
	
	public tk2dSpriteAnimator cuttingAniPrefab;
	
	public float axisZ = 0.2f;
	
	private tk2dSprite cutStartAni;
	private tk2dSprite cutPathSprite;
	private tk2dSpriteAnimator cuttingAniSprite;

	private float cutPathWidth;

	private bool isCutting = false;
	private Line2 mouseDragLine = Line2.zero;
	
	public bool isMouseDown;

	public float cuttingDelay = 0.5f;
	
	private float timeSum = 0;
	public AudioClip soundCutting;
	
	public GameObject locater;
	float edge;
	void Start () {
		cutPathWidth = cutPathPrefab.GetBounds().size.x;
		edge = locater.transform.position.x;
		// The edge is read again after 10 and 20 seconds, so a locater that moves later is picked
		// up.
		Invoke("UpdateLocation", 10);
		Invoke("UpdateLocation", 20);
	}
	
	void UpdateLocation()
	{
		edge = locater.transform.position.x;
	}
	
	protected override void PausibleUpdate ()
	{
		if(isCutting) {
			showCuttingAni();
		}
	}
	
	void jyOnMouseDown(Vector3 pos) {
		isMouseDown = true;
		mouseDragLine.pos1 = pos;
		mouseDragLine.pos2 = pos;
		showCutStartAni();
	}
	
	void jyOnMouseUp(Vector3 pos) {
		timeSum = 0f;
		isMouseDown = false; 
		isCutting = true; 
		dismissCutStartAni();
		if(soundCutting != null){
			AudioManager.instance.PlayEffect(soundCutting);
		}
	}
	
	void jyOnMouseDrag(Vector3 pos) {
		mouseDragLine.pos2 = pos;
		drawCutPath();
	}

	void showCutStartAni() {
		if(cutStartAni == null && mouseDragLine.pos1.x > edge) {
			cutStartAni = Instantiate(cutStartAniPrefab) as tk2dSprite;
			cutStartAni.transform.parent = transform;
			cutStartAni.transform.position = Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ);
		}
	}
	
	void showCuttingAni() {
		if(mouseDragLine.pos1.x > edge) {
			// A tap without dragging has zero length, so nothing travels and the sprites are
			// removed at once.
			if(mouseDragLine.Distance() <= 0f) {
				dismissAni();
				return;
			}
			
			if(cuttingAniSprite == null) {
				// The frame that spawns the animation neither moves it nor counts time.
				cuttingAniSprite = Instantiate(cuttingAniPrefab, Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ), Quaternion.Euler(0, 0, mouseDragLine.Angle())) as tk2dSpriteAnimator;
			} else {
				
				float timeStep = Time.deltaTime;
				timeSum += timeStep;
				// The step covers the whole line in cuttingDelay seconds: a 6-unit line with delay
				// 0.5 and a 0.02 s frame moves 0.24 units.
				float speed = mouseDragLine.Distance() * (timeStep / cuttingDelay);
				
				float x = speed * mouseDragLine.Cos();
				float y = speed * mouseDragLine.Sin();
				
				Vector3 pos = cuttingAniSprite.transform.position;
				cuttingAniSprite.transform.position = pos + new Vector3(x, y, 0);
				
			}
			
			if(timeSum > cuttingDelay) {
				isCutting = false;
				dismissAni();
			}
		}
	}

	void dismissAni() {
		isMouseDown = false; 
		if(cutPathSprite != null) {
			DestroyObject(cutPathSprite.gameObject);
		}
		
		if(cuttingAniSprite != null) {
			DestroyObject(cuttingAniSprite.gameObject);
		}
		
		cutPathSprite = null;
		cuttingAniSprite = null;
		
	}

	void dismissCutStartAni() {
		if(cutStartAni != null) {
			var go = cutStartAni.gameObject;
			// Clearing the field lets the next press spawn a fresh marker.
			cutStartAni = null;
			Destroy(go);
		}
	}
	
	void drawCutPath() {
		
		if(mouseDragLine.pos1.x > edge) {
			if(cutPathSprite == null) {
				cutPathSprite = Instantiate(cutPathPrefab) as tk2dSprite;
			}
			
			cutPathSprite.transform.position = Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ);
			
			// Stretches the path along X: a 3-unit drag with a 0.5-unit-wide sprite gives scale 6.
			cutPathSprite.transform.localScale = new Vector3(mouseDragLine.Distance() / cutPathWidth, 1, 1);
			cutPathSprite.transform.rotation = Quaternion.Euler(0, 0, mouseDragLine.Angle());
		}
	}	
}
