/*
 * A skill button run as a state machine over States: INIT plays an intro, then COOLING or
 * NO_MONEY_COOLING, then READY, and a click moves it to USE (ONE_CLICK) or LOCKON (DOUBLE_CLICK).
 * Awake registers one handler per state and loads this slot's cooldown, unlock level, price and
 * free-use count from StaticManager through CheckPriceReward. Start then enters INIT. The end of
 * each clip is reported through OnCompleteAnimation, which picks the next state. Clicks arrive
 * through OnClickItem, and sibling buttons or the ItemManager drive it with messages such as
 * ChangeToReady, CheckMoney, OnUseItem and Cancle. The static ispause flag is shared with
 * GameManager's pause handling.
 */
using UnityEngine;

public class GameItem : StateBehaviour<States> {

    private LevelData levelData;
    public Types type;
    public ItemManager itemManager;
    public int itemIndex;
    public GameObject ReadyEffect;
    private UIButton background;
    public UILabel pricelabel;
    public GameObject pricego;
    public UISprite skillicon;
    public UILabel rewardlabel;
    public GameObject rewardgo;

    /// <summary>
    /// Seconds per cooldown; CheckPriceReward replaces the default for slots 1 to 4. The clip speed
    /// is 1 / coolingDuration, so 5 gives 0.2 and a one-second Cooling clip stretches over five
    /// seconds.
    /// </summary>
    public float coolingDuration = 5f;
    /// <summary>
    /// Lowest level index at which the button unlocks; InitHandler compares it with the current
    /// level.
    /// </summary>
    private int openLevel = 1;
    /// <summary>
    /// Coin cost per use, checked only while reward is zero.
    /// </summary>
    private int price = 1;

    /// <summary>
    /// Set at the end of UseHandler and cleared by CheckMoney; OnCompleteAnimation only moves USE
    /// to COOLING while it is true.
    /// </summary>
    private bool mUsing = false;

    /// <summary>
    /// Free uses left for this slot, copied from StaticManager; while above zero the coin check is
    /// skipped everywhere.
    /// </summary>
    private int reward = 0;
    /// <summary>
    /// Static, so every item shares it; GameManager.PauseAnimation sets it, and UsingTime polls it
    /// to hold back a delayed cooldown restart during a pause.
    /// </summary>
    public static bool ispause = false;

    public enum Types {
        ONE_CLICK,
        DOUBLE_CLICK
    }

    /// <summary>
    /// Set by LockHandler; once true, clicks and animation completions are ignored.
    /// </summary>
    private bool locked = false;
    /// <summary>
    /// Lets the first COOLING entry of a ONE_CLICK button start at once, while later entries wait
    /// 10 seconds first.
    /// </summary>
    private bool initcount;
    private int levelIndex;
    /// <summary>
    /// Sibling skill buttons, used to disarm armed DOUBLE_CLICK items and to recheck funds after a
    /// use.
    /// </summary>
    public GameItem[] otherItem;

    /// <summary>
    /// Received by SendMessage from a sibling to disarm this button; it does nothing unless the
    /// button is armed.
    /// </summary>
    private void ChangeToReady() {
        if (state == States.LOCKON) {
            NextState (States.READY);
        }
    }
    
    // Use this for initialization
    void Awake () {       
        // The UIButton on the same object; LOCK, NO_MONEY and NO_MONEY_COOLING disable it.
        background = gameObject.GetComponent<UIButton>();

        // Maps each state to the handler that runs when NextState enters it.
        definedStates = new StateDefine[]
        {
            new StateDefine(States.INIT, InitHandler, null, null),
            new StateDefine(States.COOLING, CoolingHandler, null, null),
            new StateDefine(States.READY, ReadyHandler, null, null),
            new StateDefine(States.LOCK, LockHandler, null, null),
            new StateDefine(States.NO_MONEY, NoMoneyHandler,null,null),
            new StateDefine(States.LOCKON, LockOnHandler ,null, null),
            new StateDefine(States.USE, UseHandler, null, null),
            new StateDefine(States.NO_MONEY_COOLING,NoMoneyCoolingHandler, null, null)
        };

        // The LevelData comes from the window data on top of the WindowManager.
        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        levelData = (LevelData)winData.GetValue("LevelData");
        levelIndex = levelData.levelIndex;

        // Must run before Start enters INIT, because InitHandler compares against openLevel.
        CheckPriceReward();
	}

