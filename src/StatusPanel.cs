/*
 * Keeps the status bar in step with the current screen. HidePanel plays the coin, heart and star
 * tweens forward or backward, using one visibility test per tween on the screen name. The coin
 * test also switches the two shop buttons. Entering the shop with zero sunlight asks for
 * confirmation first. On yes, the shop opens after 0.8 s, and it opens only when no popup object
 * exists. BuyItem plays a coin or sunlight animation for the bought id and hides it after 0.7 s.
 */
using UnityEngine;
using System.Collections;

public class StatusPanel : MonoBehaviour {

	public TweenPosition			CoinTweener;
	private bool					CoinDown	= false;

	public TweenPosition			HeartTweener;
	private bool					HeartDown	= false;

	public TweenPosition			StarTweener;
	private bool					StarDown	= false;
	public GameObject[]				BtnShop;
	public GameObject				ShopPopup;
	public GameObject				coinani,sunlightani;
	private string levelname;
	public GameObject yesnoDialogprefab;
	public AudioClip soundcoin;
	//상점 버튼 누름
	private void ReadyforShop(){
		//상점 들어갈때 하트가 0일경우 경고 메시지띄워준다.
		if(StaticManager.sunlight == 0) {			
			GameObject go = (GameObject)Instantiate(  yesnoDialogprefab );
			newDialog_YesNo dlg_yesno = go.GetComponent<newDialog_YesNo>();
			dlg_yesno.localText = "No_Heart_LevelSelection";
			dlg_yesno.receiver = gameObject;
			dlg_yesno.yesFunctionName = "onYes";
			go.SetActive( true );
		}
	}
	private void onYes() {
		Invoke ("ButtonShopClick",0.8f);
	}
	void ButtonShopClick() {
					if( GameObject.FindGameObjectWithTag("Popup_Component") == null ) {	// Popup 관련 오브젝트가 없다면.
			GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "store_screen");
						// The tag check above keeps a second shop popup from stacking on an
						// existing one.
						GameObject popup = (GameObject)Instantiate( ShopPopup );				// popup을 생성해준다.
						popup.SetActive( true );
					}
		//옵션 메뉴 비활성화
		GameObject.FindGameObjectWithTag("PopupMenu").SendMessage ("ButtonOptionClick",false);

	}
	void Start() {
		// All three tweens start played backward, and both purchase animations start inactive
		// until BuyItem enables one.
		CoinTweener.Play(false);
		HeartTweener.Play(false);
		StarTweener.Play(false);
		coinani.SetActive (false);
		sunlightani.SetActive (false);
	}

	private void HidePanel( string levelname )
	{
		CoinTweener.Play(isShowCoin (levelname));
		HeartTweener.Play(isShowHeart (levelname));
		StarTweener.Play(isShowStar (levelname));
	}
	private bool isShowCoin(string levelname) {
		if( levelname == "Story" )					// 스토리 상황에서는 어떤 정보도 제공하지 않음
		{
	
			return false;
		}
		else if( levelname == "Temp_Loading" ) 		// 로딩 창에서도 어떤 경우에도 정보를 제공하지 않음.
		{
	
			return false;
		}
		else if( levelname == "Game_Type_01" )		// Main Level 창에서는 코인 개수와 하트만을 보여줌.
		{
			// Example: Game_Type_01 shows coins with shop buttons hidden, StageSelection shows
			// coins with shop buttons shown, Story and Temp_Loading hide coins, and any other name
			// shows coins with the buttons left as they were.
			BtnShop[0].SetActive(false);
			BtnShop[1].SetActive(false);
			return true;
		}
		else if( levelname == "StageSelection" )	// 스테이지 선택화면에서도 코인 개수와 하트만을 보여줌
		{
			BtnShop[0].SetActive(true);
			BtnShop[1].SetActive(true);
			return true;
		}
		else
		{
			return true;
		}
	}
	
	private bool isShowHeart(string levelname)
	{
		// Hearts and stars appear only on StageSelection; every other name plays their tweens
		// backward.
		if( levelname == "StageSelection" ) {
			return true;
		}
		return false;
	}
	
	private bool isShowStar(string levelname)
	{
		if( levelname == "StageSelection" ) {
			return true;
		}
		return false;
	}
	private void BuyItem(string id) {
						// An id is tested for coin before sunlight, so an id containing both words
						// plays only the coin animation; only the coin branch plays a sound.
						if( id.Contains ("coin") )
						{
			coinani.SetActive(true);
			coinani.GetComponent<tk2dSpriteAnimator>().Play ();
			Invoke("HideCoinAni", 0.7f);
			gameObject.SendMessage("SoundC");
						}
						else if( id.Contains ("sunlight") ) {
			
			sunlightani.SetActive (true);
			sunlightani.GetComponent<tk2dSpriteAnimator>().Play ();
			Invoke("HideSunlightAni", 0.7f);
		}
	}
	private void HideCoinAni() {
		coinani.SetActive(false);
	}
	
	private void HideSunlightAni() {
		sunlightani.SetActive(false);
	}
	/// <summary>
	/// Plays the coin sound five times, 0.2 s apart.
	/// </summary>
	private IEnumerator SoundC() {
		for (int i =0;i<5;i++) {
		if (soundcoin != null)
			AudioManager.instance.PlayEffect( soundcoin );
			yield return new WaitForSeconds(0.2f);
		}
	}
}
