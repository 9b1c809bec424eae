/*
 * Drives one tutorial speech bubble. At start it fills its label from localized text and places
 * itself. It also plays an English voice line when one exists, and it hides the link button when
 * there is no link or the language is Russian. A click on a pausing bubble can end the pause and
 * fire a follow-up tutorial event, and it then destroys the bubble.
 */
using UnityEngine;

public class TutorialComment : MonoBehaviour {
	
	public UIButton btn;
	public UISprite background;
	public UILabel commentlabel;
	private MyLocalization local;
	UIFont font;
	
	public string appearMsg;
	public string disappearMsg;
	public string subMsg;
	public string pause;
	public string comment;
	public string eventMsg;
	public string endPause;
	public Vector3 position;
	public BasePosition basePosition;
	
	public enum BasePosition {
		CENTER, LEFT
	}
	
	public string linkurl;
	public GameObject linkBtn;
	
	private Vector3 ancpos;
	
	void Awake () {
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		font = MyLocalization.uifont;
		// Awake needs objects tagged WindowManager and Comment in the scene; the left anchor's
		// world position is cached once.
		ancpos = GameObject.FindGameObjectWithTag("Comment").GetComponent<TutorialCommentManager>().ancL.transform.position;
	}
	
	void Start () {

		TextData text = local.Get(comment);
		// Keys store line breaks as a backslash followed by n, which is turned into a real newline
		// here.
		commentlabel.text = text.text.Replace("\\n", "\n");
		commentlabel.bitmapFont = font;
		
		UIWidget w = background.GetComponent<UIWidget>();
		if (basePosition == BasePosition.LEFT){
			float a = (float) Screen.width / (float) Screen.height;
			// Left-based bubbles shift by half the anchor x and by the screen aspect. For example,
			// anchor x 2, position x 1 and a 16:9 screen (a≈1.778) give -1 + 1 - 1.778 - 0.35 ≈
			// -2.13.
			transform.position = new Vector3(ancpos.x * -0.5f + position.x - a - 0.35f , position.y, 0f);
			
		}
		w.MakePixelPerfect();

		if (local.GetLanguage() == "English") {
			AudioClip audio = (AudioClip)Resources.Load("Sound/Tutorial/" + comment + "_en" , typeof(AudioClip));
			if (audio != null) {
				AudioManager.instance.PlayEffect(audio);
				// Music is lowered while the voice plays; ButtonCommentClick raises it to 0.4 only
				// when endPause is yes.
				BGMManager.instance.SetVolume(0.1f);
			}
		}
		
		if (linkBtn != null) {
			if (linkurl == string.Empty){
				linkBtn.SetActive(false);
			}
		}
		
		if (linkBtn != null) {
			if (local.GetLanguage() == "Russian") {
				linkBtn.SetActive(false);
			}			
		}
		
	}
	
	void ButtonCommentClick(){
		AudioManager.instance.StopAudio();
		if (!GameObject.FindGameObjectWithTag("Pause").GetComponent<PausePanel>().PanelOpen){
			

			if (pause == "yes"){
				if (endPause == "yes"){
					btn.isEnabled = false;
					GameObject.FindGameObjectWithTag("Comment").SendMessage("EndPause");
					
					BGMManager.instance.SetVolume(0.4f);
				}
				if (eventMsg != string.Empty){
					GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", eventMsg, SendMessageOptions.DontRequireReceiver);
				}
				btn.isEnabled = false;
				Destroy(gameObject);
			}
		}
	}
	
	void ButtonLinkClick(){
		Application.OpenURL(linkurl);
	}
}
