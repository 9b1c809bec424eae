/*
 * Drives the game through World's scripted commands and direct SendMessage calls, then reads the
 * outcome from StaticManager, PreferencesManager, scene objects, and the call lists recorded in
 * GAAndroid.Sent and Host.AndroidCalls. GoogleIAB.MarkPaid decides whether a buy or restore of a
 * product id succeeds, and World.Launch clears those marks, so each test marks its own products
 * after launching. World.Launch(false) restarts while keeping the saved preferences, which is how
 * the offer tests get startup to read values they wrote. Nearly every test ends by requiring that
 * Host logged no errors.
 */
using System;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Shop, restore, special offers, options and settings, Facebook, analytics and conversion tracking,
/// on the billing and sign-in stand-ins.
/// </summary>
public class ShopTests {
	/// <summary>
	/// Prefix that Host.AndroidCalls puts before each recorded Android method call; the assertions
	/// compare whole strings, so it must match exactly.
	/// </summary>
	const string Activity = "com.unity3d.player.UnityPlayer.currentActivity.";

	// The first scene with nothing paid: its BuyingManager.
	static GameObject Buying() {
		// A fresh install, then one second so the first scene has started and the object tagged
		// BuyingManager exists to be found.
		World.Launch();
		World.Play("wait 1");
		return GameObject.FindGameObjectWithTag("BuyingManager");
	}

	// Stage selection with the option panel open, then its button pressed.
	static void Option(string button) {
		// Each press is followed by a second's wait because the option panel's Setting button
		// stays disabled while backPanelAnimation plays.
		World.Play("press Option", "wait 1", "press " + button, "wait 1");
	}

	[Fact]
	public void AnUnpaidTryBuysNothingAndAPaidCoinPackIsAppliedWithItsAnimationAndTracking() {
		World.ToStageSelection();
		// Cleared after reaching stage selection, so the DoesNotContain check sees only events
		// from the shop presses below.
		GAAndroid.Sent.Clear();
		// With nothing marked paid, the confirmed buy leaves coins at 0, sends no success event
		// and records no buy history.
		World.Play("press ShopCoin", "wait 1", "press Item1", "press Yes", "wait 1");
		Assert.Equal(0, PreferencesManager.GetSunlight());
		Assert.DoesNotContain("sendEvent(store,IAP_success,100coins)", GAAndroid.Sent);
		Assert.False(PreferencesManager.GetBuyHistory());

		GoogleIAB.MarkPaid("coin1");
		// The shop is still open from the failed try, so Item1 and Yes are pressed again without
		// reopening it.
		World.Play("press Item1", "press Yes");
		Assert.Equal(100, PreferencesManager.GetSunlight());
		// The coin animation exists right after the purchase and is gone two seconds later, when
		// CoinText shows the new 100.
		Assert.NotNull(Program.Find("CoinAnimation"));
		Assert.True(PreferencesManager.GetBuyHistory());
		Assert.Contains("sendEvent(store,IAP_initiated,100coins)", GAAndroid.Sent);
		Assert.Contains("sendEvent(store,IAP_success,100coins)", GAAndroid.Sent);
		Assert.Contains("setCustomMetric(2,1)", GAAndroid.Sent);
		Assert.Contains(Activity + "ConversionTrackingPapaya(CONVERSION_LABEL_COIN1, 0,7)", Host.AndroidCalls);
		World.Play("wait 2");
		Assert.Equal("100", Program.Find("CoinText").GetComponent<UILabel>().text);
		Assert.Null(Program.Find("CoinAnimation"));
		Assert.Equal(0, Host.ErrorCount);
	}