    /// <summary>
    /// Copies cooldown, unlock level, price and free uses for slots 1 to 4 from StaticManager; any
    /// other index keeps the field defaults. It then shows the free-use count when it is nonzero,
    /// or else the price, but leaves both labels alone in LOCK. It is called again after each use,
    /// when Init ends, and from GameManager.ReadytoPlay after free uses are granted.
    /// </summary>
    private void CheckPriceReward()
    {
        if (itemIndex == 1) {
            this.coolingDuration = StaticManager.skill1cooltime;
            this.openLevel = StaticManager.skill1level;
            this.price = StaticManager.skill1price;
            reward = StaticManager.skill1;

            if (StaticManager.skill1 != 0)
            {
                if(state != States.LOCK)
                {
                    rewardgo.SetActive(true);
                    pricego.SetActive(false);
                    rewardlabel.text = StaticManager.skill1.ToString();
                }
            }
            else if (state != States.LOCK)
            {
                rewardgo.SetActive(false);
                pricego.SetActive(true);
                pricelabel.text = price.ToString();
            }
        }
        else if (itemIndex == 2)
        {
            this.coolingDuration = StaticManager.skill2cooltime;
            this.openLevel = StaticManager.skill2level;
            this.price = StaticManager.skill2price;
            reward = StaticManager.skill2;
            if (StaticManager.skill2 != 0)
            {
                if (state != States.LOCK)
                {
                    rewardgo.SetActive(true);
                    pricego.SetActive(false);
                    rewardlabel.text = StaticManager.skill2.ToString();
                }
            }
            else if (state != States.LOCK)
            {
                rewardgo.SetActive(false);
                pricego.SetActive(true);
                pricelabel.text = price.ToString();
            }
        }
        else if (itemIndex == 3)
        {
            this.coolingDuration = StaticManager.skill3cooltime;
            this.openLevel = StaticManager.skill3level;
            this.price = StaticManager.skill3price;
            reward = StaticManager.skill3;
            if (StaticManager.skill3 != 0)
            {
                if (state != States.LOCK)
                {
                    rewardgo.SetActive(true);
                    pricego.SetActive(false);
                    rewardlabel.text = StaticManager.skill3.ToString();
                }
            }
            else if (state != States.LOCK)
            {
                rewardgo.SetActive(false);
                pricego.SetActive(true);
                pricelabel.text = price.ToString();
            }
        }
        else if (itemIndex == 4)
        {
            this.coolingDuration = StaticManager.skill4cooltime;
            this.openLevel = StaticManager.skill4level;
            this.price = StaticManager.skill4price;
            reward = StaticManager.skill4;
            if (StaticManager.skill4 != 0)
            {
                if (state != States.LOCK)
                {
                    rewardgo.SetActive(true);
                    pricego.SetActive(false);
                    rewardlabel.text = StaticManager.skill4.ToString();
                }
            }
            else if (state != States.LOCK)
            {
                rewardgo.SetActive(false);
                pricego.SetActive(true);
                pricelabel.text = price.ToString();
            }
        }
    }

