/*
 * Loads per-language string tables from XML text assets under Resources/Language into a
 * key-to-TextData map, and picks the matching UIFont into the static uifont. LoadLanguage replaces
 * the map and the font cache. On a map miss, Get scans the English file directly and does not
 * cache the result. GetbyLanguage reads the install-language file on every call. ChangeLanguage
 * reloads, saves the choice and notifies the Fade-tagged object.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.IO;

public class TextData {
	public string font;
	public string text;
	
	public TextData(string font, string text)
	{
		this.font = font;
		this.text = text;
	}
}

public class MyLocalization : MonoBehaviour {
	public string language;
	/// <summary>
	/// Maps each key to its TextData for the loaded language; every LoadLanguage call clears it.
	/// </summary>
	private Hashtable map = new Hashtable();
	private Hashtable fontMap = new Hashtable();
	
	public static string ENGLISH = "English";
	public static string SPANISH = "Spanish";
	public static string RUSSIAN = "Russian";
	
	/// <summary>
	/// Because it is static, labels can read it without a reference; LoadLanguage sets it to the
	/// Korean, Spanish or Russian font, or to englishfont for any other language.
	/// </summary>
	public static UIFont uifont;
	
	
	public UIFont englishfont;
	public UIFont koreanfont;
	public UIFont russianfont;
	public UIFont spanishfont;
	
	private void EndSetting() {
		language = PreferencesManager.GetLanguage();
		if(language.Equals(string.Empty)) {
			PreferencesManager.SetLanguage(language);
		}
		LoadLanguage(language);
	}
	
	public string GetLanguage()
	{
		return language;
	}
	
	public Font GetFont(string font) {
		if(!fontMap.ContainsKey(font)) {
			// Resources.Load gives null for a missing font, and that null is cached as well, so
			// later calls return null without loading again.
			Font tmp = (Font) Resources.Load("Font/"+font, typeof(Font));
			fontMap.Add(font, tmp);
		}
		
		return (Font)fontMap[font];
	}
	
	public TextData Get(string key) {
		if((TextData)map[key] != null) {
			return (TextData)map[key];
		}
		
		
		// On a miss, the English file is parsed afresh on every call and scanned element by
		// element, and the match is not stored in map.
		TextAsset asset = (TextAsset) Resources.Load("Language/English", typeof(TextAsset));
		if(asset != null) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			XmlElement root = null;
			doc.Load(new StringReader(asset.ToString()));
			root = doc.DocumentElement;
			foreach(XmlElement child in root) {
				string _key = child.GetAttribute("key");
				if(_key == key) {
					TextData td = new TextData(child.GetAttribute("font"), child.InnerXml.Replace("&amp", "&"));
					return td;
				}
			}
		}
		
		return null;
	}	
	
	public TextData GetbyLanguage(string key) {
		
		TextAsset asset = (TextAsset) Resources.Load("Language/"+PreferencesManager.GetInstallLanguage(), typeof(TextAsset));
		if(asset != null) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			XmlElement root = null;
			doc.Load(new StringReader(asset.ToString()));
			root = doc.DocumentElement;
			foreach(XmlElement child in root) {
				string _key = child.GetAttribute("key");
				if(_key == key) {
					TextData td = new TextData(child.GetAttribute("font"), child.InnerXml.Replace("&amp", "&"));
					return td;
				}
			}
		}
		
		return null;
	}	
	
	public void LoadLanguage(string language) {
		// Because the map is cleared first, a missing language asset leaves it empty, so every Get
		// then falls back to the English file.
		map.Clear();
		fontMap.Clear();
		this.language = language;
		string path = LanguageToPath(language);
		
		TextAsset asset = (TextAsset) Resources.Load(path, typeof(TextAsset));
		if(asset != null) {
			XmlDocument doc = null;
			XmlElement root = null;
			doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(new StringReader(asset.ToString()));
			root = doc.DocumentElement;
			LoadXml(root);
		}
		
		if(language == "Korean") {
			uifont = koreanfont;
		}
		else if(language == "Spanish") {
			uifont = spanishfont;
		}
		else if(language == "Russian") {
			uifont = russianfont;
		}
		else {
			uifont = englishfont;
		}
	}
	
	public void ChangeLanguage(string language) {
		LoadLanguage(language);
		PreferencesManager.SetLanguage(language);
		
		// Sent after the new table is loaded so the receiver sees the new texts; if no object is
		// tagged Fade, this call throws.
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ChangeLan");
	}
	
	private void LoadXml(XmlElement xml) { 
		map.Clear();
		fontMap.Clear();
		foreach(XmlElement child in xml) { 
			string key = child.GetAttribute("key");
			string font = child.GetAttribute("font");
			// InnerXml gives an ampersand as "&amp;".
			string txt = child.InnerXml.Replace("&amp;", "&");
			// Hashtable.Add throws on a duplicate key, so two elements sharing a key stop the load
			// partway through.
			map.Add(key, new TextData(font, txt));
		} 
	}
	
	public string LanguageToPath(string language) {
		string result = "Language/";
		result += language;
		return result;
	}
}