	// PurchaseSuccessComplete's table, bought (restore false) or given back by a restore (true):
	// coins, hearts, skills 1 and 2, the heart item state, the charge time and the most hearts
	// (the restore test shows promotion2 and 3 giving no skills again).
	[Theory]
	[InlineData("coin6", false, 12500, 5, 0, 0, 1, 1200, 5)]
	[InlineData("sunlight1", false, 0, 15, 0, 0, 1, 1200, 5)]
	[InlineData("sunlight4", false, 0, 10000, 0, 0, 3, 1200, 5)]
	[InlineData("promotion01", false, 0, 5, 0, 0, 1, 600, 10)]
	[InlineData("promotion2", false, 0, 5, 40, 0, 3, 1200, 5)]
	[InlineData("promotion4", false, 0, 55, 0, 0, 1, 1200, 5)]
	[InlineData("promotion7", true, 1150, 5, 10, 10, 1, 1200, 5)]
	[InlineData("promotion10", false, 550, 5, 0, 8, 1, 1200, 5)]
	public void EachProductGivesWhatItsTableSays(string id, bool restore, int coins, int hearts, int skill1, int skill2, int item, int charge, int maxHearts) {
		// The expected values follow the order of the array below: coins, hearts, skill1, skill2,
		// item state, charge time, maximum hearts. For example, buying promotion01 gives a charge
		// time of 600 and a maximum of 10 hearts, where the other rows keep 1200 and 5.
		GameObject buying = Buying();
		GoogleIAB.MarkPaid(id);
		// A restore row goes through Restore instead of BuyItem with the id; restoring promotion7
		// yields 1150 coins and 10 of each of the first two skills.
		if (restore) buying.SendMessage("Restore");
		else buying.SendMessage("BuyItem", id);
		Assert.Equal(new int[] { coins, hearts, skill1, skill2, item, charge, maxHearts },
			new int[] { StaticManager.coin, StaticManager.sunlight, StaticManager.skill1, StaticManager.skill2, StaticManager.sunlightitem, StaticManager.chargeTime, StaticManager.maxsunlight });
		// The restoring flag must be back to false whichever path ran.
		Assert.False(StaticManager.restoring);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void DayAndWeekItemsAddToTheTimeLeft() {
		GameObject buying = Buying();
		GoogleIAB.MarkPaid("sunlight2");
		GoogleIAB.MarkPaid("sunlight3");
		// sunlight2 sets item state 2 with 24 hours left.
		buying.SendMessage("BuyItem", "sunlight2");
		Assert.Equal(2, StaticManager.sunlightitem);
		Assert.InRange((StaticManager.itemEndTime - DateTime.Now).TotalHours, 23.9, 24);
		// sunlight3 adds its week to the day already bought, 24 + 168 = 192 hours, so a second
		// item extends the time rather than replacing it.
		buying.SendMessage("BuyItem", "sunlight3");
		Assert.InRange((StaticManager.itemEndTime - DateTime.Now).TotalHours, 191.9, 192);
	}

	[Fact]
	public void RestoreGivesOwnedProductsBackOnceAndFailsWhenNothingComesBack() {
		World.ToStageSelection();
		Option("Setting");
		// No products are marked paid yet; after 4.5 seconds no answer has arrived, and one second
		// later restore_fail is shown.
		World.Play("press Restore", "press Yes", "wait 4.5");
		Assert.Null(Program.Find("OkDialog"));
		World.Play("wait 1");
		Assert.Equal(World.Text("restore_fail"), World.Message("OkDialog"));
		Assert.False(StaticManager.restoring);

		// promotion2, promotion3 and coin2 are marked paid; the restore yields 210 coins, no
		// skills and item state 3.
		GoogleIAB.MarkPaid("promotion2");
		GoogleIAB.MarkPaid("promotion3");
		GoogleIAB.MarkPaid("coin2");
		// Ok closes the failure dialog before the second restore begins.
		World.Play("press Ok", "wait 1", "press Restore", "press Yes", "wait 6");
		// A successful restore leaves no OkDialog open.
		Assert.Null(Program.Find("OkDialog"));
		Assert.Equal(new int[] { 210, 0, 0, 3 }, new int[] { StaticManager.coin, StaticManager.skill1, StaticManager.skill2, StaticManager.sunlightitem });
		Assert.Equal(0, Host.ErrorCount);
	}

	// The gate's own animation is left out: it then asks the object tagged Popup, which the
	// purchase has destroyed.
	[Fact]
	public void APaidChapterOpensItsGate() {
		World.ToStageSelection();
		GoogleIAB.MarkPaid("chapter1");
		// Payment is sent straight to ChapterData; the chapter's rock opens and level 16 gets a
		// score of 0, both in StaticManager and in the saved preferences.
		GameObject.FindGameObjectWithTag("ChapterData").SendMessage("Payment");
		Assert.True(PreferencesManager.GetRock(1));
		Assert.Equal(0, StaticManager.levelscore[16]);
		Assert.Equal(0, PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(16)));
		Assert.Equal(0, Host.ErrorCount);
	}

