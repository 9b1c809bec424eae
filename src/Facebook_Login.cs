/*
 * A popup that switches the Facebook login state. When logged out, LoginFunction asks for
 * permissions and the login result is handled in SetLogButton. When logged in, it logs out and
 * tells the receiver and the ServerManager object. Either way it closes through ClosePopup, which
 * waits, moves the panel off screen and destroys the popup. After a successful login it reports
 * the event and passes the result on, and it shows an OK dialog if the device has no network.
 */
using UnityEngine;

using System.Collections;

public class Facebook_Login : MonoBehaviour {
	// Property
	public string text{
		get{return _text;}
		set{ _text = value; message.text = value;}
	}
	
	public GameObject okPrefab;
	public GameObject receiver;
	public UILabel message;
	public TweenScale panel;
	public TweenAlpha back;

	private MyLocalization local;
	private string _text;
	
	// Use this for initialization
	void Awake () {
		// The popup deactivates itself as soon as it is instantiated, so the caller can set
		// localText before calling SetActive(true) to show it.
		this.gameObject.SetActive(false);
		panel.Play(true);
		local = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
	}
	
	void LoginFunction(){
		if (!FB.IsLoggedIn) {
			FB.Login("read_friendlists,friends_photos,publish_actions", this.SetLogButton);
		} else {
			FB.Logout();
			if (receiver != null){
				receiver.SendMessage("SetFbButton");
			}
			GameObject.FindGameObjectWithTag("ServerManager").SendMessage("Message", "Logout");
		}
		gameObject.SendMessage("ClosePopup");
		panel.Play(false);
	}
	
	void SetLogButton(FBResult fbresult){
		if(fbresult.Error == null){
			if (receiver != null){
				receiver.SendMessage("SetFbButton");
			}
			if(FB.IsLoggedIn){	
				GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[]{"social", "Login", "FB"});
				GameObject.FindGameObjectWithTag("ServerManager").SendMessage("GetUserData", fbresult);
			}
		}
		
		// The network check runs whether the login returned an error or not.
		CheckNetwork();
	}
	private void CheckNetwork() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			ErrorMessage();
		}
	}
	
	private void ErrorMessage() {
		GameObject obj = (GameObject)Instantiate(okPrefab);
		newDialog_Ok ok = obj.GetComponent<newDialog_Ok>();
		ok.receiver = gameObject;
		ok.localText = "Network_Connect_Fail";
		obj.gameObject.SetActive(true);		
	}
	
	void LaterFuction(){
		gameObject.SendMessage("ClosePopup");
		back.Play(false);
		panel.Play(false);
	}
	
	IEnumerator ClosePopup(){		
		yield return new WaitForSeconds(0.2f);
		// After 0.2 s the panel is moved 2000 units up, out of view, and the object is destroyed
		// 0.5 s later.
		panel.transform.localPosition = new Vector3(0f, 2000f, 0f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
	
	public string localText {
		set{
			TextData txtdata = local.Get(value);
			// If the key is not found, the label and _text keep their old values.
			if(txtdata != null){
				_text = txtdata.text;
				message.bitmapFont = MyLocalization.uifont;
				// Literal backslash-n sequences in the localized text are turned into real line
				// breaks.
				message.text = txtdata.text.Replace("\\n","\n");
			}
		}
	}
}
