// The level scene (Game_Type_01) and the prefabs of the board: cells per character, tentacle and
// core sprites, the guide line, the swipe's sprites, the skills' effects.
using UnityEngine;

public static partial class Scenes {

	// World units: the camera shows 2 * CameraSize high; the board's cells take touches within
	// NormalRadius, PressedRadius while the player drags.
	public const float CameraSize = 3.2f, NormalRadius = 0.45f, PressedRadius = 0.6f;

	public static GameObject TentacleSprite, CoreSprite, GuideSprite, CutStart, CutPath, Cutting, Lightning, Earthquake,
		HealFog, ReadyEffect, LightningHit, HealAura, WallDebris, Conversion, WallPrefab, CommentPrefab, TutorialLink;

	// GameBoard.dataBank's cell prefab per CellBase.Character, in the enum's order.
	public static GameObject[] Cells;

	static void BuildGamePrefabs() {
		TentacleSprite = Sprite2d("Tentacle", true);
		CoreSprite = Sprite2d("Core", true);
		Add<CoreAnimation>(CoreSprite);
		GuideSprite = Sprite2d("GuideLine", true);
		CutStart = Sprite2d("CutStart", false);
		CutPath = Sprite2d("CutPath", false);
		Cutting = Animator2d("Cutting", 0f);
		Lightning = Animator2d("LightningFog", 1.5f);
		Earthquake = Animator2d("Earthquake", 1.5f);
		ReadyEffect = Animator2d("ReadyEffect", 0.5f);
		HealFog = Go("HealFog", null);
		Go("HealEffect", HealFog, "HealEffect");
		LightningHit = Animator2d("LightningHit", 0f);
		HealAura = Animator2d("HealAura", 0f);
		Conversion = Animator2d("Conversion", 0f);
		WallDebris = Animator2d("WallDebris", 1f);
		Cells = new GameObject[5];
		for (int i = 0; i < Cells.Length; i++) Cells[i] = BuildCell((CellBase.Character)i);
		WallPrefab = BuildWall();
		CommentPrefab = BuildComment();
		TutorialLink = Go("TutorialLink", null);
		Animation hand = Clip(TutorialLink, "TutorialLink", 1.5f);
		hand.clip = hand["TutorialLink"].clip;
		hand.playAutomatically = false;
		Add<Tutorial>(TutorialLink);
	}

	/// <summary>
	/// A wall: its child blocks reach on WallLayer and plays the break clip, whose end tells the
	/// wall AniComplete; the wall itself takes the recycler's touch on WallTouchLayer with the
	/// child's size (Wall.Start), and BuffManager takes the recycler.
	/// </summary>
	static GameObject BuildWall() {
		GameObject obj = Go("Wall", null, null, WallTouchLayer);
		Add<BoxCollider>(obj);
		GameObject block = Go("Wall", obj, null, WallLayer);
		Animation crumble = Clip(block, "WallBreak", 1f, 1f, "OnAnimationComplete");
		crumble.clip = crumble["WallBreak"].clip;
		crumble.playAutomatically = false;
		OnAnimationComplete_SendMessage done = Add<OnAnimationComplete_SendMessage>(block);
		done.receiver = obj;
		done.message = "AniComplete";
		Add<Wall>(obj).collider = Add<BoxCollider>(block);
		Add<BuffManager>(obj);
		Add<Movement>(obj);
		return obj;
	}

	// A tutorial bubble; one that pauses the game closes when its bubble is pressed.
	static GameObject BuildComment() {
		GameObject obj = Go("TutorialComment", null, "Tutorial_Component");
		TutorialComment comment = Add<TutorialComment>(obj);
		GameObject bubble = SpriteButton(obj, "Bubble", obj, "ButtonCommentClick");
		comment.btn = bubble.GetComponent<UIButton>();
		comment.background = bubble.GetComponent<UISprite>();
		comment.commentlabel = Label(bubble, "Text");
		comment.linkBtn = Button(obj, "Link", obj, "ButtonLinkClick");
		return obj;
	}