	// A player past level 15 with no hearts, a day after the last offer: the offer pops up, and
	// the option panel's button counts down its 30 minutes.
	[Fact]
	public void AnOfferShowsForThirtyMinutesWithItsCountdown() {
		World.ToStageSelection();
		// These saved values become the state the next launch reads: last played level 20, chapter
		// 1 open and no hearts.
		PreferencesManager.SetLastPlayLevel(20);
		PreferencesManager.SetRock(1, true);
		PreferencesManager.SetHeart(0);
		World.Launch(false);
		// Thirteen seconds covers the splash, since ToStageSelection waits 12, plus a second for
		// the offer to appear.
		World.Play("wait 13");
		Assert.Equal(1, StaticManager.promotionpopup);
		Assert.NotNull(Program.Find("SpecialOffer/Panel/Offer1"));
		Assert.Equal(1, PreferencesManager.GetPromotionEvent());
		// The offer ends 30 minutes from now and its day is stamped with the current time.
		Assert.InRange((PreferencesManager.GetPromotionEndTime() - DateTime.Now).TotalMinutes, 29.9, 30);
		Assert.InRange((DateTime.Now - PreferencesManager.GetPromotionDay()).TotalMinutes, 0, 1);
		// The pattern accepts 29:40 to 29:59, leaving up to twenty seconds for the waits above.
		Assert.Matches("^29:[45][0-9]$", Program.Find("OptionPanel/SpecialOffer/Timer").GetComponent<UILabel>().text);
		Assert.Matches("^29:[45][0-9]$", Program.Find("SpecialOffer/Panel/Timer").GetComponent<UILabel>().text);

		World.Play("press SpecialOffer/Panel/Close", "wait 1", "press OptionPanel/SpecialOffer", "wait 1");
		Assert.NotNull(Program.Find("SpecialOffer/Panel/Offer1"));

		// back within the 30 minutes with no hearts: the same offer pops up again, counting down
		// what is left of it
		PreferencesManager.SetPromotionEndTime(DateTime.Now + TimeSpan.FromMinutes(24));
		World.Launch(false);
		World.Play("wait 13");
		Assert.NotNull(Program.Find("SpecialOffer/Panel/Offer1"));
		string popupLeft = Program.Find("SpecialOffer/Panel/Timer").GetComponent<UILabel>().text;
		string buttonLeft = Program.Find("OptionPanel/SpecialOffer/Timer").GetComponent<UILabel>().text;
		Assert.Matches("^23:[45][0-9]$", popupLeft);
		// The "0:" prefix makes "23:50" parse as minutes and seconds rather than hours and
		// minutes; the popup and the button must agree to within one second.
		Assert.InRange((TimeSpan.Parse("0:" + popupLeft) - TimeSpan.Parse("0:" + buttonLeft)).Duration().TotalSeconds, 0, 1);
		Assert.Equal(1, PreferencesManager.GetPromotionEvent());
		Assert.Equal(0, Host.ErrorCount);
	}

