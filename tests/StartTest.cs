/*
 * Plays a scripted run of level one from stage selection, with presses, drags and a swipe, then
 * checks that the clear panel appears and no errors were logged.
 */
using UnityEngine;
using Xunit;

public class StartTest {
	[Fact]
	public void ExampleInputPlaysLevelOneToItsClearPanel() {
		World.ToStageSelection();
		Assert.Equal("StageSelection", Application.loadedLevelName);
		World.Play("press Level1", "wait 4", "press Bubble", "wait 1", "drag 1 2", "wait 3", "press AnchorCenter/Bubble", "wait 1",
			"drag 2 4", "wait 4", "swipe 0.6 1.9 0.6 0.3", "wait 3");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
		Assert.NotNull(Program.Find("StageClear"));
		Assert.Equal(0, Host.ErrorCount);
	}
}