	static GameObject Sprite2d(string name, bool rendered) {
		GameObject obj = Go(name, null);
		Add<tk2dSprite>(obj);
		if (rendered) Add<Renderer>(obj);
		return obj;
	}

	// A sprite animation; with a lifetime it removes itself after it.
	static GameObject Animator2d(string name, float lifetime) {
		GameObject obj = Go(name, null);
		Add<tk2dSpriteAnimator>(obj);
		if (lifetime > 0f) Add<DestroyCount>(obj).destroyTime = lifetime;
		return obj;
	}

	/// <summary>
	/// A cell of one character: the neutral one is an InactiveCell, the others ActiveCells with
	/// their tentacles' rates. Every cell takes touches within its capsule (the player's on
	/// PlayerLayer, the others on TargetLayer), is driven by CellAI, takes skills through
	/// BuffManager and moves by Movement; its image child sizes and animates with its level.
	/// </summary>
	static GameObject BuildCell(CellBase.Character character) {
		GameObject obj = Go("Cell" + character, null, null, character == CellBase.Character.GALVOVEX ? PlayerLayer : TargetLayer);
		CapsuleCollider touch = Add<CapsuleCollider>(obj);
		touch.radius = NormalRadius;
		touch.height = 2f * NormalRadius;
		touch.direction = 2;
		if (character == CellBase.Character.NEUTRALITY) {
			Add<InactiveCell>(obj).character = character;
		} else {
			ActiveCell cell = Add<ActiveCell>(obj);
			cell.character = character;
			TentaclerInformation info = cell.tentaclerInformation;
			Set(info, "seedDistance", 0.3f);
			Set(info, "coreDistanceGap", 0.3f);
			Set(info, "linkingRate", 2f);
			Set(info, "lockingRate", 1f);
			Set(info, "returiningRate", 3f);
			Set(info, "spreadRate", 3f);
			info.tentaclerSpritePrefab = TentacleSprite.GetComponent<tk2dSprite>();
			info.coreSpritePrefab = CoreSprite;
		}
		Add<CellAI>(obj);
		Add<BuffManager>(obj);
		Add<Movement>(obj);
		GameObject image = Go("Image", obj);
		Add<Animator>(image);
		Add<CellSize>(image);
		CellAnimationNew animation = Add<CellAnimationNew>(image);
		animation.parentCell = obj;
		LevelObject look = new LevelObject();
		look.Image = Add<tk2dSprite>(image);
		string name = character.ToString().ToLower();
		look.level1_attack = name + "_1_attack";
		look.level2_attack = name + "_2_attack";
		look.level3_attack = name + "_3_attack";
		look.level1_help = name + "_1";
		look.level2_help = name + "_2";
		look.level3_help = name + "_3";
		look.explode = name + "_explode";
		animation.changeImageObject = new LevelObject[] { look };
		return obj;
	}

	// A skill's buff: what it does (values), how long, and its effect.
	static Buff Template(Buff.Type type, float duration, GameObject effect, params float[] values) {
		Buff buff = new Buff();
		buff.type = type;
		buff.duration = duration;
		buff.effectPrefab = new GameObject[] { effect };
		buff.values = values;
		return buff;
	}

	// ---- the level ----