	// The first offer of the day: chapter 1 or a stored offer whose time has run out gets offer
	// 5; later chapters choose by the items owned (unlimited hearts, the faster charge, or neither).
	[Theory]
	[InlineData(1, 1, 1200, -1, 5, 5)]
	[InlineData(4, 1, 1200, 7, 5, 5)]
	[InlineData(2, 1, 1200, -1, 1, 1)]
	[InlineData(3, 1, 1200, -1, 1, 3)]
	[InlineData(5, 1, 1200, -1, 1, 9)]
	[InlineData(2, 1, 600, -1, 2, 2)]
	[InlineData(3, 1, 600, -1, 2, 6)]
	[InlineData(3, 3, 1200, -1, 5, 8)]
	[InlineData(4, 3, 600, -1, 5, 9)]
	public void TheOfferIsChosenByChapterAndItems(int chapter, int item, int charge, int stored, int low, int high) {
		Buying();
		// Twelve rounds, because a row's offer may fall anywhere between low and high. Each round
		// stores the given event with an end time a day ago, so the stored offer counts as run
		// out.
		for (int i = 0; i < 12; i++) {
			PreferencesManager.SetPromotionEvent(stored);
			PreferencesManager.SetPromotionEndTime(DateTime.Now - TimeSpan.FromDays(1));
			StaticManager.presentChapter = chapter;
			StaticManager.sunlightitem = item;
			StaticManager.chargeTime = charge;
			GameObject popup = (GameObject)UnityEngine.Object.Instantiate(Scenes.PromotionPopup);
			popup.SendMessage("ShowPromotion");
			// One-based index of the first active panel; if none is active this gives 0, which
			// fails the range check.
			int shown = Array.FindIndex(popup.GetComponent<PromotionPopup>().panels, delegate(GameObject p) { return p.activeSelf; }) + 1;
			Assert.InRange(shown, low, high);
			// The chosen offer is saved as the current promotion event.
			Assert.Equal(shown, PreferencesManager.GetPromotionEvent());
			UnityEngine.Object.Destroy(popup);
		}
	}

