/*
 * Runs one level session. Awake reads the level data, keeps the screen awake and reports the
 * screen to analytics. Start spends a heart and holds gameplay and the timer paused until PlayGame
 * arrives from the start intro. PlayGame may first show a one-time skill-reward dialog on levels
 * 3, 16, 31 and 46, whose OK leads to ReadytoPlay, and then PlayStart unpauses everything. Pausing
 * works on three layers: PauseGame for pausable children, input and items, PauseTimer for the
 * timer, and PauseAnimation for every animation, sprite and particle in the scene. ShowSuccess and
 * ShowFail stop the timer, wait one second, then freeze play and show the result popup.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public int		POPUP_LAYER_INDEX;	// PopupManager LayerIndex

	public GameObject	stageClearPrefab;
	public GameObject	stageFailedPrefab;
	public Timer		timer;
    public LevelData levelData;
 
    public ItemManager itemManager;
    public GameObject inputManager;

    public GameObject count;
    public GameObject skillreward;
    
    private int level;

    /// <summary>
    /// Set by PlayStart. OnPauseClose resumes gameplay and the timer only after that, so closing
    /// the pause menu during the intro leaves them paused.
    /// </summary>
    private bool isPlayGame = false;
    /// <summary>
    /// Tracks whether the pause menu is shown, so repeated ShowPauseMenu calls with the same value
    /// do nothing.
    /// </summary>
    private bool isShowPause = false;

    public UIButton pause;
    /// <summary>
    /// PauseAnimation indexes elements 0 to 3 directly, so this array needs at least four items.
    /// </summary>
    public GameItem[] otherItem;
    public GameObject timerguage;
    
	// Use this for initialization
	void Awake () {
        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        this.levelData = (LevelData)winData.GetValue("LevelData");
        level = levelData.levelIndex;
        // NeverSleep stops the device from dimming or sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen","lvl"+ level.ToString() +"_screen");
	}

    void Start()
    {

        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("UseHeart");
        // Gameplay and the timer stay held until PlayStart.
        this.PauseGame(true);
        this.PauseTimer(true);
    }
    /// <summary>
    /// A forced close does nothing here. A normal close always resumes animations, but resumes
    /// gameplay and the timer only once play has started.
    /// </summary>
    void OnPauseClose(bool isForce)
    {
        if (!isForce)
        {
            if (isPlayGame)
            {
                this.PauseGame(false);
                this.PauseTimer(false);
            }
            PauseAnimation(false);
        }
    }

    public void ShowPauseMenu(bool isShow)
    {
        
        if(this.isShowPause != isShow)
        {
            this.isShowPause = isShow;
            if (isShow)
            {
                GameObject.FindGameObjectWithTag("GameBoard").SendMessage("dismissAni");
                this.PauseGame(isShow);
                this.PauseTimer(isShow);
                PauseAnimation(isShow);
            }
            else
            {
                // Hiding goes through OnPauseClose(false), so the isPlayGame rule applies.
                this.OnPauseClose(false);
            }
        }
    }

    // GameClear 화면 출력
    public IEnumerator ShowSuccess() {
        this.PauseTimer(true);
        pause.isEnabled = false;
        if (timerguage != null)
        {
            timerguage.SetActive(false);
        }
        // The remaining time is read before EndGame is sent to the timer, and it goes to the
        // result screen.
        int timeRemain = timer.time;
        timer.SendMessage("EndGame");
		int totalGalvovexSeed = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetTotalControllableSeed();
		int totalSeed = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetTotalAllCellSeed();
        
        GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "gameover",SendMessageOptions.DontRequireReceiver);
        StaticManager.GameOver();

		// The board is frozen by PauseGame only after this one-second wait.
		yield return new WaitForSeconds(1f);

		this.PauseGame(true);
        GameObject.FindGameObjectWithTag("GameBoard").SendMessage("destroyFocus");
        GameObject.FindGameObjectWithTag("Touchable").SendMessage("OnUnselect");
        GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
        GameObject stageClear = (GameObject)Instantiate(this.stageClearPrefab);
        // The receiver gets all values as one object array, so their order must match what
        // ShowContents reads.
        stageClear.SendMessage("ShowContents", new object[] { timeRemain, totalGalvovexSeed, totalSeed,levelData.levelIndex, levelData.scoreGapList});
    }

    // GameFailed 화면 출력
    public IEnumerator ShowFail() {
        this.PauseTimer(true);
        timer.SendMessage("EndGame");
        pause.isEnabled = false;
        if (timerguage != null)
        {
            timerguage.SetActive(false);
        }
        GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "gameover", SendMessageOptions.DontRequireReceiver);
        StaticManager.GameOver();
        yield return new WaitForSeconds(1f);

        this.PauseGame(true);
        GameObject.FindGameObjectWithTag("GameBoard").SendMessage("destroyFocus");
        GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
        Instantiate(this.stageFailedPrefab);
    }

    /// <summary>
    /// Unity calls this on both pause and resume. If the count object still exists, play starts and
    /// the count is destroyed. On resume with no tutorial or popup object present, the pause menu
    /// opens.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (count != null)
        {
            this.PlayGame();
            Destroy(count);
            GameObject.FindGameObjectWithTag("Pause").SendMessage("ShowPause");
        }
        if (isPause == false && GameObject.FindGameObjectWithTag("Tutorial_Component") == null && GameObject.FindGameObjectWithTag("Popup_Component") == null)
        {
            ShowPauseMenu(true);
            GameObject.FindGameObjectWithTag("Pause").SendMessage("ShowPause");
        }
    }

    /// <summary>
    /// Scene animations are frozen first. On the four reward levels, each level's reward is granted
    /// once, guarded by a stored per-level flag: slot 1 gets 10 more on level 3, slot 2 gets 5 on
    /// 16, slot 3 gets 3 on 31 and slot 4 gets 3 on 46. The dialog's OK then calls ReadytoPlay on
    /// this object; every other path calls PlayStart directly.
    /// </summary>
    private void PlayGame()
    {

        PauseAnimation(true);
        if (level == 3 || level == 16 || level == 31 || level == 46)
        {
            if (!PreferencesManager.GetItemReward(level))
            {
                PreferencesManager.SetItemReward(level,true);
                GameObject dialog = (GameObject)Instantiate(this.skillreward);
                newDialog_Ok d = dialog.GetComponent<newDialog_Ok>();
                if (level == 3)
                {
                    d.localText = "for_skill_tutorial1";
                    // Example: with StaticManager.skill1 at 2, the stored count becomes 12.
                    PreferencesManager.SetItem(1,StaticManager.skill1+10);
                }
                else if (level == 16)
                {
                    d.localText = "for_skill_tutorial2";
                    PreferencesManager.SetItem(2,StaticManager.skill2 + 5);
                }
                else if (level == 31)
                {
                    d.localText = "for_skill_tutorial3";
                    PreferencesManager.SetItem(3, StaticManager.skill3 + 3);
                }
                else if (level == 46)
                {
                    d.localText = "for_skill_tutorial4";
                    PreferencesManager.SetItem(4, StaticManager.skill4 + 3);
                }
                d.OkFunctionName = "ReadytoPlay";
                dialog.SetActive(true);
                d.receiver = this.gameObject;
            }
            else
            {
                this.PlayStart();
            }
        }
        else { 
            this.PlayStart();
        }

    }

    /// <summary>
    /// Each item rereads its values so the newly granted free uses show before play starts.
    /// </summary>
    private void ReadytoPlay()
    {
        for (int i = 0; i < otherItem.Length; ++i)
        {
            otherItem[i].SendMessage("CheckPriceReward");
        }
        this.PlayStart();
    }

    private void PlayStart()
    {
        // Sets StaticManager.firstscene to 1 just as play begins.
        StaticManager.firstscene = 1;
        this.isPlayGame = true;
        this.PauseTimer(false);
        this.PauseGame(false);
        this.PauseAnimation(false);

        GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "start", SendMessageOptions.DontRequireReceiver);

    }

    /// <summary>
    /// Sets GameItem.ispause, then walks every Animation in the scene. Objects other than
    /// pause_Animation and the first four items get all clip speeds set to 0 or 1. The four items
    /// get per-state handling instead: a cooling clip resumes at 1 / coolingDuration (0.2 on level
    /// 3), and other clips at 1. Afterwards tk2d sprites are stopped or played and particle systems
    /// are paused or played.
    /// </summary>
    private void PauseAnimation(bool isPause) {

        GameObject pause_Animation = GameObject.FindGameObjectWithTag("pause_Animation");
        GameItem.ispause = isPause;

        Animation[] animationList = (Animation[])FindObjectsOfType(typeof(Animation));
        foreach (Animation anim in animationList)
        {
            foreach (AnimationState state in anim)
            {
                // pause_Animation is skipped so the pause menu keeps animating while everything
                // else is frozen.
                if (anim.gameObject != pause_Animation && anim.gameObject != otherItem[0].gameObject && anim.gameObject != otherItem[1].gameObject && anim.gameObject != otherItem[2].gameObject && anim.gameObject != otherItem[3].gameObject)
                {
                    if (isPause)
                    {
                        state.speed = 0f;
                    }
                    else
                    {
                        state.speed = 1f;
                    }
                }
            }
            
            // Runs inside the per-animation loop and only matches when this Animation belongs to
            // one of the four items.
            for(int i = 0; i < 4; ++i) {
                if (anim.gameObject == otherItem[i].gameObject) {
                    // Resuming at speed 1 would make the cooldown last only one clip length, so
                    // the item's own speed rule is reapplied.
                    if (this.otherItem[i].state == States.COOLING) { 
                        if (isPause) {
                            this.otherItem[i].animation["Cooling"].speed = 0f;
                        } else {
                            if(level == 3){
                                otherItem[i].animation["Cooling"].speed = 0.2f;
                            }
                            else{
                                otherItem[i].animation["Cooling"].speed = 1f / this.otherItem[i].coolingDuration;
                            }
                        }
                    } else if (this.otherItem[i].state == States.NO_MONEY_COOLING) {
                        if (isPause) {
                            this.otherItem[i].animation["NoMoneyCooling"].speed = 0f;
                        } else {
                            if(level == 3){
                                otherItem[i].animation["NoMoneyCooling"].speed = 0.2f;
                            }
                            else{
                                otherItem[i].animation["NoMoneyCooling"].speed = 1f / this.otherItem[i].coolingDuration;
                            }
                        }
                    } else {
                        if (isPause) {
                            this.otherItem[i].animation["Init"].speed = 0f;
                            this.otherItem[i].animation["DoubleClickUse"].speed = 0f;
                            this.otherItem[i].animation["OneClickUse"].speed = 0f;
                            this.otherItem[i].animation["LockOn"].speed = 0f;
                        } else {
                            this.otherItem[i].animation["Init"].speed = 1f;
                            this.otherItem[i].animation["DoubleClickUse"].speed = 1f;
                            this.otherItem[i].animation["OneClickUse"].speed = 1f;
                            this.otherItem[i].animation["LockOn"].speed = 1f;
                        }
                    }
                }
            }
            
        }

        tk2dAnimatedSprite[] spriteList = (tk2dAnimatedSprite[])FindObjectsOfType(typeof(tk2dAnimatedSprite));
        foreach (tk2dAnimatedSprite anim in spriteList) {
            if (isPause) {                
                anim.Stop();
            } else {
                anim.Play();
            }            
        }

        ParticleSystem[] particleList = (ParticleSystem[])FindObjectsOfType(typeof(ParticleSystem));
        foreach (ParticleSystem particle in particleList) {
            if (isPause) {
                particle.Pause();
            } else {
                particle.Play();
            }
        }
        
    }

    private void PauseGame(bool isPause)
    {
        // Only PausibleBehaviour components on this object and its children are affected.
        PausibleBehaviour[] behaviours = this.gameObject.GetComponentsInChildren<PausibleBehaviour>();
        foreach (PausibleBehaviour b in behaviours)
        {
            b.Pause(isPause);
        }
        // SendMessage matches by exact name, so this string must stay identical to the receiving
        // method's name.
        this.inputManager.SendMessage("PuaseInput", isPause);
        this.itemManager.BroadcastMessage("Pause", isPause);
    }

    private void PauseTimer(bool isPause)
    {
        this.timer.SendMessage("OnTimerPause", isPause);
    }
}