	public static void BuildGame() {
		MainCamera();
		GameObject managerObj = Go("GameManager", null, "GameManager");
		GameManager manager = Add<GameManager>(managerObj);

		// the board takes the touches that miss every cell: a swipe over it cuts tentacles
		GameObject boardObj = Go("GameBoard", managerObj, "GameBoard", BoardLayer);
		BoxCollider area = Add<BoxCollider>(boardObj);
		area.center = new Vector3(0f, 0f, 1f);
		area.size = new Vector3(40f, 40f, 0.1f);
		GameBoard board = Add<GameBoard>(boardObj);
		board.guideSpritePrefab = GuideSprite.GetComponent<tk2dSprite>();
		board.guideAxisZ = -0.05f;
		board.normalRadius = NormalRadius;
		board.pressedRadius = PressedRadius;
		board.ControllableTribe = CellBase.Tribe.GALVOVEX;
		board.dataBank.characterInformations = new CharacterBasedInformation[Cells.Length];
		for (int i = 0; i < Cells.Length; i++) {
			CharacterBasedInformation info = new CharacterBasedInformation();
			info.character = (CellBase.Character)i;
			info.characterSpritePrefab = Cells[i];
			board.dataBank.characterInformations[i] = info;
		}
		CutAnimation cut = Add<CutAnimation>(boardObj);
		cut.cutStartAniPrefab = CutStart.GetComponent<tk2dSprite>();
		cut.cutPathPrefab = CutPath.GetComponent<tk2dSprite>();
		cut.cuttingAniPrefab = Cutting.GetComponent<tk2dSpriteAnimator>();
		cut.locater = Go("Locater", null);
		cut.locater.transform.position = new Vector3(-CameraSize * 1.5f, 0f, 0f);

		GameObject trail = Go("MouseCut", managerObj);
		Add<Renderer>(trail);
		Add<tk2dSpriteAnimator>(trail);
		Add<MouseCut>(trail);
		Add<PoolManager>(Go("PoolManager", managerObj, "PoolManager"));

		GameObject inputObj = Go("InputManager", null);
		MouseInputManager input = Add<MouseInputManager>(inputObj);
		input.layer.value = (1 << PlayerLayer) | (1 << BoardLayer);
		input.board = board;

		ItemManager items = Add<ItemManager>(Go("ItemManager", managerObj, "ItemManager"));
		items.inputManager = inputObj;
		items.buffCache = Add<BuffCache>(items.gameObject);
		items.buffCache.buffList.Add(Template(Buff.Type.SEED_MINUS, 1f, LightningHit, 10f));
		items.buffCache.buffList.Add(Template(Buff.Type.SEED_SPEED_UP, 10f, HealAura, 0.5f));
		items.buffCache.buffList.Add(Template(Buff.Type.BREAK_WALL, 2f, WallDebris, 0f, 1.5f));
		items.buffCache.buffList.Add(Template(Buff.Type.CHANGE_TO_GALVOVEX, 0f, Conversion));

		GameObject focus = Go("Focus", null, "Focus");
		focus.transform.position = new Vector3(5f, 5f, -2f);
		Animation pulse = Clip(focus, "Focus", 0.5f);
		pulse.clip = pulse["Focus"].clip;
		pulse.playAutomatically = false;
		Add<GalvovexFocus>(focus);

		GameObject timerObj = Go("Timer", null);
		Timer timer = Add<Timer>(timerObj);
		timer.timernoraml = Add<TimerNormal>(Go("TimerNormal", timerObj));
		timer.timernoraml.NormalTimeText = Label(timer.timernoraml.gameObject, "Time");
		timer.timernoraml.star1 = Sprite(timer.timernoraml.gameObject, "Star1").gameObject;
		timer.timernoraml.star2 = Sprite(timer.timernoraml.gameObject, "Star2").gameObject;
		timer.timernoraml.star3 = Sprite(timer.timernoraml.gameObject, "Star3").gameObject;
		timer.timerdefence = Add<TimerDefence>(Go("TimerDefence", timerObj));
		timer.timerdefence.slider = Add<UISlider>(Go("Slider", timer.timerdefence.gameObject));
		board.timer = timer;

		GameItem[] skills = BuildSkills(items);
		board.otherItem = skills;

		manager.stageClearPrefab = StageClearPanel;
		manager.stageFailedPrefab = StageFailedPanel;
		manager.skillreward = OkDialog;
		manager.timer = timer;
		manager.timerguage = timerObj;
		manager.itemManager = items;
		manager.inputManager = inputObj;
		manager.otherItem = skills;
		manager.pause = BuildPausePanel(skills);
		manager.count = BuildStartMessage();

		GameObject hud = Go("GameStage", null);
		GameStage stage = Add<GameStage>(hud);
		stage.index1sp = Sprite(hud, "Digit1");
		stage.index2sp = Sprite(hud, "Digit2");
		stage.index3sp = Sprite(hud, "Digit3");

		GameObject commentObj = Go("Comment", null, "Comment");
		TutorialCommentManager comments = Add<TutorialCommentManager>(commentObj);
		comments.commentbackground = Tween<TweenAlpha>(Sprite(commentObj, "CommentBack").gameObject, 0.3f);
		comments.commentbackground.from = 0f;
		comments.commentbackground.to = 0.6f;
		comments.ancL = Go("AnchorLeft", commentObj);
		comments.ancL.transform.position = new Vector3(-CameraSize * 1.5f, 0f, 0f);
		comments.ancC = Go("AnchorCenter", commentObj);
		TutorialManager tutorials = Add<TutorialManager>(Go("TutorialManager", null, "TutorialManager"));
		tutorials.comment = commentObj;
		tutorials.loader = BuildLoader(managerObj);
	}