	// The replay after a broken heart goes to stage selection, where the offer waits, past level
	// 15: a day after the last offer with three failures, or with the offer shown and two.
	[Theory]
	[InlineData(20, 25, 3, 0, "StageSelection")]
	[InlineData(20, 25, 2, 0, "Game_Type_01")]
	[InlineData(10, 25, 3, 0, "Game_Type_01")]
	[InlineData(20, 2, 3, 0, "Game_Type_01")]
	[InlineData(20, 2, 2, 1, "StageSelection")]
	[InlineData(20, 2, 3, 1, "Game_Type_01")]
	public void AReplayGoesToTheOfferWhenItIsDue(int level, int hoursSinceOffer, int failures, int popup, string scene) {
		// Rows: level, hours since the last offer, failures on that level, offer-shown flag,
		// expected scene. Row one (level 20, 25 hours, 3 failures) goes to StageSelection; the
		// same row with 2 failures replays the game.
		World.ToStageSelection();
		PreferencesManager.SetPromotionDay(DateTime.Now - TimeSpan.FromHours(hoursSinceOffer));
		StaticManager.promotionpopup = popup;
		StaticManager.failedcount[level] = failures;
		WindowManager windows = World.Windows();
		// The loading and game windows are pushed in the order a level start leaves them, so the
		// replay has that stack to work from.
		WindowData loading = new WindowData("Temp_Loading");
		loading.Add("sMapPath", "Maps/Galvovex/c1_1");
		loading.Add("iLevelIndex", level);
		windows.Push(loading);
		WindowData game = new WindowData("Game_Type_01");
		game.Add("iLevelIndex", level);
		windows.Push(game);
		GameObject broke = new GameObject("BrokenSunlight");
		broke.AddComponent<BrokeSunlightAni>();
		// EndReplayAni is called on a fresh BrokeSunlightAni, with no broken-heart animation
		// played first.
		broke.SendMessage("EndReplayAni");
		World.Play("wait 0.5");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void OptionPanelOpensClosesAndShowsSkillsTutorialAndInvite() {
		World.ToStageSelection();
		// Fetched before the panel opens, so the same button can be checked during and after the
		// animation.
		UIButton setting = Program.Find("OptionPanel/Setting").GetComponent<UIButton>();
		World.Play("press Option");
		Assert.True(Program.Find("OptionPanel").GetComponent<Animation>().IsPlaying("backPanelAnimation"));
		Assert.False(setting.isEnabled);
		World.Play("wait 1");
		Assert.True(setting.isEnabled);
		// Closing the panel again leaves Setting enabled.
		World.Play("press Option", "wait 1");
		Assert.True(setting.isEnabled);

		// Confirming Galvovex_15 removes the second skill's lock while the third stays locked.
		PreferencesManager.SetSkillConfirm("Galvovex_15", true);
		Option("Skill");
		Assert.Null(Program.Find("SkillDialog/Panel/Lock2"));
		Assert.NotNull(Program.Find("SkillDialog/Panel/Lock3"));
		Assert.Equal(World.Text("Skill_Tutorial_Title_04"), Program.Find("Skill4Title").GetComponent<UILabel>().text);
		World.Play("press SkillDialog/Panel/Close", "wait 1");
		Assert.Null(Program.Find("SkillDialog"));

		Option("Tutorial");
		Assert.NotNull(Program.Find("TutorialDialog/Panel/Page1"));
		World.Play("press TutorialDialog/Panel/Next", "wait 1");
		Assert.NotNull(Program.Find("TutorialDialog/Panel/Page2"));
		World.Play("press TutorialDialog/Panel/Close", "wait 1");

		// Logged out, invite asks to log in; with no network the login answers an error.
		Option("Invite");
		// Launch leaves the network unreachable, so login answers with Network_Connect_Fail.
		Assert.Equal(World.Text("option_fb_log_in"), World.Message("FacebookLogin"));
		World.Play("press Login", "wait 1");
		Assert.Equal(World.Text("Network_Connect_Fail"), World.Message("OkDialog"));
		Assert.Equal(0, Host.ErrorCount);
	}

	// An invite that reached friends gives a heart: three a day, the count starting again once
	// more than 24 whole hours have passed.
	[Theory]
	[InlineData(30, 3, 1, 1)]
	[InlineData(2, 2, 1, 3)]
	[InlineData(24, 3, 0, 3)]
	public void InviteRewardsAHeartThreeTimesADay(int hoursSinceInvite, int rewards, int heartsGiven, int rewardsAfter) {
		World.ToStageSelection();
		// The extra minute puts the 24-hour row just past 24 hours, yet it still resets nothing
		// and gives no heart. The 30-hour row starts the count again at 1, and the 2-hour row
		// raises 2 to 3.
		PreferencesManager.SetInviteTime(DateTime.Now - TimeSpan.FromHours(hoursSinceInvite) - TimeSpan.FromMinutes(1));
		PreferencesManager.SetInviteReward(rewards);
		// The answer carries a request id and two recipients, which is what counts as an invite
		// that reached friends.
		GameObject.FindGameObjectWithTag("PopupMenu").SendMessage("LogCallback", new FBResult("{\"request\":\"1\",\"to\":[\"11\",\"12\"]}"));
		// A fresh install starts with 5 hearts.
		Assert.Equal(5 + heartsGiven, PreferencesManager.GetHeart());
		Assert.Equal(rewardsAfter, PreferencesManager.GetInviteReward());
		Assert.Equal(heartsGiven == 1, Program.Find("RewardDialog") != null);
	}

	[Fact]
	public void SettingsTurnSoundCycleLanguageMailAndLogIn() {
		World.ToStageSelection();
		Option("Setting");
		UISprite sound = Program.Find("Setting/Panel/Sound").GetComponent<UISprite>();
		// One Sound button turns both background music and sound effects off, and turns both back
		// on.
		World.Play("press Sound");
		Assert.Equal("setting-play_sound-off", sound.spriteName);
		Assert.False(PreferencesManager.GetBackgroundMusic() || PreferencesManager.GetSoundEffect());
		World.Play("press Sound");
		Assert.Equal("setting-play_sound-on", sound.spriteName);
		Assert.True(PreferencesManager.GetBackgroundMusic() && PreferencesManager.GetSoundEffect());

		// Language cycles English, Spanish and one more, so three presses return to English.
		World.Play("press Language");
		Assert.Equal("Spanish", PreferencesManager.GetLanguage());
		Assert.Equal("language_es", Program.Find("Setting/Panel/Language").GetComponent<UISprite>().spriteName);
		World.Play("press Language", "press Language");
		Assert.Equal("English", PreferencesManager.GetLanguage());

		World.Play("press Mail");
		Assert.Equal("mailto:" + World.Text("Mail_Address") + "?subject=" + WWW.EscapeURL(World.Text("Mail_Title")).Replace("+", "%20") + "&body=", Host.OpenedUrls[Host.OpenedUrls.Count - 1]);

		Assert.Equal("facebook_off", Program.Find("Setting/Panel/Facebook").GetComponent<UISprite>().spriteName);
		World.Play("press Setting/Panel/Facebook", "press Login", "wait 1");
		Assert.Equal(World.Text("Network_Connect_Fail"), World.Message("OkDialog"));
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ResetClearsAllProgressAndLeavesLevelOneOpen() {
		World.ToStageSelection();
		// Coins, item, scores for levels 1 and 2, chapter 1 and hearts are all set so that the
		// reset has something to clear.
		PreferencesManager.SetSunlight(300);
		PreferencesManager.SetItem(1, 4);
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(1), 3);
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(2), 2);
		PreferencesManager.SetRock(1, true);
		PreferencesManager.SetHeart(1);
		Option("Setting");
		World.Play("press Initialize", "press Yes", "wait 4");
		Assert.Equal(World.Text("Initialize_complete"), World.Message("OkDialog"));
		// After the reset: 0 coins, 0 skill1, 5 hearts, 0 stars, level 1 at 0 and still playable,
		// and both level 2 and level 106 at -1.
		Assert.Equal(new int[] { 0, 0, 5, 0, 0, -1, -1 }, new int[] { StaticManager.coin, StaticManager.skill1, StaticManager.sunlight, StaticManager.star,
			StaticManager.levelscore[1], StaticManager.levelscore[2], PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(106)) });
		Assert.False(PreferencesManager.GetRock(1));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void AnalyticsAndConversionTrackingGetWhatTheCodeComputes() {
		// Cleared before Buying so that the startup events are recorded; the fifth to eighth
		// entries are the tracker start and three custom dimensions.
		GAAndroid.Sent.Clear();
		GameObject buying = Buying();
		Assert.Equal(new string[] { "startTracker(UA-00000000-1)", "setCustomDimension(1," + SystemInfo.deviceUniqueIdentifier + ")",
			"setCustomDimension(2,free)", "setCustomDimension(3,0day)" }, GAAndroid.Sent.GetRange(4, 4).ToArray());
		Assert.Equal(Activity + "ConversionChecking(java android to unity : Plugin Working)", Host.AndroidCalls[0]);
		// SendEvent sends its label renamed: promotion8 becomes coin_and_skill_pack4, and
		// BREAK_WALL becomes recycler.
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] { "store", "IAP_success", "promotion8" });
		Assert.Equal("sendEvent(store,IAP_success,coin_and_skill_pack4)", GAAndroid.Sent[GAAndroid.Sent.Count - 1]);
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent", new object[] { "game", "use", "BREAK_WALL" });
		Assert.Equal("sendEvent(game,use,recycler)", GAAndroid.Sent[GAAndroid.Sent.Count - 1]);
		// Pausing the application sends a dispatch as the last call.
		Host.ApplicationPause(true);
		Assert.Equal("dispatch()", GAAndroid.Sent[GAAndroid.Sent.Count - 1]);
		// Conversion tracking for sunlight3 sends its label with the numbers 8 and 4.
		buying.GetComponent<BuyingManager>().adwords.SendMessage("AdwordsTrackingAndroid", "sunlight3");
		Assert.Equal(Activity + "ConversionTrackingPapaya(CONVERSION_LABEL_SUNLIGHT3, 8,4)", Host.AndroidCalls[Host.AndroidCalls.Count - 1]);
	}
}
