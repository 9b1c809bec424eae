/*
 * Takes the game through its start-up into stage selection and checks what saved preferences
 * become there: level scores and star totals, coins, hearts and their refill countdown, the heart
 * items, languages, the guide, dialogs and chapter gates. Most tests use Relaunch, which writes
 * progress after a fresh launch and then starts again through the splash, so the checks read what
 * the second start loaded. Status and Local look up their component by tag on every call, so they
 * always reach the scene that is loaded at that moment.
 */
using System;
using UnityEngine;
using Xunit;

public class LaunchTests {

	// A fresh install's defaults, then the given progress written as the game writes it, then a
	// second launch through the splash to stage selection.
	static void Relaunch(Action progress) {
		World.Launch();
		// Records the stage-selection guide as finished, which is what finishing it does in
		// FirstStageSelectionShowsTheGuideOnce, so the guide does not appear over the second
		// launch where the tests press buttons.
		PreferencesManager.SetUITutorial(true);
		progress();
		// Launching with false keeps the preferences written so far;
		// SecondLaunchKeepsTheProgressOfTheFirst depends on this. The 12 s wait lets the splash
		// run through to stage selection.
		World.Launch(false);
		World.Play("wait 12");
		Assert.Equal("StageSelection", Application.loadedLevelName);
	}