	// The four skill buttons under the skill panel: lightning, healer, recycler, converter.
	static GameItem[] BuildSkills(ItemManager items) {
		GameObject obj = Go("SkillPanel", null, "UISkill");
		SkillPanel panel = Add<SkillPanel>(obj);
		panel.skill1ani = Lightning.GetComponent<tk2dSpriteAnimator>();
		panel.skill4ani = Earthquake.GetComponent<tk2dSpriteAnimator>();
		panel.skill2effect = HealFog;
		Buff.Type[] types = { Buff.Type.SEED_MINUS, Buff.Type.SEED_SPEED_UP, Buff.Type.BREAK_WALL, Buff.Type.CHANGE_TO_GALVOVEX };
		GameItem[] skills = new GameItem[4];
		for (int i = 0; i < 4; i++) {
			GameObject skill = Button(obj, "Skill" + (i + 1), null, "OnClickItem");
			// every clip ends with OnCompleteAnimation, which moves the button's state on; the
			// cooling clips last one second and are slowed to the cooldown; Init outlasts the
			// start sequence, so the free uses granted as play starts are counted at its end
			Clip(skill, "Init", 3.5f, 3.5f, "OnCompleteAnimation");
			foreach (string clip in new string[] { "Cooling", "NoMoneyCooling", "Lock", "NoMoney", "LockOn", "OneClickUse", "DoubleClickUse" })
				Clip(skill, clip, 1f, 1f, "OnCompleteAnimation");
			Add<Item>(skill).type = types[i];
			GameItem item = Add<GameItem>(skill);
			item.type = i == 1 ? GameItem.Types.ONE_CLICK : GameItem.Types.DOUBLE_CLICK;
			item.itemManager = items;
			item.itemIndex = i + 1;
			item.ReadyEffect = ReadyEffect;
			item.skillicon = Sprite(skill, "Icon");
			item.pricego = Go("Price", skill);
			item.pricelabel = Label(item.pricego, "PriceLabel");
			item.rewardgo = Go("Reward", skill);
			item.rewardlabel = Label(item.rewardgo, "RewardLabel");
			skills[i] = item;
		}
		for (int i = 0; i < 4; i++) {
			skills[i].otherItem = new GameItem[3];
			for (int j = 0, k = 0; j < 4; j++)
				if (j != i) skills[i].otherItem[k++] = skills[j];
		}
		panel.Skill1 = skills[0].gameObject;
		panel.Skill2 = skills[1].gameObject;
		panel.Skill3 = skills[2].gameObject;
		panel.Skill4 = skills[3].gameObject;
		return skills;
	}

