/*
 * Turns primary mouse button input into messages for the collider under the pointer. Each frame,
 * unless paused, it converts the mouse position to world space and casts a ray along +Z against
 * layer. On press it records the hit object, sends it jyOnMouseDown, jyOnMouseOver and
 * GalvovexSelected, and stores it in board.selectedObj. While the button is held it sends drag and
 * enter/exit messages. On release it sends jyOnMouseUp, jyOnMouseExit and GalvovexUnselected, then
 * clears its state.
 */
using System;
using UnityEngine;

public class MouseInputManager : MonoBehaviour {
	
	public LayerMask layer;
	public GameObject mouseDownObj=null;
	GameObject mouseOverObj=null;
	public GameBoard board;
	bool isMouseDown = false;
	bool onInputStart = true;
	
	void SetTouchLayerDefault() {
		// The default mask covers layers 24 and 27 (16777216 + 134217728 = 150994944); the other
		// setters reset to this before adding layer 28 or 26, so those two extras never combine.
		layer.value = 1 << 24;
		layer.value += 1 << 27;
	}
	
	void SetTouchLayerLinkable() {
		SetTouchLayerDefault();
		layer.value += 1 << 28;
	}
	
	void SetTouchLayerWall() {
		SetTouchLayerDefault();
		layer.value += 1 << 26;	
	}
	
	/// <summary>
	/// The flag is stored negated, so passing true stops input handling and passing false resumes
	/// it.
	/// </summary>
	void PuaseInput(bool onInputStart) {
		this.onInputStart = !onInputStart;
	}
	
	bool CheckRaycast (Vector3 pos, out RaycastHit hit, int layerValue) {
		Ray ray = new Ray(pos, Vector3.forward);
		return Physics.Raycast(ray, out hit, Mathf.Infinity, layerValue);
	}
	
	bool CheckRaycast (Vector3 pos, out RaycastHit hit) {
		Ray ray = new Ray(pos, Vector3.forward);
		return Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value);
	}
	
	void Update() {
		if(!onInputStart) return;
		Vector3 pos = Input.mousePosition;
		pos = Camera.main.ScreenToWorldPoint(pos);
		
		//Mouse Down
		if(!isMouseDown && Input.GetMouseButtonDown(0)) {
			isMouseDown = true;
			RaycastHit hit = new RaycastHit();
			if(CheckRaycast(pos, out hit)) {
				//오브젝트를 잡았을 때.
				mouseDownObj = hit.collider.gameObject;
				mouseOverObj = hit.collider.gameObject;
				mouseDownObj.SendMessage("jyOnMouseDown", pos, SendMessageOptions.DontRequireReceiver);
				mouseDownObj.SendMessage("jyOnMouseOver", pos, SendMessageOptions.DontRequireReceiver);
				mouseDownObj.SendMessage("GalvovexSelected", SendMessageOptions.DontRequireReceiver);
				board.selectedObj = mouseDownObj;
			}
			hit = new RaycastHit();
			// Layer 25 is cast with its own mask, so its colliders get jyOnMouseDown even when
			// layer excludes them; they receive no up, drag or exit messages.
			if(CheckRaycast(pos, out hit, 1<<25)) {
				hit.collider.gameObject.SendMessage("jyOnMouseDown", pos, SendMessageOptions.DontRequireReceiver);
			}
			
			if(mouseDownObj != null && mouseDownObj.tag.Equals("Touchable")) {
				board.SetRadius(true);
			}
		}
		else if(isMouseDown && Input.GetMouseButtonUp(0)) {
			// isMouseDown gates each branch, so a release with no recorded press is ignored and
			// each press yields one release.
			isMouseDown = false;
			if(mouseDownObj != null) mouseDownObj.SendMessage("jyOnMouseUp", pos, SendMessageOptions.DontRequireReceiver);
			if(mouseOverObj != null) mouseOverObj.SendMessage("jyOnMouseExit", pos, SendMessageOptions.DontRequireReceiver);
			if(mouseDownObj != null && mouseDownObj.tag.Equals("Touchable")) {
				board.SetRadius(false);
			}
			if(mouseDownObj!=null){
				mouseDownObj.SendMessage("GalvovexUnselected", SendMessageOptions.DontRequireReceiver);
			}
			
			mouseDownObj = null;
			mouseOverObj = null;
		}
		//Mouse Down and Drag
		else if(isMouseDown) {
			if(mouseDownObj != null) mouseDownObj.SendMessage("jyOnMouseDrag", pos, SendMessageOptions.DontRequireReceiver);
			RaycastHit hit = new RaycastHit();
			if(CheckRaycast(pos, out hit)) {
				// Exit and over messages fire only when the object under the pointer changes, not
				// on every drag frame.
				if(mouseOverObj != hit.collider.gameObject) {
					if(mouseOverObj != null) mouseOverObj.SendMessage("jyOnMouseExit", pos, SendMessageOptions.DontRequireReceiver);
					if(hit.collider.gameObject != null) hit.collider.gameObject.SendMessage("jyOnMouseOver", pos, SendMessageOptions.DontRequireReceiver);
					mouseOverObj = hit.collider.gameObject;
				}
			}
			else if(mouseOverObj != null) {
				if(mouseOverObj != null) mouseOverObj.SendMessage("jyOnMouseExit", pos, SendMessageOptions.DontRequireReceiver);
				mouseOverObj = null;
			}
		}
	}
}
