/*
 * Plays levels from stage selection through the start sequence, timer, pause menu, tutorial
 * bubbles and dialogs to the success and fail panels, and checks hearts, coins, stars, best times
 * and the skip, gift and skill rewards. Open first marks the level as unlocked, then loads it
 * through the StageSelection object, so every test begins in stage selection. End sends the
 * GameManager the message that the board sends on a win or loss. ShowClear builds the clear panel
 * itself with chosen results, so scoring can be checked without playing the level through.
 */
using UnityEngine;
using Xunit;

// A level from its start to its result panels, and the rules they rest on.
public class LevelFlowTests {

	static Timer Clock() {
		// The Timer is looked up on each call because a replay reloads the scene and replaces it.
		return Program.Find("Timer").GetComponent<Timer>();
	}

	// Opens a level from stage selection as its button does, after opening it as a clear does.
	static void Open(int level) {
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level), 0);
		// The stored score and the in-memory copy are both set to 0, because the in-memory scores
		// are loaded only at start and would not pick up the new stored value.
		StaticManager.levelscore[level] = 0;
		World.Tagged<LevelSelection>("StageSelection").LoadLevel(level);
		// Half a second is enough for the loading scene to take over.
		World.Play("wait 0.5");
	}

	// The messages GameBoard sends when the level is won or lost.
	static void End(string message) {
		GameObject.FindGameObjectWithTag("GameManager").SendMessage(message);
		World.Play("wait 5");
	}

	// The result panel as GameManager shows it: time, the player's seeds, all seeds, level.
	static void ShowClear(int time, int seeds, int allSeeds, int level) {
		// The score ranges come from the LevelData of the window on top of the stack, so a level's
		// window must be current.
		LevelData data = (LevelData)World.Windows().Peek().GetValue("LevelData");
		GameObject clear = (GameObject)Object.Instantiate(Scenes.StageClearPanel);
		// ShowContents takes its values in this order: time in hundredths, the player's seeds, all
		// seeds, level index and the score ranges.
		clear.SendMessage("ShowContents", new object[] { time, seeds, allSeeds, level, data.scoreGapList });
		World.Play("wait 1");
	}

	static void AssertSays(string key) {
		Assert.Equal(World.Text(key), World.Message("Panel"));
	}

	[Fact]
	public void StartUsesAHeartAndPlaysTheSequenceBeforeTheGame() {
		World.ToStageSelection();
		Open(2);
		// Opening the level spends one of five hearts and records level 2 as the last played.
		Assert.Equal(4, PreferencesManager.GetHeart());
		Assert.Equal(2, PreferencesManager.GetLastPlayLevel());
		Assert.Equal("font3_02", World.Sprite("GameStartMessage/Index1"));
		World.Play("wait 2");
		// For the first 2 s the start message runs while the clock stays at 0 and the board has
		// not started.
		Assert.Equal(0, Clock().time);
		Assert.False(World.Tagged<GameBoard>("GameBoard").onStart);
		Assert.NotNull(Program.Find("GameStartMessage"));
		World.Play("wait 2");
		Assert.Null(Program.Find("GameStartMessage"));
		Assert.True(World.Tagged<GameBoard>("GameBoard").onStart);
		// The clock counts hundredths, so 50 to 150 is about 0.5 to 1.5 s of play.
		Assert.InRange(Clock().time, 50, 150);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void LevelThreeGivesFreeLightningOnceWithADialog() {
		World.ToStageSelection();
		Open(3);
		World.Play("wait 4");
		AssertSays("for_skill_tutorial1");
		// The dialog holds the clock at 0 until Ok is pressed, while the 10 free uses are already
		// granted.
		Assert.Equal(10, StaticManager.skill1);
		Assert.Equal(0, Clock().time);
		World.Play("press Ok", "wait 1");
		Assert.True(Clock().time > 0);

		World.Play("press Pause", "press Exit", "wait 2");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Open(3);
		World.Play("wait 4");
		// The second start skips the dialog and leaves the count at 10, so the gift is given only
		// once.
		Assert.Null(Program.Find("OkDialog"));
		Assert.Equal(10, StaticManager.skill1);
		Assert.True(Clock().time > 0);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TimerCountsHundredthsAndFadesTheFirstStarAtItsTime() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 4", "press Bubble", "wait 20");
		Assert.Equal(Utils.TimeToString(Clock().time), Program.Find("TimerNormal/Time").GetComponent<UILabel>().text);
		// 20 s is 2000 hundredths; the range allows 0.5 s either way.
		Assert.InRange(Clock().time, 1950, 2050);
		Assert.Equal("", World.Sprite("TimerNormal/Star1"));
		World.Play("wait 11");
		// About 31 s have now passed, beyond level 1's 30 s limit for three stars, so the first
		// star has faded and the second has not yet.
		Assert.Equal("time_starDeath_05", World.Sprite("TimerNormal/Star1"));
		Assert.Equal("", World.Sprite("TimerNormal/Star2"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void DefenceSliderRunsDownAndTheEndOfMissionTimeClearsTheLevel() {
		World.ToStageSelection();
		Open(4);
		World.Play("wait 3", "wait 22.5");
		Assert.Null(Program.Find("Timer/TimerNormal"));
		// The slider sits near half after 22.5 s of play, and the further 25 s take the mission to
		// its end.
		Assert.InRange(Program.Find("TimerDefence/Slider").GetComponent<UISlider>().value, 0.45f, 0.55f);
		World.Play("wait 25");
		Assert.NotNull(Program.Find("StageClear"));
		// A defence clear shows its result as a percentage rather than a time.
		Assert.EndsWith(" %", Program.Find("StageClear/Time").GetComponent<UILabel>().text);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void PauseStopsAndResumesReplayAndExitCountAFailureAndSoundToggles() {
		World.ToStageSelection();
		Open(2);
		World.Play("wait 4", "press Pause", "wait 1");
		int time = Clock().time;
		World.Play("wait 1");
		// The clock stays the same over a second spent paused.
		Assert.Equal(time, Clock().time);
		Assert.True(Program.Find("PausePanel").GetComponent<PausePanel>().PanelOpen);
		// the cut's sound source holds a clip but is not playing
		AudioSource idle = ((CutAnimation)Object.FindObjectOfType(typeof(CutAnimation))).audio;
		// Giving the idle source a clip checks that turning sound back on and resuming does not
		// start it playing.
		idle.clip = new AudioClip();
		World.Play("press Sound");
		Assert.Equal("setting-play_sound-off", World.Sprite("PanelBack/Sound"));
		Assert.False(PreferencesManager.GetBackgroundMusic());
		World.Play("press Sound", "press Resume", "wait 1");
		Assert.True(PreferencesManager.GetBackgroundMusic());
		Assert.False(idle.isPlaying);
		Assert.True(Clock().time > time);

		World.Play("press Pause", "press Replay", "wait 2");
		// A replay counts as a failure, spends another heart and starts the clock again from 0.
		Assert.Equal(1, StaticManager.failedcount[2]);
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		Assert.Equal(3, PreferencesManager.GetHeart());
		Assert.Equal(0, Clock().time);
		World.Play("wait 4", "press Pause", "press Exit", "wait 2");
		Assert.Equal(2, StaticManager.failedcount[2]);
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void LevelTwentyFourOffersItsSkipForHundredCoinsAfterAFailure() {
		World.ToStageSelection();
		Open(24);
		World.Play("wait 4", "press Pause", "press Exit");
		// The skip is not offered after the first failure; the second exit brings it up.
		Assert.Null(Program.Find("YesNoDialog"));
		World.Play("wait 2");
		Open(24);
		World.Play("wait 4", "press Pause", "press Exit");
		AssertSays("level24_skip");
		World.Play("press Yes");
		// Yes without 100 coins brings up the no-money message instead.
		AssertSays("Next_button_Payment_Nomoney");

		// asked once a panel: a replay is free and makes a new panel
		World.Play("press Ok", "press Replay", "wait 2");
		Assert.Equal(2, StaticManager.failedcount[24]);
		StaticManager.failedcount[24] = 4;
		// 130 coins cover the 100 the skip costs, which leaves the 30 checked below. The skip also
		// opens level 25 and marks level 24 as paid.
		PreferencesManager.SetSunlight(130);
		World.Play("wait 4", "press Pause", "press Exit", "press Yes", "wait 2");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Assert.Equal(30, StaticManager.coin);
		Assert.Equal(0, StaticManager.levelscore[25]);
		Assert.True(PreferencesManager.GetLevelPayment(24));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ClearShowsStarsCoinsAndBestTimeAndOpensTheNextLevel() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 4", "press Bubble", "wait 1", "drag 1 2", "wait 3", "press AnchorCenter/Bubble", "wait 1",
			"drag 2 4", "wait 4", "swipe 0.6 1.9 0.6 0.3", "wait 8");
		string time = Program.Find("StageClear/Time").GetComponent<UILabel>().text;
		Assert.Equal(time, Program.Find("StageClear/BestTime").GetComponent<UILabel>().text);
		Assert.Equal(3, PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(1)));
		Assert.Equal("10", Program.Find("StageClear/Coins").GetComponent<UILabel>().text);
		Assert.Equal(10, StaticManager.coin);
		// Clearing level 1 opens level 2 with score 0.
		Assert.Equal(0, StaticManager.levelscore[2]);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void SuccessPanelGivesItsGiftsThenGoesNextReplaysAndExits() {
		World.ToStageSelection();
		Open(3);
		World.Play("wait 4", "press Ok", "wait 1");
		End("ShowSuccess");
		int coins = StaticManager.coin;
		World.Play("press Next", "wait 1");
		AssertSays("give_100_sunlight");
		// Next on level 3's success panel shows the gift dialog, and the coins go up by 50.
		Assert.Equal(coins + 50, StaticManager.coin);
		World.Play("press Ok", "wait 4");
		Assert.Equal(4, World.Windows().Peek().GetValue("iLevelIndex"));

		End("ShowSuccess");
		World.Play("press Replay", "wait 4");
		Assert.Equal(4, World.Windows().Peek().GetValue("iLevelIndex"));
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		End("ShowSuccess");
		World.Play("press Exit", "wait 1");
		Assert.Equal("StageSelection", Application.loadedLevelName);

		Open(30);
		World.Play("wait 4");
		End("ShowSuccess");
		World.Play("press Exit", "wait 1");
		AssertSays("skill_reward1");
		// Level 30's success adds 10 more uses of the first skill to the 10 given at level 3.
		Assert.Equal(20, StaticManager.skill1);
		World.Play("press Ok", "wait 1");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void FailedPanelSellsTheNextLevelForHundredCoins() {
		World.ToStageSelection();
		Open(3);
		World.Play("wait 4", "press Ok", "wait 1");
		End("ShowFail");
		World.Play("press Next");
		AssertSays("Next_button_Payment_Nomoney");
		PreferencesManager.SetSunlight(100);
		World.Play("wait 1", "press Next", "press Yes", "wait 1");
		// With exactly 100 coins, buying the next level spends all of them, opens level 4 and
		// loads it.
		Assert.Equal(0, StaticManager.coin);
		Assert.Equal(0, StaticManager.levelscore[4]);
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		Assert.Equal(4, World.Windows().Peek().GetValue("iLevelIndex"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TutorialBubblesPauseUntilClosedAndTheImageFollowsItsMessages() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 4");
		Assert.NotNull(Program.Find("AnchorCenter/Bubble"));
		int time = Clock().time;
		World.Play("wait 1");
		// The clock stays the same while a bubble is shown, and closing the bubble starts it
		// again.
		Assert.Equal(time, Clock().time);
		Assert.Null(Program.Find("TutorialLink"));
		World.Play("press Bubble", "wait 1");
		Assert.True(Clock().time > time);
		Assert.NotNull(Program.Find("AnchorLeft/Bubble"));
		Assert.True(Program.Find("TutorialLink").GetComponent<Animation>().isPlaying);
		World.Play("drag 1 2", "wait 3");
		// The drag completes the step, which removes the link animation and its bubble and brings
		// up the next centre bubble.
		Assert.Null(Program.Find("TutorialLink"));
		Assert.Null(Program.Find("AnchorLeft/Bubble"));
		Assert.NotNull(Program.Find("AnchorCenter/Bubble"));
		Assert.Equal(0, Host.ErrorCount);
	}

	// Level 1's ranges: 3 stars under 30 s, 2 under 60 s, 1 after. A first clear pays 6, 8 or 10
	// coins (9, 12, 15 above level 45), a replay 3 plus 2 a star gained (3 above 45).
	[Theory]
	[InlineData(1, 0, 2999, 3, 10)]
	[InlineData(1, 0, 3000, 2, 8)]
	[InlineData(1, 0, 6000, 1, 6)]
	[InlineData(1, 1, 1000, 3, 7)]
	[InlineData(1, 3, 5000, 3, 3)]
	[InlineData(46, 0, 1000, 3, 15)]
	[InlineData(46, 1, 4000, 2, 6)]
	public void ScoreGivesStarsAndCoinsByTheRewardTable(int level, int before, int time, int stars, int coins) {
		World.ToStageSelection();
		// Level 1 is loaded for every case, so the star ranges always come from its data, while
		// the level argument selects the score key and the coin rate.
		World.Play("press Level1", "wait 4");
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level), before);
		// The 1000 hundredths in the fourth case give three stars after one, so a replay pays 3 +
		// 2 × 2 = 7. In the last case level 46 goes from one star to two, which pays 3 + 3 = 6.
		ShowClear(time, 0, 1, level);
		Assert.Equal(stars, PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(level)));
		Assert.Equal(coins, StaticManager.coin);
	}

	// Normal levels keep the shortest time (0 is no record), defence levels the highest share.
	[Theory]
	[InlineData(1, 0, 2000, 2000)]
	[InlineData(1, 1500, 2000, 1500)]
	[InlineData(1, 2500, 2000, 2000)]
	[InlineData(4, 0, 60, 60)]
	[InlineData(4, 80, 60, 80)]
	public void BestTimeKeepsTheBetterRecord(int level, int best, int result, int kept) {
		World.ToStageSelection();
		Open(level);
		World.Play("wait 4");
		string key = LevelData.GetLevelSigniture(level);
		PreferencesManager.SetBestTime(key, best);
		// A defence level is passed time 0 and its share as seeds out of 100, so 60 stands for 60
		// %. Other levels are passed the result as time.
		ShowClear(level == 4 ? 0 : result, result, 100, level);
		Assert.Equal(kept, PreferencesManager.GetBestTime(key));
		// New Record is shown only when the kept value differs from the record set before.
		Assert.Equal(kept != best, Program.Find("StageClear/NewRecord") != null);
	}

	[Fact]
	public void LevelWithoutAMapGoesBackToStageSelection() {
		World.ToStageSelection();
		// every stage has its map: only one past the last has none
		World.Tagged<LevelSelection>("StageSelection").LoadLevel(StaticManager.maxlevel);
		World.Play("wait 1");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		// The failed load leaves only the StageSelection window on the stack and spends no heart.
		Assert.Equal("StageSelection", World.Windows().Pop().level);
		Assert.Null(World.Windows().Peek());
		Assert.Equal(5, PreferencesManager.GetHeart());
		Assert.Equal(0, Host.ErrorCount);
	}
}
