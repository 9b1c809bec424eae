using UnityEngine;

/// <summary>
/// Settings panel for sound, language, support mail, progress reset, purchase restore and Facebook
/// login.
/// </summary>
public class SettingPanel : MonoBehaviour {
	
	public GameObject yesnoDialogPrefab;	// 데이터 초기화, 리셋 확인 창
	public GameObject okDialogPrefab;	// 게임 초기화 완료 알림 창
	
	private AudioManager audioManager;	// 배경음 설정 획득
	private BGMManager bgmManager;	// 배경음 조정
	private bool onSound;	// 배경음 설정 여부 - true = 배경음
	public GameObject btnsound;	// 배경음 설정 버튼
	
	private int count;	// 언어 이동을 위한 카운터
	public string[] langs;	// 언어 배열
	private MyLocalization localization; // 한글 및 다국어 처리
	public GameObject btnlanguage;	// 언어 설정 버튼
	public GameObject title;	// 언어 버튼 title
	private string language;	// 언어 string 값
	
	// Mail 설정
	private string mailAddress;	// 메일 주소
	private string mailSubject;	// 메일 제목
	private string mailBody;	// 메일 본문
	
	public UISprite facebookicon;	// 페북 로그인 상태
	public GameObject facebookLogin;	// 페북 로그인 여부 창
	
