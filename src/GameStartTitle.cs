using UnityEngine;

/// <summary>
/// A localised title label for the start intro. Its text is looked up by key from the
/// MyLocalization component on the WindowManager, literal "\n" sequences become line breaks, and
/// the font is MyLocalization.uifont. DoAni plays the title clip, and EndTitleAni hands control
/// back to parentObj.
/// </summary>
public class GameStartTitle : MonoBehaviour {

    public GameObject parentObj;
    public UILabel message;
    public string key;
    MyLocalization local;
    UIFont font;
	// Use this for initialization
	void Awake () {
        font = MyLocalization.uifont;
        RefreshText();
	}

    void SetKey(string key)
    {
        this.key = key;
        this.RefreshText();
    }

    public void RefreshText()
    {
        // Looked up lazily and cached, so SetKey works whenever it is called.
        if (this.local == null)
        {
            this.local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
        }
        TextData data = local.Get(this.key);
        // An unknown key leaves the label's text and font unchanged.
        if (data != null)
        {
            this.message.bitmapFont = font;
            this.message.text = data.text.Replace("\\n", "\n");
            this.gameObject.SendMessage("InvalidateColor", SendMessageOptions.DontRequireReceiver);
        }
    }

    string GetLocalText()
    {
        // Relies on RefreshText having already cached local.
        return this.local.Get(this.key).text;
    }

    void SetText(string text)
    {
        this.message.text = text;
    }

    void SetLocalFont(Font font){
    }

    void DoAni() {
        this.animation.Play("GameTitleAnimation");
    }

    void EndTitleAni() {
        this.parentObj.SendMessage("EndTitleAnimation");
    }
}
