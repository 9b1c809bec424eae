using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The window stack as the screens change, and the Facebook answers read as JSON by the game's
/// own callbacks.
/// </summary>
public class WindowStackTests {

	static WindowManager Windows() {
		return World.Tagged<WindowManager>("WindowManager");
	}

	// GameBoard sends ShowFail when the player's last cell is gone.
	static void Fail() {
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowFail");
		World.Play("wait 2");
	}

	[Fact]
	public void FailReplayLoadsTheSameLevelAndExitLeavesOnlyStageSelection() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 1");
		WindowData game = Windows().Peek();
		Assert.Equal("Game_Type_01", game.level);
		Assert.IsType<LevelData>(game.GetValue("LevelData"));

		Fail();
		Assert.NotNull(Program.Find("StageFailed"));
		WindowData loading = Windows().Peek();
		Assert.Equal("Temp_Loading", loading.level);
		Assert.Equal("Maps/Galvovex/c1_1", loading.GetValue("sMapPath"));

		World.Play("press Replay", "wait 1");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		Assert.Equal(1, Windows().Peek().GetValue("iLevelIndex"));
		Assert.NotSame(game, Windows().Peek());
		Windows().Pop();
		Assert.Same(loading, Windows().Pop());
		Assert.Equal("StageSelection", Windows().Peek().level);
		Windows().Push(loading);
		Windows().Push(game);

		Fail();
		World.Play("press Exit", "wait 1");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Assert.Equal("StageSelection", Windows().Pop().level);
		Assert.Null(Windows().Peek());
		Assert.Equal(0, Host.ErrorCount);
	}

	static void Answer(MonoBehaviour receiver, string callback, string json) {
		FacebookDelegate answer = (FacebookDelegate)Delegate.CreateDelegate(typeof(FacebookDelegate), receiver, callback);
		answer(new FBResult(json));
		World.Play("wait 1");
	}

	[Fact]
	public void ShareAnswerGivesAHeartUnlessCancelled() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 1");
		Fail();
		StageFailedPanel panel = Program.Find("StageFailed").GetComponent<StageFailedPanel>();
		int hearts = PreferencesManager.GetHeart();
		FacebookServerManager server = World.Tagged<FacebookServerManager>("ServerManager");

		Answer(panel, "FeedCallback", "{\"cancelled\":\"true\"}");
		Assert.Contains("Message Cancelled", server.Received);
		Assert.Equal(hearts, PreferencesManager.GetHeart());

		Answer(panel, "FeedCallback", "{\"id\":\"10_20\"}");
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.True(PreferencesManager.GetFacebookReward(1));
		Assert.NotNull(Program.Find("RewardDialog"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void InviteAnswerWithRequestAndRecipientsGivesAHeartUnlessCancelled() {
		World.ToStageSelection();
		OptionPanel panel = World.Tagged<OptionPanel>("PopupMenu");
		int hearts = PreferencesManager.GetHeart();

		Answer(panel, "LogCallback", "{\"cancelled\":\"true\",\"request\":\"7\",\"to\":[\"1\"]}");
		Assert.Equal(hearts, PreferencesManager.GetHeart());
		Assert.Equal(0, PreferencesManager.GetInviteReward());

		Answer(panel, "LogCallback", "{\"request\":\"7\",\"to\":[\"100\",\"200\"]}");
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.Equal(1, PreferencesManager.GetInviteReward());
		Assert.NotNull(Program.Find("RewardDialog"));

		// no request id: with no network the player is told so
		Answer(panel, "LogCallback", "{}");
		Assert.NotNull(Program.Find("OkDialog"));
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.Equal(0, Host.ErrorCount);
	}
}