	bool isloading = false;	// 초기화 알림 창이 2초간 떠있기 때문에 빠른 터치 시 null 에러 방지
	
	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "option_screen");
		
		// 배경음 설정 값 받아오기
		// onSound true = 배경 음악 on
		bool bgm = PreferencesManager.GetBackgroundMusic();
		bool se = PreferencesManager.GetSoundEffect();
		onSound = (bgm || se);
	
		audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
		bgmManager = GameObject.FindGameObjectWithTag("BGMManager").GetComponent<BGMManager>();		
		
		// 배경음 설정 값에 맞춰 아이콘 변경
		if(onSound == true) {
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-on";
		} else {
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-off";
		}
		
		
		// 언어 설정 값에 맞춰 아이콘 이미지 변경
		localization = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>();
		language = localization.GetLanguage();
		// If the current language is not in langs, or langs is null, count stays at 0.
		for(int i=0; langs!=null && i<langs.Length; i++) {
			if(langs[i].Equals(language) == true) {
				count = i;
			}
		}
		
		// 페이스북 로긴 상태에 맞춰 아이콘 이미지 변경
		SetFbButton2 ();
	}
	
	// 언어 버튼 클릭 시
	void ButtonLanguageClick() {
		// Cycles through the languages and wraps around: with 3 entries, index 2 goes back to 0.
		// langs must not be empty.
		count = (count + 1) % langs.Length;
		localization.ChangeLanguage(langs[count]);
		btnlanguage.SendMessage("RefreshTexture");
		title.SendMessage("RefreshTexture");
		
		// Other screens that show text are told to redraw in the new language.
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("RefreshText");
		GameObject.FindGameObjectWithTag("StageSelection").SendMessage("ChangeLanguage");
	}
	
	// 배경음 아이콘 클릭 시
	void ButtonBGMClick() {
		if(onSound == false) {	//배경음이 꺼져있을 때 -> 배경음 켜
			GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"option","tap_button","sound_on"});
			onSound = true;
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-on";
			bgmManager.SetBGM(true);
			audioManager.SetEffect(true);
		} else {	// 배경음이 켜져있을 때 -> 배경음 꺼줘
			GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"option","tap_button","sound_off"});
			onSound = false;
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-off";
			bgmManager.SetBGM(false);
			audioManager.SetEffect(false);
		}
	}
	
	// MAIL 버튼 클릭 시
	void ButtonMailClick() {
		mailAddress = localization.Get("Mail_Address").text;
		mailSubject = localization.Get("Mail_Title").text;
		mailBody = string.Empty;
		
		SendEmail();		
	}
	
	void SendEmail() {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] {"social","Mail","mail"});
		string email = mailAddress;
        string subject = MyEscapeURL(mailSubject);
        string body = MyEscapeURL(mailBody);
        Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
    }
 
	string MyEscapeURL(string url) {
		// EscapeURL encodes a space as '+', which mail clients do not read as a space in mailto
		// links, so it becomes %20. For example, "Hi there" becomes "Hi%20there".
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	// 처음에서 시작 버튼 클릭 시
	void ButtonInitializeClick() {
		GameObject dialog = (GameObject)Instantiate(yesnoDialogPrefab);
		newDialog_YesNo d = dialog.GetComponent<newDialog_YesNo>();
		d.receiver = gameObject;
		d.localText = "Initialize_confirm";
		d.yesFunctionName = "Initialize";
		
		dialog.gameObject.SetActive(true);
	}
	
	void Initialize() {
		// isloading blocks a second reset while the 3-second wait before InitializeComplete is
		// running.
		if(!isloading) {
			// The Fade collider blocks input until InitializeComplete removes it.
			GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", true);
			isloading = true;
			
			// 체력, 코인 초기화
			PreferencesManager.SetSunlight(0);
			PreferencesManager.SetHeart(StaticManager.maxsunlight);
			
			// 조각 다시 숨겨줘
			PreferencesManager.SetSunlightState("Galvovex_1", false);
			PreferencesManager.SetLastPlayLevel(1);
			PreferencesManager.SetLastPlayTime();
			
			// 돌 다시 숨겨줘
			for(int i=1; i<8; i++) {
				PreferencesManager.SetRock(i, false);
				PreferencesManager.SetPaymentPopupConfirm(i, false);
			}
			
			// Every level is marked not cleared (-1) first; level 1 is then set to 0 below so it
			// can be played.
			for(int i=1; i<=StaticManager.maxlevel; i++) {
				// 스테이지가 완료 상태가 아님
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i), -1);
				// 스테이지 최고 기록 초기화
				PreferencesManager.SetBestTime(LevelData.GetLevelSigniture(i), 0);
				PreferencesManager.SetSkillConfirm ("Galvovex_"+i, false);
				PreferencesManager.SetFacebookConfirm ("Galvovex_"+i, false);	// 초기화 시 level 별 페이스북 연동 보상 false로
				PreferencesManager.SetLevelPayment(i, false);	// 결제 정보 초기화
				PreferencesManager.SetFacebookReward(i, false);
				PreferencesManager.SetItemReward(i, false);
			}
			
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(1), 0);
			
			// 아이템 다시 숨겨
			PreferencesManager.SetItem(1,0);
			PreferencesManager.SetItem(2,0);
			PreferencesManager.SetItem(3,0);
			PreferencesManager.SetItem(4,0);
			
			// 페이스북 초기화
			PreferencesManager.SetPromotionEvent(-1);
			// The invite time is set one day in the past.
			PreferencesManager.SetInviteTime(System.DateTime.Now-new System.TimeSpan(1,0,0,0));
			PreferencesManager.SetInviteReward(0);
			
			// 싱글톤 게임매니저 다시 시작
			StaticManager.StartStaticManager();
			
			// 스테이지 선택 화면 강제 Start
			GameObject.FindGameObjectWithTag("StageSelection").SendMessage("Start");
			GameObject.FindGameObjectWithTag("HeartManager").SendMessage("Initialize");
			
			Invoke("InitializeComplete", 3f);
		}
	}
	
	void InitializeComplete() {
		isloading = false;
		
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", false);
		
		GameObject dialog = (GameObject)Instantiate(okDialogPrefab);
		newDialog_Ok d = dialog.GetComponent<newDialog_Ok>();
		d.receiver = gameObject;
		d.localText = "Initialize_complete";
		
		dialog.gameObject.SetActive(true);
	}
	
	// 복원 버튼 클릭 시
	void ButtonRestoreClick() {
		GameObject dialog = (GameObject)Instantiate(yesnoDialogPrefab);
		newDialog_YesNo d = dialog.GetComponent<newDialog_YesNo>();
		d.receiver = gameObject;
		d.localText = "Restore_confirm";
		d.yesFunctionName = "CheckRestore";
		
		dialog.gameObject.SetActive(true);
	}

	void CheckRestore() {
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", true);
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("Restore");
		// After 5 seconds, a restoring flag that is still set counts as a failure; the flag is
		// cleared after the message is shown.
		Invoke("CancelRestore", 5f);
	}
	
	void CancelRestore() {
		GameObject.FindGameObjectWithTag("Fade").SendMessage("ColliderPosition", false);
		if(StaticManager.restoring) {	// 복원 실패 시
			GameObject ok = (GameObject)Instantiate(okDialogPrefab);
			newDialog_Ok o = ok.GetComponent<newDialog_Ok>();
			o.receiver = gameObject;
			o.localText = "restore_fail";
			
			ok.gameObject.SetActive(true);
			StaticManager.restoring = false;
		}
	}

	void ButtonFacebookClick ()
	{
		GameObject dialog = (GameObject)Instantiate(facebookLogin);	// 창 띄우기
		Facebook_Login d= dialog.GetComponent<Facebook_Login>();
		d.receiver = gameObject;	// 해당 오브젝트에게 메시지 보내기
		if(FB.IsLoggedIn) {
			d.localText = "option_fb_log_off";	// text 변경
		} else {
			d.localText = "option_fb_log_in";
		}
		dialog.SetActive(true);
	}
	
	// 이 오브젝트가 재활성화되었을 때 갱신 시간차
	void SetFbButton() {	
		// Waits 0.7 seconds before reading FB.IsLoggedIn again after the object is reactivated.
		Invoke("SetFbButton2", 0.7f);
	}
	
	// 페이스북
	void SetFbButton2() {
		if(FB.IsLoggedIn) {
			facebookicon.spriteName = "facebook";
		} else {
			facebookicon.spriteName = "facebook_off";
		}
	}

}
