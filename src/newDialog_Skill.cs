/*
 * Fills a skill tutorial popup with four localized titles and messages and hides its lock and new
 * markers. Awake reports skill_screen to the object tagged GAManager, caches the localization
 * component and the font, and deactivates the popup. Start then writes the texts for keys 01 to
 * 04.
 */
using UnityEngine;

public class newDialog_Skill : MonoBehaviour {
	public UILabel skill1Message;
	public UILabel skill2Message;
	public UILabel skill3Message;
	public UILabel skill4Message;
	
	public UILabel skill1Title;
	public UILabel skill2Title;
	public UILabel skill3Title;
	public UILabel skill4Title;
	
	public GameObject Lock2;
	public GameObject Lock3;
	public GameObject Lock4;
	
	
	public GameObject New1;
	public GameObject New2;
	public GameObject New3;
	public GameObject New4;
	
	UIFont font;
	
	private MyLocalization local;
	
	
	void Awake()
	{
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "skill_screen");
		
		//multilang
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		
		// Because the popup is deactivated here, Unity runs Start only after something reactivates
		// it, and by then local and font are already set.
		gameObject.SetActive(false);
		Lock2.SetActive(false);
		Lock3.SetActive(false);
		Lock4.SetActive(false);
		New1.SetActive(false);
		New2.SetActive(false);
		New3.SetActive(false);
		New4.SetActive(false);
		font = MyLocalization.uifont;
	}
	// Use this for initialization
	void Start () {
		
		//multilang
		TextData ret1 = local.Get("Skill_Tutorial_Popup_01");
		TextData ret2 = local.Get("Skill_Tutorial_Popup_02");
		TextData ret3 = local.Get("Skill_Tutorial_Popup_03");
		TextData ret4 = local.Get("Skill_Tutorial_Popup_04");
		// Backslash-n sequences in the localized text become real line breaks.
		skill1Message.text = ret1.text.Replace("\\n", "\n");
		skill2Message.text = ret2.text.Replace("\\n", "\n");
		skill3Message.text = ret3.text.Replace("\\n", "\n");
		skill4Message.text = ret4.text.Replace("\\n", "\n");
		skill1Message.bitmapFont = font;
		skill2Message.bitmapFont = font;
		skill3Message.bitmapFont = font;
		skill4Message.bitmapFont = font;
		
		TextData ret1_ = local.Get("Skill_Tutorial_Title_01");
		TextData ret2_ = local.Get("Skill_Tutorial_Title_02");
		TextData ret3_ = local.Get("Skill_Tutorial_Title_03");
		TextData ret4_ = local.Get("Skill_Tutorial_Title_04");
		skill1Title.text = ret1_.text.Replace("\\n", "\n");
		skill2Title.text = ret2_.text.Replace("\\n", "\n");
		skill3Title.text = ret3_.text.Replace("\\n", "\n");
		skill4Title.text = ret4_.text.Replace("\\n", "\n");
		skill1Title.bitmapFont = font;
		skill2Title.bitmapFont = font;
		skill3Title.bitmapFont = font;
		skill4Title.bitmapFont = font;
	
	}
}