    /// <summary>
    /// Unity passes false when the application resumes, and the current free-use count for this
    /// slot is then written to PreferencesManager.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause == false)
        {
            PreferencesManager.SetItem(itemIndex,reward);
        }
    }
	
	void Start () {
        NextState(States.INIT);
        initcount = false;
	}

    /// <summary>
    /// If the current level index has reached openLevel, the Init clip plays and its completion
    /// decides the next state; otherwise the button locks. Example: openLevel 16 on level 3 gives
    /// LOCK.
    /// </summary>
    private void InitHandler(object param)
    {
        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        LevelData levelData = (LevelData)winData.GetValue("LevelData");
        
        if (this.openLevel <= levelData.levelIndex)
        {
            animation.Play("Init");
        }
        else
        {
            NextState(States.LOCK);
        }
    }

    /// <summary>
    /// ONE_CLICK buttons start the cooldown through UsingTime, at once the first time and after 10
    /// seconds later on. DOUBLE_CLICK buttons check funds right away and either fall to
    /// NO_MONEY_COOLING or play Cooling.
    /// </summary>
    private void CoolingHandler(object param)
    {
        if (type == Types.ONE_CLICK)
        {
            if (!initcount) {
                initcount = true;
                UsingTime ();
            } else {
                // Invoke looks UsingTime up by name, so renaming that method breaks this call.
                Invoke ("UsingTime", 10f);
            }
        }
        else if (type == Types.DOUBLE_CLICK)
        {
            int a = StaticManager.coin;
            if (a < this.price && reward == 0)
            {
                NextState(States.NO_MONEY_COOLING);
            }
            else
            {
                // Level 3 uses a fixed speed of 0.2 whatever coolingDuration is.
                if(levelIndex == 3){
                    animation["Cooling"].speed = 0.2f;
                }
                else{
                    // Example: coolingDuration 10 gives speed 0.1, so a one-second clip lasts ten
                    // seconds.
                    animation["Cooling"].speed = 1f / this.coolingDuration;
                }
                
                animation.Play("Cooling");
            }
        }
    }
    /// <summary>
    /// While the game is paused it reschedules itself every 10 seconds. Otherwise it runs the same
    /// funds check as DOUBLE_CLICK, with no level-3 speed override.
    /// </summary>
    private void UsingTime()
    {
        if (!ispause) {

            int a = StaticManager.coin;
            if (a < this.price && reward == 0) {
                NextState (States.NO_MONEY_COOLING);
            } else {
                animation ["Cooling"].speed = 1f / this.coolingDuration;
                animation.Play ("Cooling");
            }
        } else {
            Invoke ("UsingTime", 10f);
        }
    }

    /// <summary>
    /// Plays the unaffordable cooldown at the same speed rules as Cooling and disables the button;
    /// OnCompleteAnimation greys the icon when this clip ends.
    /// </summary>
    private void NoMoneyCoolingHandler(object param)
    {
        if(levelIndex == 3){
            animation["NoMoneyCooling"].speed = 0.2f;
        }
        else{
            animation["NoMoneyCooling"].speed = 1f / this.coolingDuration;
        }
        animation.Play("NoMoneyCooling");
		
		background.isEnabled = false;
	}

    private void ReadyHandler(object param)
    {

    }

    /// <summary>
    /// Sent to READY siblings after any use; it drops to NO_MONEY when the price cannot be paid and
    /// no free uses remain.
    /// </summary>
    private void CheckMoney()
    {
        int a = StaticManager.coin;
        if (a < this.price && reward == 0)
        {
            NextState(States.NO_MONEY);
        }

        mUsing = false;
    }

    /// <summary>
    /// Permanent lock: the locked flag stops all further click and completion handling, and both
    /// labels are hidden.
    /// </summary>
    private void LockHandler(object param)
    {
		animation["Lock"].speed = 1.0f;
        animation.Play("Lock");
        locked = true;
        background.isEnabled = false;

        EndState();
        pricego.SetActive(false);
        rewardgo.SetActive(false);
    }

    private void NoMoneyHandler(object param)
    {
        animation["NoMoney"].speed = 1.0f;
        animation.Play("NoMoney");
        background.isEnabled = false;
    }

    /// <summary>
    /// A DOUBLE_CLICK button first disarms each other armed DOUBLE_CLICK sibling. For each one it
    /// cancels it in ItemManager, returns it to READY and plays its LockOn clip backwards. It then
    /// tells ItemManager to use this item and reports "si(type)" to the tutorial. Both types play
    /// LockOn forward.
    /// </summary>
    private void LockOnHandler(object param)
    {
        if (type == Types.DOUBLE_CLICK)
        {           
            for (int i = 0; i < otherItem.Length; ++i )
            {
                if (otherItem[i].state == States.LOCKON && otherItem[i].type == GameItem.Types.DOUBLE_CLICK) {
                    itemManager.SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type, SendMessageOptions.DontRequireReceiver);
                    otherItem[i].SendMessage("ChangeToReady");
                    // A speed of -1 runs the LockOn clip in reverse, visually undoing the arming.
                    otherItem[i].animation["LockOn"].speed = -1;
                    otherItem[i].animation.Play("LockOn");
                }
            }
            Item item = this.GetComponent<Item>();
            itemManager.SendMessage("UseItem", item);
            GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent","si(" + item.type.ToString() + ")");
        }
		animation["LockOn"].speed = 1.0f;
        animation.Play("LockOn");
    }

    /// <summary>
    /// ONE_CLICK buttons do their disarming and send UseItem here. DOUBLE_CLICK buttons already
    /// sent UseItem when they were armed and reach USE through OnUseItem. Both then report to
    /// analytics and the tutorial, recheck funds on READY siblings, set mUsing and refresh the
    /// labels.
    /// </summary>
    private void UseHandler(object param)
    {
        Item item = this.GetComponent<Item>();

        if (type == Types.ONE_CLICK) {
            animation.Play("OneClickUse");
        } else if (type == Types.DOUBLE_CLICK) {
            animation.Play("DoubleClickUse");
        }

        if (type == Types.ONE_CLICK)
        {
            for (int i = 0; i < otherItem.Length; ++i)
            {
                if (otherItem[i].state == States.LOCKON && otherItem[i].type == GameItem.Types.DOUBLE_CLICK)
                {
                    itemManager.SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type, SendMessageOptions.DontRequireReceiver);
                    otherItem[i].SendMessage("ChangeToReady");
                    otherItem[i].animation["LockOn"].speed = -1;
                    otherItem[i].animation.Play("LockOn");
                }
            }
            itemManager.SendMessage("UseItem", item);
        }

        // SendMessage carries a single argument, so the three event strings travel together as one
        // object array.
        GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] { "store", "IGC_purchase", item.type.ToString() });
        GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "ui(" + item.type.ToString() + ")");
        // Coins may have just been spent, so each READY sibling checks again whether it can still
        // pay.
        for (int i = 0; i < otherItem.Length; ++i)
        {
            if (otherItem[i].state == States.READY)
            {
                otherItem[i].SendMessage("CheckMoney");
            }
        }

        mUsing = true;
        CheckPriceReward();
    }

    /// <summary>
    /// On completion: COOLING becomes READY, and USE becomes COOLING once mUsing is set. INIT
    /// becomes COOLING when free uses remain or coins suffice, and NO_MONEY_COOLING otherwise. The
    /// end of NO_MONEY_COOLING only greys the icon. Any other state just refreshes its labels.
    /// </summary>
    void OnCompleteAnimation()
    {
        if (!locked)
        {
            if (state == States.COOLING)
            {
                NextState(States.READY);
            }
            else if (this.state == States.USE && mUsing)
            {
                NextState(States.COOLING);
            }
            else if (this.state == States.INIT)
            {
                // Reloaded first so the reward check below uses this slot's current free-use
                // count.
                CheckPriceReward();
                // Free uses take precedence over coins. Example: reward 2, coin 0 and price 5
                // still give COOLING.
                if(reward > 0){
                    NextState(States.COOLING);
                }else{
                    int a = StaticManager.coin;
                    
                    if (a < this.price)
                    {
                        NextState(States.NO_MONEY_COOLING);
                    }
                    else
                    {
                        NextState(States.COOLING);
                    }
                }
            }
            else if(state == States.NO_MONEY_COOLING){
                // The state stays NO_MONEY_COOLING; only a later click whose funds check passes in
                // OnClickItem returns it to READY.
                skillicon.color = Color.gray;
            }
            else{
                CheckPriceReward();
            }
        }
    }

    /// <summary>
    /// Click entry. A READY button that can pay either fires (ONE_CLICK) or arms (DOUBLE_CLICK). A
    /// second click on an armed button disarms it. Any other click rechecks funds and can move the
    /// button back to READY, but never during INIT, COOLING or USE.
    /// </summary>
    private void OnClickItem(object sender)
    {
        if (!locked)
        {
            int a = StaticManager.coin;
            if (state == States.READY && (a >= this.price || reward > 0))
            {
                if (this.type == Types.ONE_CLICK)
                {
                    NextState(States.USE);
                }
                else if (type == Types.DOUBLE_CLICK)
                {
                    NextState(States.LOCKON);
                }
            }
            else if (state == States.LOCKON && type == Types.DOUBLE_CLICK)
            {
                Item item = this.GetComponent<Item>();
                // DontRequireReceiver keeps the cancel silent if ItemManager has no CancelItem
                // handler.
                itemManager.SendMessage("CancelItem", item.type, SendMessageOptions.DontRequireReceiver);
                NextState(States.READY);
                animation.Play("LockOn");
				animation["LockOn"].speed = -1;

                GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "ci(" + item.type.ToString() + ")");
            }
            else
            {
                // Reloaded so reward is current before the funds check. Example: in NO_MONEY, with
                // coin now at least price, the button returns to READY.
                CheckPriceReward();
                if (a >= this.price || reward > 0)
                {
                    if (state != States.COOLING && state != States.USE && state != States.INIT)
                    {
                        NextState(States.READY);
                    }
                }

            }            
        }
    }

    /// <summary>
    /// Message entry that moves an armed DOUBLE_CLICK button into USE; ONE_CLICK buttons ignore it.
    /// </summary>
    private void OnUseItem()
    {
        if (type == Types.DOUBLE_CLICK)
        {
            NextState(States.USE);
        }
    }

    /// <summary>
    /// Disarms only when in LOCKON; every other state is left unchanged.
    /// </summary>
    private void Cancle() {
        if (state == States.LOCKON) {
            NextState (States.READY);
        }
    }

    private void Effect() {
        Vector3 pos = this.transform.position;
        // The ReadyEffect prefab is spawned at the button's world position with no rotation and no
        // parent.
        Instantiate (ReadyEffect, pos, Quaternion.identity);
    }
}
