// The prefabs the scripts instantiate: dialogs, popups, result panels and effects. Each is built
// once per world (Register), out of the scene, and copied by Instantiate as Unity copies a prefab.
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// Each field holds one built prefab and stays null until its builder runs, so later builders
	/// and the game scripts can only copy fields that were assigned before them.
	/// </summary>
	public static GameObject OkDialog, YesNoDialog, RewardDialog, SkillDialog, SkillUnlockDialog, TutorialDialog,
		FacebookLogin, SettingPopup, ShopPopup, PromotionPopup, StageClearPanel, StageFailedPanel, StarEffect;

	static void BuildPrefabs() {
		// Stays set for the whole build and is cleared only after BuildGamePrefabs, the last
		// builder, returns.
		Host.BuildingPrefabs = true;
		// The order matters: OkDialog and YesNoDialog come first because the Facebook, setting,
		// shop and failure builders store them; FacebookLogin comes before SettingPopup;
		// RewardDialog and StarEffect come before StageClear.
		OkDialog = BuildOkDialog();
		YesNoDialog = BuildYesNoDialog();
		RewardDialog = BuildRewardDialog();
		SkillDialog = BuildSkillDialog();
		SkillUnlockDialog = BuildSkillUnlockDialog();
		TutorialDialog = BuildTutorialDialog();
		FacebookLogin = BuildFacebookLogin();
		SettingPopup = BuildSettingPopup();
		ShopPopup = BuildShopPopup();
		PromotionPopup = BuildPromotionPopup();
		StarEffect = BuildStarEffect();
		StageClearPanel = BuildStageClear();
		StageFailedPanel = BuildStageFailed();
		BuildGamePrefabs();
		Host.BuildingPrefabs = false;
	}

	// Every popup: a panel that scales in and a dark back that fades in.
	static GameObject Popup(string name, out TweenScale panel, out TweenAlpha back) {
		// The root's "Popup_Component" tag is what Program.Print lists under "popups", so every
		// dialog built on this counts as open while it is active.
		GameObject obj = Go(name, null, "Popup_Component");
		// Only the panel child scales. Its z stays 1, so a 0.1 start shrinks x and y alone, and
		// anything parented under the panel grows in with it.
		panel = Tween<TweenScale>(Go("Panel", obj), 0.2f);
		panel.from = new Vector3(0.1f, 0.1f, 1f);
		// The back is a sibling of the panel, not a child, so it fades on its own tween while the
		// panel scales.
		back = Tween<TweenAlpha>(Sprite(obj, "Back").gameObject, 0.2f);
		back.from = 0f;
		back.to = 0.6f;
		return obj;
	}

	// A closing button through newDialog_Close, which destroys parent.
	static void CloseButton(GameObject obj, TweenScale panel, TweenAlpha back, GameObject message) {
		// parent is the popup root itself, so closing removes the whole popup with its panel and
		// back; message is null for every caller except the promotion popup, which passes its own
		// root.
		newDialog_Close close = Add<newDialog_Close>(obj);
		close.parent = obj;
		close.panel = panel;
		close.background = back;
		close.message = message;
		// The button sits under the panel so it scales in with it, but it sends CloseClick to the
		// root, where newDialog_Close lives.
		Button(panel.gameObject, "Close", obj, "CloseClick");
	}

	/// <summary>
	/// The extra UISprite lets callers read the button's image through
	/// GetComponent&lt;UISprite&gt;, as the settings' Facebook icon, the pause panel's sound button
	/// and the tutorial bubble do.
	/// </summary>
	static GameObject SpriteButton(GameObject parent, string name, GameObject target, string functionName) {
		GameObject obj = Button(parent, name, target, functionName);
		Add<UISprite>(obj);
		return obj;
	}

	static GameObject BuildOkDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("OkDialog", out panel, out back);
		newDialog_Ok d = Add<newDialog_Ok>(obj);
		d.panel = panel;
		d.back = back;
		// The label and the Ok button hang under the panel; OKFunction goes to the root, where
		// newDialog_Ok receives it.
		d.message = Label(panel.gameObject, "Message");
		Button(panel.gameObject, "Ok", obj, "OKFunction");
		return obj;
	}

	static GameObject BuildYesNoDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("YesNoDialog", out panel, out back);
		newDialog_YesNo d = Add<newDialog_YesNo>(obj);
		d.panel = panel;
		d.back = back;
		d.message = Label(panel.gameObject, "Message");
		Button(panel.gameObject, "Yes", obj, "YesFunction");
		Button(panel.gameObject, "No", obj, "NoFunction");
		return obj;
	}

	static GameObject BuildRewardDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("RewardDialog", out panel, out back);
		newDialog_Reward d = Add<newDialog_Reward>(obj);
		d.panel = panel;
		d.back = back;
		d.skillicon = Sprite(panel.gameObject, "Icon");
		d.reward = Label(panel.gameObject, "Count");
		d.message = Label(panel.gameObject, "Message");
		Button(panel.gameObject, "Ok", obj, "OKFunction");
		return obj;
	}

	static GameObject BuildSkillDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("SkillDialog", out panel, out back);
		newDialog_Skill d = Add<newDialog_Skill>(obj);
		// Members are named by string from the index: for i = 3 this sets skill3Title,
		// skill3Message, New3 and Lock3. Skill 1 gets no lock sprite, so Lock1 is never assigned
		// here.
		for (int i = 1; i <= 4; i++) {
			Set(d, "skill" + i + "Title", Label(panel.gameObject, "Skill" + i + "Title"));
			Set(d, "skill" + i + "Message", Label(panel.gameObject, "Skill" + i + "Message"));
			Set(d, "New" + i, Sprite(panel.gameObject, "New" + i).gameObject);
			if (i > 1) Set(d, "Lock" + i, Sprite(panel.gameObject, "Lock" + i).gameObject);
		}
		CloseButton(obj, panel, back, null);
		return obj;
	}

	static GameObject BuildSkillUnlockDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("SkillUnlockDialog", out panel, out back);
		newDialog_Skillunlock d = Add<newDialog_Skillunlock>(obj);
		d.panel = panel;
		d.back = back;
		d.skillTitle = Label(panel.gameObject, "Title");
		d.skillMessage = Label(panel.gameObject, "Message");
		d.skillprice = Label(panel.gameObject, "Price");
		d.skillicon = Sprite(panel.gameObject, "Icon");
		Button(panel.gameObject, "Ok", obj, "OKFunction");
		return obj;
	}

	// Two pages of the how-to-play guide, each an animation, paged by next and before.
	static GameObject BuildTutorialDialog() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("TutorialDialog", out panel, out back);
		newTutorialDialog d = Add<newTutorialDialog>(obj);
		d.uitween = panel;
		d.btnnext = Button(panel.gameObject, "Next", obj, "ButtonNextClick");
		d.btnbefore = Button(panel.gameObject, "Before", obj, "ButtonBeforeClick");
		d.newTutorials = new NewTutorial[2];
		// Each page's clip lives on its "Animation" child and AniName matches the clip's name, for
		// example Tutorial2 on Page2; aniObjs is an empty array rather than null.
		for (int i = 0; i < 2; i++) {
			NewTutorial page = new NewTutorial();
			page.TutorialPanel = Go("Page" + (i + 1), panel.gameObject);
			page.firstAniObj = Go("Animation", page.TutorialPanel);
			page.AniName = "Tutorial" + (i + 1);
			Clip(page.firstAniObj, page.AniName, 2f);
			page.aniObjs = new GameObject[0];
			d.newTutorials[i] = page;
		}
		CloseButton(obj, panel, back, null);
		return obj;
	}

	static GameObject BuildFacebookLogin() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("FacebookLogin", out panel, out back);
		Facebook_Login d = Add<Facebook_Login>(obj);
		d.panel = panel;
		d.back = back;
		d.okPrefab = OkDialog;
		d.message = Label(panel.gameObject, "Message");
		Button(panel.gameObject, "Login", obj, "LoginFunction");
		Button(panel.gameObject, "Later", obj, "LaterFuction");
		return obj;
	}

	static GameObject BuildSettingPopup() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("Setting", out panel, out back);
		GameObject p = panel.gameObject;
		SettingPanel d = Add<SettingPanel>(obj);
		d.yesnoDialogPrefab = YesNoDialog;
		d.okDialogPrefab = OkDialog;
		d.facebookLogin = FacebookLogin;
		// The three names line up with the flag's three sprite ids below: English with language,
		// Spanish with language_es, Russian with language_ru.
		d.langs = new string[] { "English", "Spanish", "Russian" };
		d.btnsound = SpriteButton(p, "Sound", obj, "ButtonBGMClick");
		d.btnlanguage = SpriteButton(p, "Language", obj, "ButtonLanguageClick");
		ItemTexture flag = Add<ItemTexture>(d.btnlanguage);
		flag.englishId = "language";
		flag.spanishId = "language_es";
		flag.russianId = "language_ru";
		// The title is a localized sprite looked up by the key setting_title, not fixed text.
		d.title = LocalSprite(p, "Title", "setting_title").gameObject;
		d.facebookicon = SpriteButton(p, "Facebook", obj, "ButtonFacebookClick").GetComponent<UISprite>();
		Button(p, "Mail", obj, "ButtonMailClick");
		Button(p, "Initialize", obj, "ButtonInitializeClick");
		Button(p, "Restore", obj, "ButtonRestoreClick");
		CloseButton(obj, panel, back, null);
		return obj;
	}

	static GameObject BuildShopPopup() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("Shop", out panel, out back);
		ShopPanel d = Add<ShopPanel>(obj);
		d.yesnoDialogPrefab = YesNoDialog;
		d.okDialogPrefab = OkDialog;
		// Buttons are counted from 1: Item7 sends Item7Click to the root, where ShopPanel receives
		// it.
		for (int i = 1; i <= 10; i++) Button(panel.gameObject, "Item" + i, obj, "Item" + i + "Click");
		CloseButton(obj, panel, back, null);
		return obj;
	}

	// Ten special offers, one shown at a time, each with its buy button and the countdown.
	static GameObject BuildPromotionPopup() {
		TweenScale panel;
		TweenAlpha back;
		GameObject obj = Popup("SpecialOffer", out panel, out back);
		PromotionPopup d = Add<PromotionPopup>(obj);
		d.panels = new GameObject[10];
		// Panels are numbered from 1 and messages from 0: Offer3, at index 2, sends Button2Click.
		for (int i = 0; i < 10; i++) {
			d.panels[i] = Go("Offer" + (i + 1), panel.gameObject);
			Button(d.panels[i], "Buy", obj, "Button" + i + "Click");
		}
		d.specialOfferTimer = Label(panel.gameObject, "Timer");
		// Unlike the other popups, this one passes its own root as the close message object.
		CloseButton(obj, panel, back, obj);
		return obj;
	}

	static GameObject BuildStarEffect() {
		GameObject obj = Go("StarEffect", null);
		StarClearEffect effect = Add<StarClearEffect>(obj);
		effect.star1 = Sprite(obj, "Star1").gameObject;
		effect.star2 = Sprite(obj, "Star2").gameObject;
		effect.star3 = Sprite(obj, "Star3").gameObject;
		effect.coin = Sprite(obj, "Coin").gameObject;
		// The effect removes itself 5 seconds after it is created; StageClear copies it through
		// StareffectPrefab.
		Add<DestroyCount>(obj).destroyTime = 5f;
		return obj;
	}

	// The clear panel: stars, time, best time, coins earned, and next, replay, exit.
	static GameObject BuildStageClear() {
		GameObject obj = Go("StageClear", null, "Popup_Component");
		// A 1-second clip whose SoundClear event fires halfway, at 0.5 s.
		Clip(obj, "stageSuccess", 1f, 0.5f, "SoundClear");
		// StageClear and StageSuccessPanel share the root, and the buttons send their messages to
		// that root, so SendMessage reaches both components.
		StageClear clear = Add<StageClear>(obj);
		clear.panel = obj;
		clear.stars = new GameObject[3];
		clear.deadstars = new GameObject[3];
		// Each slot i holds a lit star and a dead star at the same index of the two 3-element
		// arrays, so the panel can show either image per star.
		for (int i = 0; i < 3; i++) {
			UISprite star = Sprite(obj, "Star" + (i + 1));
			star.spriteName = "star";
			clear.stars[i] = star.gameObject;
			UISprite dead = Sprite(obj, "DeadStar" + (i + 1));
			dead.spriteName = "star_dead";
			clear.deadstars[i] = dead.gameObject;
		}
		clear.timeLabel = Label(obj, "Time");
		clear.bestTimeLabel = Label(obj, "BestTime");
		// The coins earned go to the member named sunlightLabel.
		clear.sunlightLabel = Label(obj, "Coins");
		clear.LevelLabel = Label(obj, "Level");
		clear.NewTexture = Sprite(obj, "NewRecord").gameObject;
		clear.StareffectPrefab = StarEffect;
		// The particle system sits on its own child, so it can be started apart from the panel's
		// clip.
		clear.bubble = Add<ParticleSystem>(Go("Bubble", obj));
		StageSuccessPanel success = Add<StageSuccessPanel>(obj);
		success.skillreward = RewardDialog;
		success.okDialogPrefab = OkDialog;
		success.btnExit = Button(obj, "Exit", obj, "ButtonExitClick").GetComponent<UIButton>();
		success.btnReplay = Button(obj, "Replay", obj, "ButtonReplayClick").GetComponent<UIButton>();
		success.btnNext = Button(obj, "Next", obj, "ButtonNextClick").GetComponent<UIButton>();
		return obj;
	}

	// The failure panel: replay, exit, next for coins, a heart for a share.
	static GameObject BuildStageFailed() {
		GameObject obj = Go("StageFailed", null, "Popup_Component");
		// SoundBroke fires at 0.5 s of the 1-second clip. Making it the default clip lets
		// Animation.Play() with no name start it.
		Animation a = Clip(obj, "stageFailed", 1f, 0.5f, "SoundBroke");
		a.clip = a["stageFailed"].clip;
		StageFailedPanel failed = Add<StageFailedPanel>(obj);
		failed.yesnoDialogPrefab = YesNoDialog;
		failed.okDialogPrefab = OkDialog;
		failed.rewardDialogPrefab = RewardDialog;
		failed.btncolor = Sprite(obj, "Color");
		failed.btnExit = Button(obj, "Exit", obj, "ButtonExitClick").GetComponent<UIButton>();
		failed.btnReplay = Button(obj, "Replay", obj, "ButtonReplayClick").GetComponent<UIButton>();
		failed.btnNext = Button(obj, "Next", obj, "ButtonNextClick").GetComponent<UIButton>();
		// The coin sprite is a child of the Next button, so it shows and hides with that button.
		failed.coin = Sprite(failed.btnNext.gameObject, "Coin").gameObject;
		failed.btnFacebook = Button(obj, "Facebook", obj, "ButtonFacebookClick").GetComponent<UIButton>();
		return obj;
	}
}
