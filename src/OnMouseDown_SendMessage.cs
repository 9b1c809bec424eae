/*
 * On jyOnMouseDown, sends message with the press position to receiver, if receiver is set.
 */
using UnityEngine;

public class OnMouseDown_SendMessage : MonoBehaviour {
	
	//Inspector
	public GameObject receiver;
	public string message = string.Empty;
	
	void jyOnMouseDown(Vector3 pos) {
		if(receiver != null) receiver.SendMessage(message, pos);
	}
}
