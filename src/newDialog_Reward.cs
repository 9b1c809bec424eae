/*
 * Shows a reward popup with an icon picked by skillindex, an "x N" count and a localized message
 * looked up by msgkey. OK can send OkFunctionName to receiver, passing OkFunctionMethodOption as a
 * string argument when that is set. It then plays the tweens backward and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 스킬 버튼 관련
// 스킬 버튼 늘어날시 이함수 뿐만이 아니라 UISkill에도 사용되니 참조바람.

public class newDialog_Reward : MonoBehaviour
{
	public int skillindex = 1;
	public UISprite skillicon;
	public int rewardnum = 1;
	public UILabel reward;
	public GameObject receiver;
	public UILabel message;
	public string OkFunctionName;
	public string OkFunctionMethodOption;
	
	public TweenScale panel;
	public TweenAlpha back;
	
	public string msgkey = string.Empty;
	private MyLocalization local;
	
	public void Refresh()
	{
		
		gameObject.SetActive(false);
		
		panel.Play(true);
		back.Play(true);
		
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		
		TextData data = null;
		
		data = local.Get(msgkey);
				
		// Indices 1 to 4 pick skill icons and 0 and -1 pick other icons; any other value keeps the
		// sprite already assigned.
		if(skillindex == 1)
		{
			skillicon.spriteName = "skill_attack";
		}
		else if(skillindex == 2)		
		{
			skillicon.spriteName = "skill_heal";
		}
		else if(skillindex == 3)		
		{
			skillicon.spriteName = "skill_recycle";
		}
		else if(skillindex == 4)		
		{
			skillicon.spriteName = "skill_conversion";
		}
		else if(skillindex == 0)
		{			
			skillicon.spriteName = "sun";
		}
		else if(skillindex == -1)
		{
			skillicon.spriteName = "coin";
		}
			skillicon.MakePixelPerfect();
		
		reward.text = "x " + rewardnum.ToString();
		reward.bitmapFont = MyLocalization.uifont;
		
		// Localized text stores line breaks as a backslash followed by n, and these are turned
		// into real newlines here.
		message.text = data.text.Replace("\\n", "\n");
		
		message.bitmapFont = MyLocalization.uifont;
	}
	
	
	//응큼한 이름 -_-;
	void OKFunction()
	{
		if(OkFunctionName != string.Empty && OkFunctionMethodOption == string.Empty)
		{
			receiver.SendMessage(OkFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		else if(OkFunctionName != string.Empty && OkFunctionMethodOption != string.Empty)
		{
			receiver.SendMessage(OkFunctionName, OkFunctionMethodOption, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
		back.Play(false);
	}
		
	/// <summary>
	/// Waits 0.2 s, moves the panel to y 2000, waits 0.5 s more and then destroys the popup, about
	/// 0.7 s in all.
	/// </summary>
	IEnumerator ClosePopup()
	{
		yield return new WaitForSeconds(0.2f);
		panel.transform.localPosition = new Vector3(0, 2000, 0);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}	
}
