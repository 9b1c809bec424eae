/*
 * Shows a skill unlock popup whose title, message, icon and price are chosen by index. Awake
 * deactivates it, plays the tweens forward and caches the localization component that Refresh
 * needs. OK plays the tweens backward and destroys the popup after the ClosePopup delays, without
 * sending anything to receiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// 스킬 버튼 관련
public class newDialog_Skillunlock : MonoBehaviour {
	
	//2 : 스킬1
	//15: 스킬2
	//30: 스킬3
	//45: 스킬4 이렇게 4번만 사용
	
	// for BlueRate Test
	public AudioClip congratulationS;
	
	
	public int index = 2;
	public GameObject receiver;
	public UILabel skillTitle;
	public UILabel skillMessage;
	
	public UILabel skillprice;
	public UISprite skillicon;
	
	public TweenScale panel;
	public TweenAlpha back;
	
	//multilingual
	private MyLocalization local;
	
	void Awake()
	{	
		gameObject.SetActive(false);
		
		panel.Play(true);
		back.Play(true);
		
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	public void Refresh()
	{
		TextData retTitle = null;
		TextData retMsg = null;
		
		// Only 2, 15, 30 and 45 are mapped, to skills 1 to 4 with prices 10, 35, 50 and 85; any
		// other index leaves retTitle and retMsg null.
		if(index == 2)
		{
			// for BlueRate Test
			if(congratulationS != null)
	      		AudioManager.instance.PlayEffect(congratulationS);
			
			retTitle = local.Get("Skill_Tutorial_Title_01");
			retMsg = local.Get("Skill_Tutorial_Popup_01");
			skillicon.spriteName = "skill_attack";			
			skillprice.text = "10";
			
		}
		else if(index == 15)
		{
			retTitle = local.Get("Skill_Tutorial_Title_02");
			retMsg = local.Get("Skill_Tutorial_Popup_02");
			skillicon.spriteName = "skill_heal";
			skillprice.text = "35";
		}
		else if(index == 30)
		{
			retTitle = local.Get("Skill_Tutorial_Title_03");
			retMsg = local.Get("Skill_Tutorial_Popup_03");
			skillicon.spriteName = "skill_recycle";
			skillprice.text = "50";
		}
		else if(index == 45)
		{
			retTitle = local.Get("Skill_Tutorial_Title_04");
			retMsg = local.Get("Skill_Tutorial_Popup_04");
			skillicon.spriteName = "skill_conversion";
			skillprice.text = "85";
		}
		
		skillicon.MakePixelPerfect();
		
		skillTitle.text = retTitle.text.Replace("\\n", "\n");
		skillMessage.text = retMsg.text.Replace("\\n", "\n");
		
		skillTitle.bitmapFont = MyLocalization.uifont;;
		skillMessage.bitmapFont = MyLocalization.uifont;;
	}
	
	
	//응큼한 이름 -_-;
	void OKFunction()
	{
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
		back.Play(false);
	}
		
	/// <summary>
	/// Waits 0.2 s, moves the panel off-screen to y 2000, waits 0.5 s and then destroys the popup.
	/// </summary>
	IEnumerator ClosePopup()
	{
		yield return new WaitForSeconds(0.2f);
		panel.transform.localPosition = new Vector3(0, 2000, 0);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	
	
	
}
