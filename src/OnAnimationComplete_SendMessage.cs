/*
 * When OnAnimationComplete arrives, sends message to receiver, which need not handle it.
 */
using UnityEngine;

public class OnAnimationComplete_SendMessage : MonoBehaviour {
	
	//Inspector
	public GameObject receiver;
	public string message;
	
	void OnAnimationComplete() {
		receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
