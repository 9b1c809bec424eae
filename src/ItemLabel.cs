/*
 * On Start, sets the attached UILabel to MyLocalization's text for key and, if useLocalizationFont
 * is set, to the current language font; a key with no text leaves the label unchanged.
 */
using UnityEngine;

public class ItemLabel : MonoBehaviour {
	UILabel label;
	public string key;
	MyLocalization local;
	public bool useLocalizationFont = true;
	
	void Awake() {
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	void Start () {
		SetTextMessage();
	}
	
	void SetTextMessage() {
		label = gameObject.GetComponent<UILabel>();
		if(local == null) {
			local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		}
		TextData data = local.Get(key);
		if(data != null) {
			if(useLocalizationFont == true) {
				label.bitmapFont = MyLocalization.uifont;
			}
			// Literal backslash-n sequences in the stored text become real line breaks.
			label.text = data.text.Replace("\\n", "\n");
		}
	}
}
