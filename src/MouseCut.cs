/*
 * Moves a rotating trail sprite with the mouse while the left button is held, and hides it on
 * release and whenever the pointer stands still.
 */
using UnityEngine;

public class MouseCut : PausibleBehaviour {

	private Vector3 preMousePos = Vector3.zero;
	private Vector3 mousePos = Vector3.zero;
	private bool isMouseDown = false;
	
	private tk2dSpriteAnimator ani;

	void Start () {
		ani = gameObject.GetComponent<tk2dSpriteAnimator>();
		renderer.enabled = false;
	}
	
	protected override void PausibleUpdate () {
		if(Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			ani.Play();
			mousePos = Input.mousePosition;
			mousePos = Camera.main.ScreenToWorldPoint(mousePos);
			mousePos.z = transform.position.z;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			renderer.enabled = false;
			isMouseDown = false;
			ani.Stop();
		}
		
		if(isMouseDown)
		{
			// Movement is measured from frame to frame, so the sprite faces the latest drag
			// direction.
			preMousePos = mousePos;
			mousePos = Input.mousePosition;
			mousePos = Camera.main.ScreenToWorldPoint(mousePos);
			mousePos.z = transform.position.z;
			float dX = mousePos.x - preMousePos.x;
			float dY = mousePos.y - preMousePos.y;		
			if(dX == 0 && dY == 0)
			{
				renderer.enabled = false;
				return;
			}
			var rad = Mathf.Atan2(dY, dX);
			// Atan2 gives radians from -π to π, and the Z rotation needs degrees.
			var ang = rad * (180 / Mathf.PI);
			transform.rotation = Quaternion.Euler(0f, 0f, ang);
			ani.transform.position = mousePos;
			renderer.enabled = true;
			// Restarts the animation if it was paused.
			if(ani.Paused){
				ani.Play();
			}
		}
	}
}
