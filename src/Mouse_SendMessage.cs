/*
 * Relays jyOnMouseDown or jyOnMouseUp, whichever mouseEvent selects, as message to receiver,
 * passing param as a string argument unless param is empty.
 */
using System;
using UnityEngine;

public class Mouse_SendMessage : MonoBehaviour {
	
	public enum MouseEvent { MOUSEDOWN, MOUSEUP };
	
	public MouseEvent mouseEvent;
	
	public GameObject receiver;
		
	public string message = string.Empty;
	
	public string param = string.Empty;
	
	void jyOnMouseDown(Vector3 pos) {
		if(mouseEvent == MouseEvent.MOUSEDOWN) {
			sendMessage();
		}
	}
	
	void jyOnMouseUp(Vector3 pos) {
		if(mouseEvent == MouseEvent.MOUSEUP) {
			sendMessage();
		}
	}
	
	void sendMessage() {
		if(param.Equals(string.Empty)) {
			receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
		else {
			receiver.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
