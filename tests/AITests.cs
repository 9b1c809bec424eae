using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The computer opponents on the levels, driven by CellAI every timeRate seconds of play,
/// and the board queries and actions of CellAI that their rules rest on.
/// </summary>
public class AITests {

	// Play begins after the start sequence.
	static void Level(int level) {
		World.Open(level);
		World.Play("wait 1");
	}

	static CellAI AI(int tID) {
		return World.Cell(tID).GetComponent<CellAI>();
	}

	static List<Tentacler> Out(int tID) {
		return AI(tID).GetAllTentaclers(World.Cell(tID));
	}

	static int Target(Tentacler t) {
		return t.target.tID;
	}

	[Fact]
	public void Super01ThreatenedCellAnswersItsAttacker() {
		World.ToStageSelection();
		World.Play("press Level1", "wait 4", "press Bubble", "wait 1", "drag 1 2", "wait 3", "press AnchorCenter/Bubble", "wait 1");
		Assert.IsType<AI_Super_01>(AI(4).ai);
		Assert.Empty(Out(4));

		// its next turn comes once the attack has begun
		AI(4).timeRate = 100f;
		World.Play("drag 2 4");
		AI(4).timeRate = 1f;
		Assert.True(World.Until(delegate { return Out(4).Count > 0; }, 2f));
		Assert.Equal(2, Target(Out(4)[0]));
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void Super02TakesTheNearestNeutralCellItCanReachOnlyWhilePlaying() {
		Level(2);
		Assert.IsType<AI_Super_02>(AI(4).ai);
		Assert.InRange(AI(4).timeRate, 3f, 5f);
		// strong enough to reach cell 2, but paused: the AI takes no turn
		Assert.True(World.Until(delegate { return World.Cell(4).seed >= 24; }, 50f));
		World.Play("press Pause", "wait 30");
		Assert.Empty(Out(4));

		World.Play("press Resume");
		// cell 3 is nearer, but behind the wall
		Assert.True(World.Until(delegate { return Out(4).Count > 0; }, 6f));
		Assert.Equal(2, Target(Out(4)[0]));
		Assert.True(World.Until(delegate { return World.Cell(2).tribe == CellBase.Tribe.PEEPEE; }, 5f));
		Assert.Equal(CellBase.Tribe.NEUTRALITY, World.Cell(3).tribe);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void Super03CellWithNoSeedsDrawsItsTentaclesBack() {
		Level(3);
		World.Play("press Ok");
		Assert.IsType<AI_Super_03>(AI(5).ai);
		// the king supplies its ally until it has no seeds left
		Assert.True(World.Until(delegate { return Out(5).Count > 0 && Out(5)[0].state == Tentacler.State.LINKED; }, 10f));
		Tentacler supply = Out(5)[0];
		Assert.Equal(4, Target(supply));
		Assert.True(World.Until(delegate { return World.Cell(5).seed == 0; }, 5f));

		Assert.True(World.Until(delegate { return Out(5).Count == 0; }, 5.5f));
		Assert.Equal(Tentacler.State.RETURNING, supply.state);
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void Tellator02StrongCellTakesTheNeutralCell() {
		Level(4);
		Assert.IsType<AI_Tellator_02>(AI(4).ai);
		Assert.True(World.Until(delegate { return Out(4).Count > 0; }, 15f));
		Assert.Equal(3, Target(Out(4)[0]));
		Assert.Empty(Out(5));

		Assert.True(World.Until(delegate { return World.Cell(3).tribe == CellBase.Tribe.TELLATOR; }, 5f));
		// the taken cell plays by its taker's rules, its turns drawn from the level's AI delay
		CellAI taken = AI(3);
		Assert.IsType<AI_Tellator_02>(taken.ai);
		Assert.InRange(taken.timeRate, 3f, 5f);
		Assert.Equal(0, Host.ErrorCount);
	}

	// Level 5: cell 4 at (-3.5, -1); neutral cell 3 is 2.83 away, neutral cell 2 4.47 away. Each
	// rule trims a linked tentacle to a neutral cell, and leaves one still growing.
	[Theory]
	[InlineData(typeof(AI_Super_01))]
	[InlineData(typeof(AI_Super_02))]
	[InlineData(typeof(AI_Super_03))]
	public void StrongCellTrimsItsLinkedTentacleToANeutralCellNotTheGrowingOne(Type rules) {
		Level(5);
		CellAI ai = AI(4);
		ai.ai = (IAIBase)Activator.CreateInstance(rules);
		ai.timeRate = 1000f;
		World.Cell(4).seed = 50;
		Host.Step(World.Frame);
		ai.SetTarget(World.Cell(4), World.Cell(2));
		ai.SetTarget(World.Cell(4), World.Cell(3));
		Tentacler growing = ai.GetTentacler(World.Cell(4), World.Cell(2));
		Tentacler linked = ai.GetTentacler(World.Cell(4), World.Cell(3));
		Assert.True(World.Until(delegate { return linked.state == Tentacler.State.LINKED; }, 3f));
		Assert.Equal(Tentacler.State.LINKING, growing.state);

		// the first tentacle in its list is the growing one
		ai.timeRate = 0f;
		Host.Step(World.Frame);
		Assert.Equal(Tentacler.State.SPREADING, linked.state);
		Assert.Equal(Tentacler.State.LINKING, growing.state);
		Assert.Equal(0, Host.ErrorCount);
	}

	// Level 2: cell 4 at (3.5, 0.5); neutral cell 2 is 5.59 away, neutral cell 3 4.74 away behind
	// the wall.
	[Theory]
	[InlineData(5f, new int[0])]
	[InlineData(6f, new[] { 2 })]
	public void ReachWithinBudgetAndPastNoWall(float budget, int[] reached) {
		Level(2);
		CellAI ai = AI(4);
		List<CellBase> cells = ai.FilterReachable(World.Cell(4), ai.GetAllNeuCells(), budget);
		Assert.Equal(reached, cells.ConvertAll(delegate(CellBase c) { return c.tID; }).ToArray());
	}

	[Fact]
	public void RiskRisesWithAttackAndFallsWithSupply() {
		Level(4);
		World.Play("drag 1 3", "drag 2 1");
		CellAI ai = AI(1);
		Assert.True(ai.GetRisk(World.Cell(3)) > 0f);
		Assert.True(ai.GetRisk(World.Cell(1)) < 0f);
		Assert.Equal(0f, ai.GetRisk(World.Cell(4)));

		List<CellBase> cells = new List<CellBase> { World.Cell(4), World.Cell(1), World.Cell(3) };
		ai.SortRisk(cells, true);
		Assert.Equal(new[] { 3, 4, 1 }, cells.ConvertAll(delegate(CellBase c) { return c.tID; }).ToArray());
		ai.SortRisk(cells, false);
		Assert.Equal(new[] { 1, 4, 3 }, cells.ConvertAll(delegate(CellBase c) { return c.tID; }).ToArray());
		Assert.Equal(0, Host.ErrorCount);
	}

	[Fact]
	public void CutNearTheSourceSendsTheWholeTentacleIntoItsTarget() {
		Level(4);
		World.Play("drag 1 2", "wait 1");
		CellAI ai = AI(1);
		Tentacler t = ai.GetTentacler(World.Cell(1), World.Cell(2));
		Assert.Equal(Tentacler.State.LINKED, ai.GetTentaclerState(t));
		int carried = t.seed, target = World.Cell(2).seed, source = World.Cell(1).seed;

		ai.CutDistance(t, 0.1f);
		Assert.Equal(Tentacler.State.SPREADING, t.state);
		Assert.True(World.Until(delegate { return t.state == Tentacler.State.IDLE; }, 3f));
		// at most one core sat within 0.1 of the source; a seed a second grows meanwhile
		Assert.True(World.Cell(2).seed >= target + carried - 1);
		Assert.True(World.Cell(1).seed <= source + 1 + 3);
		Assert.Equal(0, Host.ErrorCount);
	}
}
