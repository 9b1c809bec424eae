using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The four skill buttons, from the press through GameItem's states, ItemManager and the target's
/// BuffManager to the effect. Level 3 opens lightning; level 46 (its own map: two player cells, a
/// neutral cell behind a wall, two enemy cells that neither grow nor move) opens all four.
/// </summary>
public class SkillTests {

	/// <summary>
	/// Progress as the game keeps it (the levels before cleared, the chapters before opened, this
	/// level open), read back by a restart; then the level from stage selection, and the OK of
	/// the free uses it grants on a first visit.
	/// </summary>
	static void ToLevel(int level, int coins) {
		World.ToStageSelection();
		for (int i = 1; i < level; i++) PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(i), 3);
		PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level), 0);
		for (int c = 1; c <= (level - 1) / 15; c++) PreferencesManager.SetRock(c, true);
		PreferencesManager.SetSunlight(coins);
		World.Launch(false);
		World.Play("wait 12", "press Level" + level, "wait 4", "press Ok");
		Assert.Equal("Game_Type_01", Application.loadedLevelName);
	}

	static GameItem Skill(int index) {
		return Program.Find("Skill" + index).GetComponent<GameItem>();
	}

	static void Tap(Component target) {
		Vector3 p = target.transform.position;
		World.Play(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	// Through its cooldown to READY.
	static void ReadyUp(int index) {
		for (int i = 0; i < 60 && Skill(index).state != States.READY; i++) World.Play("wait 0.5");
		Assert.Equal(States.READY, Skill(index).state);
	}

	[Theory]
	[InlineData(4, 30, 20)]
	[InlineData(5, 5, 1)]
	public void LightningTakesSeedsButNeverTheLastAndChargesSkillOnesPrice(int tID, int before, int after) {
		ToLevel(46, 10);
		ReadyUp(1);
		Assert.Equal(before, World.Cell(tID).seed);
		World.Play("press Skill1");
		Assert.Equal(States.LOCKON, Skill(1).state);
		Tap(World.Cell(tID));
		Assert.Equal(after, World.Cell(tID).seed);
		Assert.Equal(0, StaticManager.coin);
		Assert.Equal(0, PreferencesManager.GetSunlight());
		Assert.Equal("0", Program.Find("CoinText").GetComponent<UILabel>().text);
		// the use spent the last coins: the cooldown after it is the greyed one
		World.Play("wait 1.5");
		Assert.Equal(States.NO_MONEY_COOLING, Skill(1).state);
		Assert.False(Skill(1).GetComponent<UIButton>().isEnabled);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void AFreeUseGoesBeforeCoins() {
		// the first visit of level 3 grants ten free uses while the button's intro is held
		ToLevel(3, 0);
		ReadyUp(1);
		Assert.Equal(10, StaticManager.skill1);
		World.Play("press Skill1");
		Tap(World.Cell(4));
		Assert.Equal(States.USE, Skill(1).state);
		Assert.Equal(9, PreferencesManager.GetItem(1));
		Assert.Equal(0, StaticManager.coin);
		Assert.Equal("9", Skill(1).rewardlabel.text);
		World.Play("wait 1.5");
		Assert.Equal(States.COOLING, Skill(1).state);
		Assert.True(Skill(1).GetComponent<UIButton>().isEnabled);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TheHealerSpeedsThePlayersCellsForItsDurationThenStops() {
		ToLevel(46, 70);
		ReadyUp(2);
		World.Play("press Skill2");
		Assert.Equal(35, StaticManager.coin);
		// a second tap while the use plays, with coins for another, skips no cooldown
		World.Play("press Skill2");
		Assert.Equal(States.USE, Skill(2).state);
		World.Play("wait 1.5");
		Assert.Equal(States.COOLING, Skill(2).state);
		ActiveCell mine = (ActiveCell)World.Cell(1), theirs = (ActiveCell)World.Cell(4);
		Assert.Equal(0.5f, mine.seedUpMuliplyer);
		Assert.Equal(0.5f, ((ActiveCell)World.Cell(2)).seedUpMuliplyer);
		Assert.Equal(1f, theirs.seedUpMuliplyer);
		int seed = mine.seed;
		World.Play("wait 4");
		Assert.InRange(mine.seed - seed, 7, 9);
		World.Play("wait 6.5");
		Assert.Equal(1f, mine.seedUpMuliplyer);
		seed = mine.seed;
		World.Play("wait 4");
		Assert.InRange(mine.seed - seed, 3, 5);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TheRecyclerBreaksAWallSoTheCellsBehindItAreReachable() {
		ToLevel(46, 50);
		GameBoard board = World.Tagged<GameBoard>("GameBoard");
		GameObject wall = board.GetAllWalls()[0];
		Assert.False(board.IsRechable(World.Cell(2), World.Cell(3)));
		World.Play("drag 2 3");
		Assert.Equal(0, ((ActiveCell)World.Cell(2)).GetBusyTentaclerCount());
		ReadyUp(3);
		World.Play("press Skill3");
		Tap(wall.transform);
		Assert.Equal(0, StaticManager.coin);
		World.Play("wait 1.5");
		Assert.True(wall == null);
		Assert.True(board.IsRechable(World.Cell(2), World.Cell(3)));
		World.Play("drag 2 3");
		Assert.Same(World.Cell(3), ((ActiveCell)World.Cell(2)).GetTentaclerTargetTo(World.Cell(3)).target);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TheConverterTurnsACellGalvovexAndGameOverLocksEverySkill() {
		// the first visit of level 46 grants three free uses of the converter
		ToLevel(46, 0);
		ReadyUp(4);
		World.Play("press Skill4");
		Tap(World.Cell(4));
		Assert.Equal(CellBase.Tribe.GALVOVEX, World.Cell(4).tribe);
		Assert.Equal(2, StaticManager.skill4);
		// the last enemy falls: the level is won and every skill locks
		World.Play("drag 1 5", "wait 5");
		Assert.NotNull(Program.Find("StageClear"));
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(States.LOCK, Skill(i).state);
			Assert.False(Skill(i).GetComponent<UIButton>().isEnabled);
		}
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ASkillBelowItsUnlockLevelStaysLocked() {
		ToLevel(3, 1000);
		World.Play("press Skill2", "wait 10");
		for (int i = 2; i <= 4; i++) {
			Assert.Equal(States.LOCK, Skill(i).state);
			Assert.False(Skill(i).GetComponent<UIButton>().isEnabled);
			// the free uses' dialog rereads every button; a locked one shows no price
			Assert.False(Skill(i).pricego.activeSelf);
			Assert.False(Skill(i).rewardgo.activeSelf);
		}
		Assert.Equal(States.READY, Skill(1).state);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void WithTooFewCoinsASkillCoolsDownGreyedAndDisabled() {
		// 40 coins pay lightning (10) and the healer (35), not the recycler (50); the converter
		// has its free uses
		ToLevel(46, 40);
		World.Play("wait 1");
		Assert.Equal(States.COOLING, Skill(1).state);
		Assert.Equal(States.COOLING, Skill(2).state);
		Assert.Equal(States.NO_MONEY_COOLING, Skill(3).state);
		Assert.Equal(States.COOLING, Skill(4).state);
		World.Play("wait 20");
		Assert.Equal(States.NO_MONEY_COOLING, Skill(3).state);
		Assert.False(Skill(3).GetComponent<UIButton>().isEnabled);
		Assert.Equal(Color.gray, Skill(3).skillicon.color);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ASecondPressOnAnArmedSkillDisarmsIt() {
		ToLevel(3, 0);
		ReadyUp(1);
		World.Play("press Skill1", "press Skill1");
		Assert.Equal(States.READY, Skill(1).state);
		Assert.Equal((1 << 24) | (1 << 27), ((MouseInputManager)Object.FindObjectOfType(typeof(MouseInputManager))).layer.value);
		foreach (CellBase cell in World.Tagged<GameBoard>("GameBoard").GetAllCells())
			Assert.False(cell.GetComponent<BuffManager>().isOnSelecBuff);
		Tap(World.Cell(4));
		Assert.Equal(States.READY, Skill(1).state);
		Assert.Equal(10, StaticManager.skill1);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void WhileASkillIsArmedASwipeStillCutsATentacle() {
		ToLevel(3, 0);
		ReadyUp(1);
		World.Play("drag 1 3", "wait 2");
		Tentacler t = ((ActiveCell)World.Cell(1)).GetTentaclerTargetTo(World.Cell(3));
		Assert.Equal(Tentacler.State.LINKED, t.state);
		World.Play("press Skill1", "swipe -2.25 0.5 -2.25 -2");
		Assert.Equal(Tentacler.State.SPREADING, t.state);
		Assert.Equal(States.LOCKON, Skill(1).state);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void PausingDisarmsAnArmedSkill() {
		ToLevel(3, 0);
		ReadyUp(1);
		World.Play("press Skill1");
		Assert.True(World.Cell(4).GetComponent<BuffManager>().isOnSelecBuff);
		World.Play("press Pause", "wait 1", "press Resume", "wait 1");
		Assert.Equal(States.READY, Skill(1).state);
		Assert.False(World.Cell(4).GetComponent<BuffManager>().isOnSelecBuff);
		Assert.Equal((1 << 24) | (1 << 27), ((MouseInputManager)Object.FindObjectOfType(typeof(MouseInputManager))).layer.value);
		Assert.Equal(0, Host.ErrorCount);
	}
}
