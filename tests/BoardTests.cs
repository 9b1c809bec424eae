using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The board (issue 5) on the shipped levels, opened from stage selection as a Level button does
/// (LevelSelection.LoadLevel, Temp_Loading, Game_Type_01), played with the example's commands.
/// Level 1: tutorial; 2: a wall between cell 1 and the enemy 4; 3: king 5; 4: defence.
/// </summary>
public class BoardTests {

	static GameBoard Open(int level) {
		World.Open(level);
		// level 3 grants free skill uses with a dialog that holds the start
		if (level == 3) World.Play("press Ok", "wait 0.5");
		return World.Tagged<GameBoard>("GameBoard");
	}

	static ActiveCell Active(int tID) { return (ActiveCell)Program.Hole(tID.ToString()); }

	static Tentacler Out(int from, int to) { return Active(from).GetTentaclerTargetTo(World.Cell(to)); }

	// No seeds grow on the cell from now on, so counts can be compared exactly.
	static void Freeze(params int[] tIDs) {
		foreach (int tID in tIDs) Active(tID).seedUpMuliplyer = 10000f;
	}

	// An enemy cell whose AI stays out of the way.
	static void Still(int tID) { World.Cell(tID).GetComponent<CellAI>().ai = null; }

	static bool Shown(string panel) { return Program.Find(panel) != null; }

	// ---- jobs ----

