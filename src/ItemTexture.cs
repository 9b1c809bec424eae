/*
 * Sets the attached UISprite's sprite name from the current MyLocalization language: Russian and
 * Spanish use their own IDs, and any other language uses englishId. It refreshes on Awake, again
 * one second later, and on each level load.
 */
using UnityEngine;

public class ItemTexture : MonoBehaviour {
	UISprite texture;
	public string englishId;
	public string spanishId;
	public string russianId;
	string language;
	
	void Awake () {
		texture = gameObject.GetComponent<UISprite>();
		RefreshTexture();
		
		Invoke("RefreshTexture",1.0f);
	}
	
	void RefreshTexture()
	{
		language = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().GetLanguage();
		
		if(language == "Russian")
		{
			texture.spriteName = russianId;//russian
		}
		else if(language == "Spanish")
		{
			texture.spriteName = spanishId;
		}
		else
		{
			texture.spriteName = englishId;//english
		}
	}
	
	void OnLevelWasLoaded()
	{
		RefreshTexture();
	}
}