	static void Scores(int from, int to, int score) {
		// Both ends are included and each level is keyed by its signature; Scores(1, 3, 3) writes
		// three stars on levels 1, 2 and 3.
		for (int i = from; i <= to; i++) PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i), score);
	}

	static MyLocalization Local() {
		return World.Tagged<MyLocalization>("WindowManager");
	}

	static UIStatus Status() {
		return World.Tagged<UIStatus>("HeartManager");
	}

	[Fact]
	public void SecondLaunchKeepsTheProgressOfTheFirst() {
		World.Launch();
		Assert.Equal("English", Local().GetLanguage());
		Assert.False(PreferencesManager.GetFirstLogin());
		// After a fresh install only level 1 reads 0, the open but unscored mark; slots 0 and 2
		// read -1.
		Assert.Equal(new int[] { -1, 0, -1 }, new int[] { StaticManager.levelscore[0], StaticManager.levelscore[1], StaticManager.levelscore[2] });
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(1), 3);
		PreferencesManager.SetSunlight(40);
		PreferencesManager.SetHeart(2);
		World.Launch(false);
		Assert.Equal(3, StaticManager.levelscore[1]);
		// The star total is built from the scores loaded at start, so one level with 3 stars gives
		// 3.
		Assert.Equal(3, StaticManager.star);
		Assert.Equal(40, StaticManager.coin);
		World.Play("wait 12");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		// Before any clip is assigned, the expected name comes from initialClipName.
		Assert.Equal("main", BGMManager.instance.audio.clip == null ? BGMManager.instance.initialClipName : BGMManager.instance.audio.clip.name);
		Assert.Equal("3", Status().starText.text);
		Assert.Equal("40", Status().coinText.text);
		Assert.Equal("2", Status().heartText.text);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void OtherLanguageFallsBackToEnglishKeyByKey() {
		World.Launch();
		MyLocalization local = Local();
		Assert.Equal("FULL", local.Get("FULL").text);
		local.LoadLanguage("Spanish");
		Assert.Equal("Spanish", local.GetLanguage());
		Assert.Equal("UNLIMITED", local.Get("Unlimited").text);
		Assert.Null(local.Get("no_such_key"));
	}

	[Fact]
	public void LevelStartUsesAHeartAndTheTimerRefillsIt() {
		// A charge time of 5 puts the next refill inside the waits below.
		Relaunch(delegate { PreferencesManager.SetChargeTime(5); });
		World.Play("press Level1", "wait 4");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		// Pressing the level spends one of the five hearts.
		Assert.Equal(4, PreferencesManager.GetHeart());
		Assert.Equal("4", Status().heartText.text);
		// the status bar's shop is closed in a level
		Assert.Null(Program.Find("ShopCoin"));
		// While below the maximum, the timer shows the remaining charge as mm:ss.
		Assert.Matches("^00:0[1-5]$", Status().heartTimer.text);
		World.Play("wait 5");
		Assert.Equal(5, PreferencesManager.GetHeart());
		World.Play("wait 2");
		// Once the count is back at five, the timer shows FULL instead of a countdown.
		Assert.Equal("FULL", Status().heartTimer.text);
		Assert.Equal(0, Host.ErrorCount);
	}

	// Hearts earned while the game was closed: whole periods since the saved time, capped at the
	// maximum; the saved time moves on by the periods credited only.
	[Theory]
	[InlineData(2, 2500, 4, "18:20")]
	[InlineData(1, 100000, 5, "FULL")]
	public void HeartsEarnedWhileClosedAreCreditedAtStart(int hearts, int closedSeconds, int expected, string timer) {
		// This is the last play time that the refill counts whole periods from. In the first case
		// 2500 s is 2 periods of 1200 s, so 2 + 2 = 4 hearts, and the 100 s left over leave 1100
		// s, which is 18:20. In the second case 100000 s holds 83 periods, which are capped at 5.
		DateTime saved = DateTime.Now - TimeSpan.FromSeconds(closedSeconds);
		Relaunch(delegate {
			PreferencesManager.SetHeart(hearts);
			PreferencesManager.SetLastPlayTime(saved);
		});
		Assert.Equal(expected, PreferencesManager.GetHeart());
		Assert.Equal(expected.ToString(), Status().heartText.text);
		if (expected < 5) {
			// The saved time moves on by only the 2 × 1200 = 2400 s credited, so the 100 s of an
			// unfinished period still count toward the next heart.
			Assert.Equal(saved.AddSeconds((expected - hearts) * 1200).ToString(), PreferencesManager.GetLastPlayTime().ToString());
			// the countdown has run the seconds of the splash since
			TimeSpan left = TimeSpan.Parse("00:" + timer) - TimeSpan.Parse("00:" + Status().heartTimer.text);
			// Relaunch waits 12 s of splash after the start, so the shown countdown should be 10
			// to 20 s below the value worked out at launch.
			Assert.InRange(left.TotalSeconds, 10, 20);
		}
		else Assert.Equal(timer, Status().heartTimer.text);
	}

	[Fact]
	public void AHeartGivenWhileOpenIsNotCreditedAgainOnReturn() {
		World.ToStageSelection();
		PreferencesManager.SetHeart(3);
		StaticManager.sunlight = 3;
		// two seconds short of a heart
		PreferencesManager.SetLastPlayTime(DateTime.Now - TimeSpan.FromSeconds(1198));
		// Resuming runs the refill with 2 s still to go, so the heart comes from the running
		// countdown during the 4 s wait.
		Host.ApplicationPause(false);
		World.Play("wait 4");
		Assert.Equal(4, PreferencesManager.GetHeart());
		// the app is away past the time that heart was due
		Host.ApplicationPause(true);
		// This is real time spent paused. On resume, the saved time must already have moved past
		// the heart given while open, otherwise the heart would be credited again and the count
		// would reach 5.
		System.Threading.Thread.Sleep(2100);
		Host.ApplicationPause(false);
		World.Play("wait 1");
		Assert.Equal(4, PreferencesManager.GetHeart());
		Assert.Equal(0, Host.ErrorCount);
	}

	// The day and week items: whole days while over a day is left, then a countdown; when it runs
	// out the hearts are full again and the count goes back to the refill.
	[Theory]
	[InlineData(7 * 86400 + 100, "7 Days")]
	[InlineData(3 * 86400 + 100, "3 Days")]
	[InlineData(86400 + 100, "1 Day")]
	[InlineData(3600 + 12, "01:00:0")]
	public void HeartItemCountsDown(int secondsLeft, string shown) {
		Relaunch(delegate {
			PreferencesManager.SetHeart(1);
			PreferencesManager.SetHeartItemState(true);
			PreferencesManager.SetItemEndTime(DateTime.Now + TimeSpan.FromSeconds(secondsLeft));
		});
		Assert.Equal(2, StaticManager.sunlightitem);
		// While an item runs, the heart count shows ^ instead of the stored count of 1.
		Assert.Equal("^", Status().heartText.text);
		// The check covers only the start, because about 12 s of splash pass first. For example
		// 3612 s becomes about 3600 s, which reads 01:00:0 followed by seconds.
		Assert.StartsWith(shown, Status().heartTimer.text);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ExpiredHeartItemRefillsTheHearts() {
		Relaunch(delegate {
			PreferencesManager.SetHeart(1);
			PreferencesManager.SetHeartItemState(true);
			PreferencesManager.SetItemEndTime(DateTime.Now + TimeSpan.FromSeconds(20));
		});
		// 20 s less the roughly 12 s of splash leaves about 8 s, so the countdown switches to
		// hh:mm:ss once less than a day remains.
		Assert.Matches("^00:00:0[5-9]$", Status().heartTimer.text);
		World.Play("wait 10");
		Assert.Equal(5, PreferencesManager.GetHeart());
		Assert.Equal("FULL", Status().heartTimer.text);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void UnlimitedItemShowsUnlimited() {
		Relaunch(delegate { PreferencesManager.SetHeartPerItemState(true); });
		Assert.Equal("^", Status().heartText.text);
		Assert.Equal("UNLIMITED", Status().heartTimer.text);
		World.Play("press Level1", "wait 4");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		// Starting a level under the unlimited item spends no heart.
		Assert.Equal(5, PreferencesManager.GetHeart());
	}

	// Totals count positive scores only; a paid level with no score is -2.
	[Fact]
	public void StarTotalSkipsTheMarkers() {
		Relaunch(delegate {
			Scores(1, 3, 3);
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(4), 0);
			PreferencesManager.SetLevelPayment(4, true);
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(5), 2);
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(6), 0);
		});
		// The entries are levels 3 to 7. Paid level 4 with score 0 reads -2, level 6 keeps its 0,
		// and level 7, which comes after a level that is open but not cleared, reads -1.
		Assert.Equal(new int[] { 3, -2, 2, 0, -1 }, new int[] { StaticManager.levelscore[3], StaticManager.levelscore[4], StaticManager.levelscore[5], StaticManager.levelscore[6], StaticManager.levelscore[7] });
		// Only positive scores are added: 3 + 3 + 3 + 2 = 11.
		Assert.Equal(11, StaticManager.star);
		Assert.Equal("11", Status().starText.text);

		// each level drawn from its score
		Assert.Equal("stage_clear", World.Sprite("Level1/Frame"));
		Assert.Equal(3, Program.Find("Level1").GetComponent<Level>().starCount);
		Assert.Equal("star", World.Sprite("Level5/Star2"));
		Assert.Equal("star_dead", World.Sprite("Level5/Star3"));
		Assert.Equal("stage_defense", World.Sprite("Level4/Frame"));
		Assert.Equal("stage_unclear", World.Sprite("Level6/Frame"));
		Assert.NotNull(Program.Find("Level6/Cover"));
		Assert.NotNull(Program.Find("Level7/Lock"));
		// Level 7 shows its Lock but its button stays enabled; pressing it below does not leave
		// the scene. Level 16 in the next chapter is disabled.
		Assert.True(Program.Find("Level7").GetComponent<UIButton>().isEnabled);
		Assert.False(Program.Find("Level16").GetComponent<UIButton>().isEnabled);

		// a blocked level does nothing, an open one loads
		World.Play("press Level7");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		World.Play("press Level3");
		Assert.Equal("Temp_Loading", Application.loadedLevelName);
		// The map path is read from the window data that the loading scene left on top of the
		// stack.
		Assert.Equal("Maps/Galvovex/c1_3", World.Windows().Peek().GetValue("sMapPath"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void EveryStageLoadsItsMap() {
		World.ToStageSelection();
		// Each LoadLevel pushes a loading window, and Pop removes it, so the stack stays as it was
		// between levels. The map each level is given must then build game data that carries its
		// own index.
		for (int level = 1; level < StaticManager.maxlevel; level++) {
			World.Tagged<LevelSelection>("StageSelection").LoadLevel(level);
			WindowData loading = World.Windows().Pop();
			WindowData game = new LevelData((string)loading.GetValue("sMapPath"), level).LoadLevel();
			Assert.True(game != null, "level " + level);
			Assert.Equal(level, game.GetValue("iLevelIndex"));
		}
	}

	[Fact]
	public void LevelLoadShowsATipUntilTheScreenFadesIn() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 0.2");
		Assert.Equal(World.Text("tip_title"), Program.Find("Tip/TipTitle").GetComponent<UILabel>().text);
		Assert.NotEqual("", Program.Find("Tip/TipText").GetComponent<UILabel>().text);
		World.Play("wait 2");
		Assert.Null(Program.Find("Tip"));
		// A final alpha of 0 on Loading means the fade-in has finished by the time the tip is
		// gone.
		Assert.Equal(0f, Program.Find("Loading").GetComponent<UISprite>().finalAlpha);
	}

	[Fact]
	public void NoHeartsAsksToBuyThenOpensTheShop() {
		Relaunch(delegate { PreferencesManager.SetHeart(0); });
		World.Play("press Level1");
		// With no hearts, pressing a level opens a dialog instead of loading the level.
		Assert.StartsWith("You have no hearts left.", World.Message("YesNoDialog"));
		World.Play("press Yes", "wait 2");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		// Answering Yes keeps stage selection open and shows the shop, found by its first item.
		Assert.NotNull(Program.Find("Item1"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void FirstStageSelectionShowsTheGuideOnce() {
		// each step shows its message and its hand
		World.Launch();
		// After the splash, each Back moves the guide on by one step, so after two presses it is
		// on its third message and hand.
		World.Play("wait 12", "press Back", "press Back");
		Assert.NotNull(Program.Find("UITutorial/Message3"));
		Assert.NotNull(Program.Find("UITutorial/Hand3"));
		Assert.Null(Program.Find("UITutorial/Hand2"));
		World.Play("press Back", "press Later", "wait 1");
		// Later closes the guide and stores it as done, and the next launch reads that, so the
		// guide is not shown again.
		Assert.True(PreferencesManager.GetUITutorial());
		Assert.Null(Program.Find("UITutorial"));
		World.Launch(false);
		World.Play("wait 12");
		Assert.Null(Program.Find("UITutorial"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void SkillUnlockShowsAfterLevelTwo() {
		Relaunch(delegate {
			Scores(1, 2, 3);
			PreferencesManager.SetLastPlayLevel(2);
		});
		// Stars on levels 1 and 2 with level 2 last played bring up the unlock. Confirming it is
		// stored, so the next launch does not show it again.
		Assert.NotNull(Program.Find("SkillUnlockDialog"));
		Assert.True(PreferencesManager.GetSkillConfirm("Galvovex_2"));
		World.Launch(false);
		World.Play("wait 12");
		Assert.Null(Program.Find("SkillUnlockDialog"));
	}

	[Fact]
	public void ReviewPromptRewardsOnReturn() {
		Relaunch(delegate {
			Scores(1, 10, 2);
			PreferencesManager.SetLastPlayLevel(10);
		});
		// With ten levels scored and level 10 last played, a review prompt comes up, and Yes opens
		// one URL.
		World.Play("press Yes");
		Assert.Single(Host.OpenedUrls);
		Host.ApplicationPause(true);
		// The pause and resume pair is the return from the opened page, and it grants the reward
		// of 100 coins.
		Host.ApplicationPause(false);
		World.Play("wait 2");
		Assert.True(PreferencesManager.GetReview());
		Assert.Equal(100, PreferencesManager.GetSunlight());
		Assert.Equal("100", Status().coinText.text);
		Assert.NotNull(Program.Find("RewardDialog"));
		Assert.Equal(0, Host.ErrorCount);
	}

	// A finished chapter opens the next once the stars reach its gate; short of them, the gate
	// offers the purchase (answered unpaid here).
	[Theory]
	[InlineData(1, 30, true)]
	[InlineData(1, 29, false)]
	[InlineData(2, 65, true)]
	[InlineData(3, 110, true)]
	[InlineData(6, 260, true)]
	public void ChapterGateOpensByStars(int chapter, int stars, bool opens) {
		Relaunch(delegate {
			int levels = chapter * 15;
			for (int i = 1; i <= levels; i++)
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i), stars / levels + (i <= stars % levels ? 1 : 0));
			// Earlier chapters are marked open, so only this chapter's gate is tested.
			for (int c = 1; c < chapter; c++) PreferencesManager.SetRock(c, true);
			PreferencesManager.SetLastPlayLevel(levels);
		});
		Assert.Equal(stars, StaticManager.star);
		World.Play("wait 8");
		Assert.Equal(opens, PreferencesManager.GetRock(chapter));
		Level next = Program.Find("Level" + (chapter * 15 + 1)).GetComponent<Level>();
		Assert.Equal(opens ? Level.State.OPEN : Level.State.LOCK, next.state);
		if (!opens) {
			Assert.Contains("Open it now with a purchase?", World.Message("YesNoDialog"));
			World.Play("press Yes", "wait 1");
			// Yes with no payment completed leaves the chapter closed.
			Assert.False(PreferencesManager.GetRock(chapter));
		}
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void PaidChapterOpensTheSameWay() {
		Relaunch(delegate {
			Scores(1, 15, 1);
			PreferencesManager.SetLastPlayLevel(14);
		});
		World.Play("press Chapter1/Next");
		Assert.Contains("Open it now with a purchase?", World.Message("YesNoDialog"));
		World.Play("press Yes");
		// With only 15 stars, the star gate cannot open chapter 1. The PaymentSuccess message sent
		// to the ChapterData object opens it the same way the gate would.
		GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess", 1);
		World.Play("wait 8");
		Assert.True(PreferencesManager.GetRock(1));
		Assert.Equal(Level.State.OPEN, Program.Find("Level16").GetComponent<Level>().state);
		// The first level of the new chapter opens unscored, at 0.
		Assert.Equal(0, StaticManager.levelscore[16]);
		Assert.Equal(0, Host.ErrorCount);
	}
}