	// The pause button and panel: resume, exit, replay and sound; exit and replay play the
	// broken-sunlight clip, whose end events leave the level.
	static UIButton BuildPausePanel(GameItem[] skills) {
		GameObject obj = Go("PausePanel", null, "Pause");
		PausePanel pause = Add<PausePanel>(obj);
		pause.yesnoDialog = YesNoDialog;
		pause.okDialog = OkDialog;
		pause.dialogPrefab = OkDialog;
		pause.otherItem = skills;
		// the panel's own clips go on while the game's animations are paused
		pause.uiback = Go("PanelBack", obj, "pause_Animation");
		Clip(pause.uiback, "pausePanelOpen", 0.5f, 0.5f, "EndPauseAni");
		Clip(pause.uiback, "pausePanelClose", 0.5f, 0.5f, "EndRestartAni");
		Add<AnimationPause>(pause.uiback);
		Button(pause.uiback, "Resume", obj, "ButtonPauseClick");
		Button(pause.uiback, "Exit", obj, "ButtonExitClick");
		Button(pause.uiback, "Replay", obj, "ButtonReplayClick");
		pause.btnsound = SpriteButton(pause.uiback, "Sound", obj, "ButtonMuteClick");
		pause.PanelBackTweener = Tween<TweenPosition>(Go("Dim", obj), 0.3f);
		pause.PanelBackTweener.from = new Vector3(0f, 2000f, 0f);
		pause.PanelBackAlpha = Tween<TweenAlpha>(Sprite(pause.PanelBackTweener.gameObject, "DimSprite").gameObject, 0.3f);
		pause.PanelBackAlpha.from = 0f;
		pause.PanelBackAlpha.to = 0.6f;
		pause.PanelTutorialAlpha = Tween<TweenAlpha>(Sprite(obj, "TutorialDim").gameObject, 0.3f);
		pause.PanelTutorialAlpha.from = 0f;
		pause.PanelTutorialAlpha.to = 0.6f;
		// inactive until exit or replay: it takes the level's window as it wakes
		pause.brokenSunlightAni = Go("BrokenSunlight", obj);
		pause.brokenSunlightAni.SetActive(false);
		Clip(pause.brokenSunlightAni, "brokenSunlight_exit", 1.5f, 0.5f, "SoundBroke", 1.5f, "EndExitAni");
		Clip(pause.brokenSunlightAni, "brokenSunlight_replay", 1.5f, 0.5f, "SoundBroke", 1.5f, "EndReplayAni");
		Add<BrokeSunlightAni>(pause.brokenSunlightAni);
		return Button(obj, "Pause", obj, "ButtonPauseClick").GetComponent<UIButton>();
	}

	// The start sequence: the stage clip and the level's digits, then the title, then play.
	static GameObject BuildStartMessage() {
		GameObject obj = Go("GameStartMessage", null);
		GameStartMessage message = Add<GameStartMessage>(obj);
		message.stage = Go("Stage", obj);
		Clip(message.stage, "GameStartAnimation", 1.5f, 0.1f, "SoundS", 1.5f, "EndStageAnimation");
		Add<GameStart>(message.stage).parentObj = obj;
		message.index = new GameObject[3];
		UISprite[] digits = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			digits[i] = Sprite(obj, "Index" + (i + 1));
			Clip(digits[i].gameObject, "GameStartIndexAnimation" + (i + 1), 1.5f);
			Add<GameStageIndex>(digits[i].gameObject);
			message.index[i] = digits[i].gameObject;
		}
		message.index1sp = digits[0];
		message.index2sp = digits[1];
		message.index3sp = digits[2];
		message.title = Go("Title", obj);
		Clip(message.title, "GameTitleAnimation", 1.5f, 1.5f, "EndTitleAni");
		GameStartTitle title = Add<GameStartTitle>(message.title);
		title.parentObj = obj;
		title.message = Add<UILabel>(message.title);
		title.key = "game_start_title";
		return obj;
	}

	static GameObject BuildLoader(GameObject parent) {
		LevelLoader loader = Add<LevelLoader>(Go("LevelLoader", parent));
		loader.wallPrefab = WallPrefab;
		loader.commentPrefab = CommentPrefab;
		loader.tutorialPrefabs = new GameObject[] { TutorialLink };
		return loader.gameObject;
	}
}
