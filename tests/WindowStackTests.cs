using UnityEngine;
using Xunit;

/// <summary>
/// The window stack as the screens change, and the Facebook answers read as JSON by the game's
/// own callbacks.
/// </summary>
public class WindowStackTests {

	// GameBoard sends ShowFail when the player's last cell is gone.
	static void Fail() {
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowFail");
		World.Play("wait 2");
	}

	[Fact]
	public void FailReplayLoadsTheSameLevelAndExitLeavesOnlyStageSelection() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 1");
		WindowData game = World.Windows().Peek();
		Assert.Equal("Game_Type_01", game.level);
		Assert.IsType<LevelData>(game.GetValue("LevelData"));

		Fail();
		Assert.NotNull(Program.Find("StageFailed"));
		WindowData loading = World.Windows().Peek();
		Assert.Equal("Temp_Loading", loading.level);
		Assert.Equal("Maps/Galvovex/c1_1", loading.GetValue("sMapPath"));

		World.Play("press Replay", "wait 1");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		Assert.Equal(1, World.Windows().Peek().GetValue("iLevelIndex"));
		Assert.NotSame(game, World.Windows().Peek());
		World.Windows().Pop();
		Assert.Same(loading, World.Windows().Pop());
		Assert.Equal("StageSelection", World.Windows().Peek().level);
		World.Windows().Push(loading);
		World.Windows().Push(game);

		Fail();
		World.Play("press Exit", "wait 1");
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Assert.Equal("StageSelection", World.Windows().Pop().level);
		Assert.Null(World.Windows().Peek());
		Assert.Equal(0, Host.ErrorCount);
	}

	// Logged out, a failed level offers no share button; the share itself answers "cancelled"
	// through the sign-in stand-in, and an answer without it gives a heart.
	[Fact]
	public void ShareGivesAHeartUnlessTheAnswerSaysCancelled() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 1");
		Fail();
		Assert.Null(Program.Find("StageFailed/Facebook"));
		GameObject panel = Program.Find("StageFailed");
		int hearts = PreferencesManager.GetHeart();
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		panel.SendMessage("ButtonFacebookClick");
		Host.Reachability = NetworkReachability.NotReachable;
		Assert.Contains("Message Cancelled", World.Tagged<FacebookServerManager>("ServerManager").Received);
		Assert.True(PreferencesManager.GetFacebookReward(1));
		Assert.Equal(hearts, PreferencesManager.GetHeart());

		panel.SendMessage("FeedCallback", new FBResult("{\"id\":\"10_20\"}"));
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.NotNull(Program.Find("RewardDialog"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void InviteAnswerWithRequestAndRecipientsGivesAHeartUnlessCancelled() {
		World.ToStageSelection();
		GameObject panel = GameObject.FindGameObjectWithTag("PopupMenu");
		int hearts = PreferencesManager.GetHeart();

		panel.SendMessage("LogCallback", new FBResult("{\"cancelled\":\"true\",\"request\":\"7\",\"to\":[\"1\"]}"));
		Assert.Equal(hearts, PreferencesManager.GetHeart());
		Assert.Equal(0, PreferencesManager.GetInviteReward());

		panel.SendMessage("LogCallback", new FBResult("{\"request\":\"7\",\"to\":[\"100\",\"200\"]}"));
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.Equal(1, PreferencesManager.GetInviteReward());
		Assert.NotNull(Program.Find("RewardDialog"));

		// no request id: with no network the player is told so
		panel.SendMessage("LogCallback", new FBResult("{}"));
		Assert.NotNull(Program.Find("OkDialog"));
		Assert.Equal(hearts + 1, PreferencesManager.GetHeart());
		Assert.Equal(0, Host.ErrorCount);
	}
}
