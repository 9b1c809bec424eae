using UnityEngine;

/// <summary>
/// Drives the in-game pause panel: opening and closing, exit and replay, the coin-paid level skip,
/// and the sound toggle.
/// </summary>
public class PausePanel : MonoBehaviour {

	public GameObject yesnoDialog;	// 종료, 재시도 확인 창
	public GameObject okDialog;	// 결제 안내 창
	public GameObject uiback;	// pause panel
	public bool PanelOpen;	// pause panel이 열렸는지 여부
	public TweenPosition PanelBackTweener;	// pause panel의 백그라운드 화면 암전 처리
	public TweenAlpha PanelBackAlpha;	// PanelBackTweener과 연계
	public TweenAlpha PanelTutorialAlpha;	// tutorial일 때 background 처리
	public GameObject brokenSunlightAni;
	
	private int levelIndex = 1;	// 현재 스테이지 번호
	private AudioManager audioManager;	// 배경음악 설정값 받아옴
	private BGMManager bgmManager;	// GameObject에 연결된 audio 제어
	private bool onSound;	// 배경음악 on/off 여부
	public GameObject btnsound;	// 배경음악 on/off button
	public GameObject dialogPrefab;	// 대화창 prefab
	public GameItem[] otherItem;	// task
	private bool onT;	// tutorial인지 불린값으로 여부 체크
	private bool checkskip;	// 자동 클리어 패스 여부
	private bool onanimation;	// 중단,재시작 여부
	
	
	// Use this for initialization
	void Awake () {
		// 배경음악 설정 값 받아오기
		// onSound true = 배경 음악 on
		bool bgm = PreferencesManager.GetBackgroundMusic();
		bool se = PreferencesManager.GetSoundEffect();
		// One flag covers both music and effects: it is on if either is on, and the toggle below
		// then sets both together.
		onSound = (bgm || se);
	
		audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
		bgmManager = GameObject.FindGameObjectWithTag("BGMManager").GetComponent<BGMManager>();		
		brokenSunlightAni.SetActive(false);
		
		// 현재 스테이지 번호 획득
		WindowData pausePanelScene = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		// The level number comes from whichever window is on top of the WindowManager stack when
		// this panel wakes, so it must be there before Awake runs.
		levelIndex = (int)pausePanelScene.GetValue("iLevelIndex");
		
		// 매 게임이 시작 시 시간 결제 회피 정보 초기화
		checkskip = false;
	}

	void Start () {
		PanelOpen = false;
		onT = false;
		
		// 반투명 배경 없애기. 투명
		if(PanelBackTweener != null) {
			PanelBackTweener.Play(false);
		}
		
		if(PanelBackAlpha != null) {
			PanelBackAlpha.Play(false);
		}
		
		// 배경음 설정 값에 맞춰 아이콘 변경
		if(btnsound != null) {
			if(onSound == false) {
				btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-off";
			} else {
				btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-on";
			}
		}
	}
	
    // event Message
	// tutorial 이미지 화면에 띄움
	void onTutorial(bool on) {
		onT = on;
		
		// 튜토리얼 창을 눈 혹은 스페이스바를 눌러서 종료했을 시,
		// pause panel이 열려 있으면 원상복구
		if(!on && PanelOpen) {
			PanelOpen = false;
			uiback.animation.Play("pausePanelClose");
		}
	}	
	

