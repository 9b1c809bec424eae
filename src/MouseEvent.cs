using UnityEngine;

/// <summary>
/// Turns the zennemex-prefixed messages from MouseInputManager into Unity's plain mouse message
/// names on receiver.
/// </summary>
public class MouseEvent : MonoBehaviour {
	
	public GameObject receiver;
	
	void jyOnMouseDown() {
		receiver.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
	}
	
	void jyOnMouseUp() {
		receiver.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
	}
	
	void jyOnMouseDrag() {
		receiver.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
	}
}
