/*
 * Fills this object's UILabel with localized text looked up by key. Literal "\n" sequences become
 * line breaks, and the shared localization font is applied. Awake needs a "WindowManager"-tagged
 * object that carries MyLocalization.
 */
using UnityEngine;

public class ToastLabel : MonoBehaviour
{

    private UILabel ToastMsg;         // UILabel Toast Message Text Label
    public string key;
    private MyLocalization local;
    private UIFont font ;

    // Use this for initialization
    void Awake()
    {
        local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
        
		            font = MyLocalization.uifont;
        RefreshText();
    }
   
    private void SetKey(string key)
    {
        this.key = key;
        RefreshText();
    }
    
    public void RefreshText()
    {
        // The label is fetched on first use, so RefreshText works whenever it is first called.
        if (ToastMsg == null)
        {
            ToastMsg = gameObject.GetComponent<UILabel>();
        }

        TextData text = local.Get(key);

        // An unknown key leaves the label's text and font unchanged.
        if (text != null)
        {
			ToastMsg.text = text.text.Replace("\\n", "\n");
		
         	ToastMsg.bitmapFont = font;
        }
    }

 	private string GetLocalText()
    {
        return local.Get(key).text;
    }

    private void SetText(string text)
    {
        ToastMsg.text = text;
    }
    
 	private void SetLocalFont(Font font)   
    {
    }
}