	[Fact]
	public void DragToANeutralCellSendsATentacleThatLinksAndTakesIt() {
		Open(2);
		World.Play("drag 1 2");
		Tentacler t = Out(1, 2);
		Assert.Equal(Tentacler.State.LINKING, t.state);
		Assert.True(t.seed > 0);
		Assert.True(World.Until(() => t.state == Tentacler.State.LINKED, 2f));
		Assert.True(World.Until(() => World.Cell(2).tribe == CellBase.Tribe.GALVOVEX, 2f));
		Assert.IsType<ActiveCell>(World.Cell(2));
		Assert.Equal("Touchable", World.Cell(2).gameObject.tag);
		// the tentacle goes on feeding the cell it took
		Assert.Same(World.Cell(2), t.target);
		Assert.Equal(Tentacler.State.LINKED, t.state);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void AnAttackTakesAnEnemyCellAndASupplyFeedsAnAlly() {
		Open(4);
		Still(4);
		Still(5);
		Active(1).seed = 60;
		int ally = World.Cell(2).seed;
		World.Play("drag 1 2", "wait 2");
		Assert.Equal(Tentacler.State.LINKED, Out(1, 2).state);
		// 2 s of its own growth give 2 seeds; the supply gives many more
		Assert.True(World.Cell(2).seed - ally > 8);
		World.Play("drag 2 4");
		Assert.True(World.Until(() => World.Cell(4).tribe == CellBase.Tribe.GALVOVEX, 6f));
		Assert.Equal(CellBase.Tribe.TELLATOR, World.Cell(5).tribe);
		Assert.False(Shown("StageClear"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ASwipeAcrossATentacleSendsTheFrontIntoTheTargetAndTheRestBack() {
		Open(2);
		Still(4);
		Active(1).seed = 60;
		World.Play("drag 1 2");
		Assert.True(World.Until(() => World.Cell(2).tribe == CellBase.Tribe.GALVOVEX, 4f));
		World.Play("wait 0.5");
		Freeze(1, 2);
		Tentacler t = Out(1, 2);
		// across the middle of 1 (-3.5, -1) -> 2 (-2, 1.5); the trail shows while the pointer moves
		Renderer trail = Program.Find("MouseCut").GetComponent<Renderer>();
		Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(-2.2f, -0.1f, 0f)), to = Camera.main.WorldToScreenPoint(new Vector3(-3.3f, 0.6f, 0f));
		Host.PointerDown(from);
		Host.PointerMove(to);
		Host.Step(World.Frame);
		Assert.False(trail.enabled);
		Host.Step(World.Frame);
		Assert.True(trail.enabled);
		Host.PointerUp(to);
		World.Play("wait 0.2");
		Assert.False(trail.enabled);
		Assert.Equal(Tentacler.State.SPREADING, t.state);
		int source = World.Cell(1).seed, target = World.Cell(2).seed;
		int back = t.tentaclers[0].coreList.Count, front = t.tentaclers[1].coreList.Count;
		Assert.True(back > 0 && front > 0);
		Assert.True(World.Until(() => t.state == Tentacler.State.IDLE, 3f));
		Assert.Equal(target + front, World.Cell(2).seed);
		Assert.Equal(source + back, World.Cell(1).seed);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void ReturningGivesTheSeedsBack() {
		Open(2);
		Freeze(1);
		int seed = World.Cell(1).seed;
		World.Play("drag 1 2");
		Tentacler t = Out(1, 2);
		// the seeds it grows on are paid by its source, one for each seed distance
		Assert.Equal(seed, World.Cell(1).seed + t.seed);
		Assert.Equal(Mathf.CeilToInt(t.distance / t.seedDistance), t.seed);
		World.Cell(1).GetComponent<CellAI>().SetReturn(t);
		Assert.True(World.Until(() => t.state == Tentacler.State.IDLE, 2f));
		Assert.Equal(seed, World.Cell(1).seed);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void AWallMakesACellUnreachable() {
		GameBoard board = Open(2);
		Assert.False(board.IsRechable(World.Cell(1), World.Cell(4)));
		Assert.True(board.IsRechable(World.Cell(1), World.Cell(2)));
		int seed = World.Cell(1).seed;
		World.Play("drag 1 4");
		Assert.Equal(0, Active(1).GetBusyTentaclerCount());
		Assert.True(World.Cell(1).seed >= seed);
	}

	[Fact]
	public void TakingTheLastEnemyCellShowsSuccess() {
		Open(2);
		Still(4);
		Active(1).seed = 80;
		World.Play("drag 1 2");
		Assert.True(World.Until(() => World.Cell(2).tribe == CellBase.Tribe.GALVOVEX, 4f));
		World.Play("wait 2", "drag 2 4");
		Assert.True(World.Until(() => Shown("StageClear"), 10f));
		Assert.Equal(CellBase.Tribe.GALVOVEX, World.Cell(4).tribe);
		Assert.False(Shown("StageFailed"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void LosingTheLastOwnCellShowsFail() {
		Open(3);
		Still(4);
		Active(4).seed = 200;
		World.Cell(4).GetComponent<CellAI>().SetTarget(World.Cell(4), World.Cell(1));
		Assert.True(World.Until(() => Shown("StageFailed"), 15f));
		Assert.Equal(CellBase.Tribe.PEEPEE, World.Cell(1).tribe);
		Assert.False(Shown("StageClear"));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void TakingTheKingEndsTheLevel() {
		Open(3);
		Still(4);
		Still(5);
		Active(1).seed = 90;
		World.Play("drag 1 5");
		Assert.True(World.Until(() => Shown("StageClear"), 10f));
		Assert.Equal(CellBase.Tribe.GALVOVEX, World.Cell(5).tribe);
		// another enemy cell is still there: the king alone ended the level
		Assert.Equal(CellBase.Tribe.PEEPEE, World.Cell(4).tribe);
		Assert.Equal(0, Host.ErrorCount);
	}

	// ---- the rules the board rests on ----

	[Theory]
	[InlineData(1, 3.5f, 3)]	// the default period, 1 s
	[InlineData(4, 6f, 2)]		// the map's eventInterval, 2.5 s
	public void SeedsGrowEveryPeriod(int tID, float seconds, int grown) {
		Open(2);
		Still(4);
		ActiveCell cell = Active(tID);
		cell.seedUpTimeSum = 0f;
		int seed = cell.seed;
		Host.Run(seconds, World.Frame);
		Assert.Equal(seed + grown, cell.seed);
	}

	[Theory]
	[InlineData(14, 1, 0.95f)]
	[InlineData(15, 2, 1.2f)]
	[InlineData(40, 3, 1.35f)]
	public void TheLevelFollowsTheSeedsAndAllowsAsManyTentacles(int seed, int level, float size) {
		Open(2);
		Freeze(1);
		Active(1).seed = seed;
		World.Play("wait 0.1");
		Assert.Equal(level, Active(1).level);
		Assert.Equal(size, Active(1).transform.Find("Image").localScale.x, 3);
		Assert.Equal(level, Active(1).GetAvailableTentaclerCount());
		Assert.True(Active(1).SendTentacler(World.Cell(2)));
		Assert.Equal(level > 1, Active(1).SendTentacler(World.Cell(3)));
	}

	[Fact]
	public void TentaclesOfTwoTribesBetweenTheSameCellsLockInTheMiddle() {
		Open(3);
		Still(4);
		Active(1).seed = 60;
		Active(4).seed = 60;
		World.Play("drag 1 4");
		World.Cell(4).GetComponent<CellAI>().SetTarget(World.Cell(4), World.Cell(1));
		Tentacler mine = Out(1, 4), theirs = Out(4, 1);
		Assert.True(World.Until(() => mine.state == Tentacler.State.LOCKED && theirs.state == Tentacler.State.LOCKED, 5f));
		Assert.Equal(mine.fullDistance / 2, mine.distance, 3);
		Assert.Equal(theirs.fullDistance / 2, theirs.distance, 3);
		// held there: neither tip reaches the other cell
		World.Play("wait 1");
		Assert.Equal(Tentacler.State.LOCKED, mine.state);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void SeedsAreKeptAlongALinkedTentacle() {
		Open(4);
		Still(4);
		Still(5);
		Freeze(1, 2);
		int total = World.Cell(1).seed + World.Cell(2).seed;
		World.Play("drag 1 2");
		Tentacler t = Out(1, 2);
		for (int i = 0; i < 60; i++) {
			Host.Step(World.Frame);
			Assert.Equal(total, World.Cell(1).seed + World.Cell(2).seed + t.seed);
		}
		Assert.Equal(Tentacler.State.LINKED, t.state);
		Assert.True(World.Cell(2).seed > total / 2);
	}
}