	// event Message
	// 안드로이드 백버튼, 잠시 멈춤 버튼 클릭 시
	void ButtonPauseClick() {
		if(PanelOpen == true) {	// 이미 패널이 열려있을 땐, 
			PanelOpen = false;	// 닫기
			uiback.animation.Play("pausePanelClose");
			PanelBackAlpha.Play(false);
			if(!onT) {	// 게임 진행 중일 때
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", false);
			} else {	// 튜토리얼일 때
				PanelTutorialAlpha.Play(true);
			}
		} else {	// 패널이 닫혀 있을 땐,
		
			// The background darkening starts before the panel opens, so it is already visible
			// behind the open animation.
			PanelBackTweener.Play(true);	// 배경 화면 암전
			
			PanelOpen = true;	// 창 열기
			uiback.animation.Play("pausePanelOpen");
			PanelBackAlpha.Play(true);
			
			if(!onT) {	// 게임 진행 중일 때
				GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "pause_screen");
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
				// Skills are paused only outside the tutorial; EndRestartAni resumes them under
				// the same condition.
				GameObject.FindGameObjectWithTag("UISkill").SendMessage("SkillPause", true);
				GameObject.FindGameObjectWithTag("GameBoard").SendMessage("destroyFocus");
				
				// Any item still in LOCKON is cancelled and set back to ready, so it does not stay
				// armed behind the panel.
				for(int i=0;i<otherItem.Length;i++) {	// task 아이템과 스킬 쓴 후 우측 상단에 남은 스킬 있을 시 처리
					if(otherItem[i].state == States.LOCKON) {
						GameObject.FindGameObjectWithTag("ItemManager").SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type, SendMessageOptions.DontRequireReceiver);
						otherItem[i].SendMessage("ChangeToReady");
						
						// 다시 페이드아웃 시켜주기. play가 낮고 높은 것에 따라서
						otherItem[i].animation["LockOn"].speed = -1;
						otherItem[i].animation.Play("LockOn");
						
					}
					
				}
				
			} else { // 튜토리얼일 때
				PanelTutorialAlpha.Play(false);
			}
		}
	}
	
	void EndRestartAni ()
	{
		PanelBackTweener.Play(false);
		if(!onT)
			GameObject.FindGameObjectWithTag("UISkill").SendMessage("SkillPause", false);
	}
	
	void ShowPause ()
	{
		uiback.animation.Play("pausePanelOpen");
		PanelBackTweener.Play(true);
		PanelBackAlpha.Play(true);
		PanelOpen = true;
	}
	
	// 나가기 버튼 눌렀을 시
	void ButtonExitClick() {
		uiback.animation.Stop();	// pause panel 이벤트 멈춰
		
		// The paid prompt appears only on level 24, only once per panel, and only when that
		// level's fail count mod 3 is 1 (counts 1, 4, 7 and so on).
		if(levelIndex==24 && !checkskip && StaticManager.failedcount[levelIndex]%3==1) {	// 결제 필요할 때
			GameObject dialog = (GameObject)Instantiate(yesnoDialog);
			newDialog_YesNo d = dialog.GetComponent<newDialog_YesNo>();
			d.receiver = gameObject;
			d.localText = "level24_skip";
			d.yesFunctionName = "SkipFunction";
			// "No" calls this same method again; checkskip is already true by then, so the second
			// call takes the free branch.
			d.noFunctionName = "ButtonExitClick";
			dialog.gameObject.SetActive(true);
			checkskip = true;
		} else {	// 무료일 때
			// Guards against repeated taps restarting the exit animation.
			if(onanimation)
				return;
			onanimation = true;
			brokenSunlightAni.SetActive(true);
			brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_exit");
		}
	}
	
	// 다시 하기 버튼 눌렀을 시
	void ButtonReplayClick() {
		uiback.animation.Stop();	// pause panel 애니메이션 멈춰줘
		
		// Same rule as exit: level 24, no prompt yet, and fail count mod 3 equal to 1.
		if(levelIndex==24 && !checkskip && StaticManager.failedcount[levelIndex]%3==1) {	// 결제 필요할 때
			GameObject dialog = (GameObject)Instantiate(yesnoDialog);
			newDialog_YesNo d = dialog.GetComponent<newDialog_YesNo>();
			d.receiver = gameObject;
			d.localText = "level24_skip";
			d.yesFunctionName = "SkipFunction";
			d.noFunctionName = "ButtonReplayClick";
			dialog.gameObject.SetActive(true);
			checkskip = true;
		} else {	// 무료일 때	
			if(onanimation)
				return;
			onanimation = true;
			brokenSunlightAni.SetActive(true);
			brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_replay");
		}
	}
	
	// 결제 후 스킵했을 때 백드롭
	void SkipFunction() {
		// The skip costs 100 coins; for example, 130 coins leaves 30.
		if(StaticManager.coin >= 100) {	// 금액과 보유량 비교
			PreferencesManager.SetSunlight(StaticManager.coin - 100);
			GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
			PreferencesManager.SetLevelPayment(levelIndex, true);
			// The stored and in-memory scores for level 25 are both set to 0, so they agree
			// without a reload.
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(25), 0);
			StaticManager.levelscore[25] = 0;	// 스킵되면 다음 스테이지 별3 클리어 강제
			brokenSunlightAni.SetActive(true);
			brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_exit");
		} else {	// 금액이 보유량보다 클 때, 결제창 띄움.
			GameObject dialog = (GameObject)Instantiate(okDialog);
			newDialog_Ok d = dialog.GetComponent<newDialog_Ok>();
			d.receiver = gameObject;
			d.localText = "Next_button_Payment_Nomoney";
			dialog.gameObject.SetActive(true);
		}
	}
	
	// 배경음 설정/해제 버튼 클릭 시
	void ButtonMuteClick() {
		if(onSound == false) {	//배경음이 꺼져있을 때 -> 배경음 켜
			onSound = true;
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-on";
			bgmManager.SetBGM(true);
			audioManager.SetEffect(true);
		} else {	// 배경음이 켜져있을 때 -> 배경음 꺼줘
			onSound = false;
			btnsound.gameObject.GetComponent<UISprite>().spriteName = "setting-play_sound-off";
			bgmManager.SetBGM(false);
			audioManager.SetEffect(false);
		}
	}
}
