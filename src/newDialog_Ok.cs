/*
 * An OK dialog that calls back to its receiver when confirmed. OKFunction sends OkFunctionName,
 * adding OkFunctionMethodOption as an argument when it is not empty. It then reverses the tweens
 * and starts ClosePopup, which hides the panel and destroys the dialog. Awake deactivates the
 * dialog and finds the localization table, so localText can fill the label before the caller
 * activates it.
 */
using UnityEngine;
using System.Collections;

public class newDialog_Ok : MonoBehaviour {
	// Property
	public string text{
		get{return _text;}
		set{ _text = value; message.text = value;}
	}
	
	public GameObject receiver;
	public UILabel message;
	public string OkFunctionName;
	public string OkFunctionMethodOption;
	public TweenScale panel;
	public TweenAlpha back;

	private MyLocalization local;
	private string _text;
	
	// Use this for initialization
	void Awake () {
		this.gameObject.SetActive(false);
		panel.Play(true);
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	void OKFunction(){
		// An empty OkFunctionName skips the callback, and the dialog still closes.
		if (OkFunctionName != string.Empty && OkFunctionMethodOption == string.Empty){
			receiver.SendMessage(OkFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		else if (OkFunctionName != string.Empty && OkFunctionMethodOption != string.Empty){
			receiver.SendMessage(OkFunctionName, OkFunctionMethodOption, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
		back.Play(false);
	}
	
	IEnumerator ClosePopup(){		
		yield return new WaitForSeconds(0.2f);
		// The panel moves 2000 units up after 0.2 s, and the dialog is destroyed 0.5 s later.
		panel.transform.localPosition = new Vector3(0f, 2000f, 0f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	public string localText {
		set{
			TextData txtdata = local.Get(value);
			if(txtdata != null){
				_text = txtdata.text;
				message.bitmapFont = MyLocalization.uifont;
				message.text = txtdata.text.Replace("\\n","\n");
			}
		}
	}
}
