/*
 * Yes/no popup that sends yesFunctionName or noFunctionName to receiver and then closes itself.
 * The messages use DontRequireReceiver, so a receiver that lacks the method is not an error, and
 * an empty name sends nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class newDialog_YesNo : MonoBehaviour {

	//multilang
	private string _text;
	
	public GameObject receiver;
	public UILabel message;
	public string yesFunctionName;

	public string yesFunctionOption = string.Empty;
	
	public string noFunctionName;
	
	public TweenScale panel;
	public TweenAlpha back;
	
	private MyLocalization local;
	
	/// <summary>
	/// Setting text stores the string and writes it to the label unchanged, with no localization or
	/// newline conversion.
	/// </summary>
	public string text
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value;
			message.text = value;
		}
	}

	void Awake()
	{
		gameObject.SetActive(false);
		
		//multilang
        local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	void NoFunction()
	{
		if(noFunctionName != string.Empty)
		{
			receiver.SendMessage(noFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
		back.Play(false);
	}
	
	IEnumerator ClosePopup()
	{
		yield return new WaitForSeconds(0.2f);
		panel.transform.localPosition = new Vector3(0, 2000, 0);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	void YesFunction()
	{
		if(yesFunctionName != string.Empty)
		{
            // A non-empty yesFunctionOption is passed as the message's string argument.
            if (yesFunctionOption == string.Empty)
            {
                receiver.SendMessage(yesFunctionName, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                receiver.SendMessage(yesFunctionName, yesFunctionOption, SendMessageOptions.DontRequireReceiver);
            }
		}
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
		back.Play(false);
	}
	
	/// <summary>
	/// Looks up the key and, if the result is not null, keeps the raw text in _text but shows it
	/// with backslash-n turned into line breaks; a null result leaves the popup unchanged.
	/// </summary>
	public string localText{
		set{
			TextData ret = local.Get(value);
			if(ret != null)
			{
				_text = ret.text;
				message.bitmapFont = MyLocalization.uifont;;
				message.text = ret.text.Replace("\\n", "\n");
			}
		}
	}
}
