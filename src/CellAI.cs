using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On every cell. A computer opponent's cell has an ai, which decides for the cell every timeRate
/// seconds of play; the player's cells have none. The queries read the board for the ai (and for
/// GameBoard and CellAnimationNew), the actions move the cell's tentacles.
/// </summary>
public class CellAI : PausibleBehaviour {

	public IAIBase ai;
	// seconds of play between two turns of the ai
	public float timeRate;

	float timeSum = 0f;

	CellBase thisCell;
	GameBoard board;

	void Start() {
		thisCell = gameObject.GetComponent<CellBase>();
	}

	protected override void PausibleUpdate() {
		if(ai == null) {
			return;
		}
		timeSum += Time.deltaTime;
		if(timeSum >= timeRate) {
			timeSum = 0f;
			ai.GoAI(thisCell, this);
		}
	}

	GameBoard GetBoard() {
		if(board == null) {
			board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		}
		return board;
	}

	#region cell

	public int GetSeed(CellBase cell) {
		return cell.seed;
	}

	/// <summary>
	/// The seeds of the cell with those held in its tentacles.
	/// </summary>
	public int GetTotalSeed(CellBase cell) {
		return cell.getTotalSeed();
	}

	/// <summary>
	/// The length of tentacle that one seed of the cell pays for.
	/// </summary>
	public float GetSeedDistance(CellBase cell) {
		ActiveCell ac = (ActiveCell)cell;
		return ac.tentaclerInformation.GetSeedDistance(ac.level, ac.seed);
	}

	/// <summary>
	/// How hard the cell is pressed, measured in its own seeds: the seeds coming at it from other
	/// tribes (those the tentacles aimed at it hold and those their source cells hold behind them)
	/// less the seeds coming at it the same way from its own tribe, divided by its seeds plus one.
	/// 0 when nothing aims at it; above 0 when attacked (1: as many as it holds), below 0 when
	/// supplied.
	/// </summary>
	public float GetRisk(CellBase cell) {
		float pressure = 0f;
		foreach(Tentacler t in GetAllTargetTo(cell)) {
			float weight = t.seed + t.sourceCell.seed;
			if(t.tribe == cell.tribe) {
				pressure -= weight;
			} else {
				pressure += weight;
			}
		}
		return pressure / (cell.seed + 1);
	}

	#endregion

	#region tentacles

	/// <summary>
	/// The tentacles of any cell going for this cell.
	/// </summary>
	public List<Tentacler> GetAllTargetTo(CellBase cell) {
		List<Tentacler> rst = new List<Tentacler>();
		foreach(Tentacler t in GetBoard().GetTentaclersTargetTo(cell)) {
			if(t != null) {
				rst.Add(t);
			}
		}
		return rst;
	}

	/// <summary>
	/// The cell's tentacles that are out going for a target (neither idle nor returning).
	/// </summary>
	public List<Tentacler> GetAllTentaclers(CellBase cell) {
		List<Tentacler> rst = new List<Tentacler>();
		ActiveCell ac = cell as ActiveCell;
		if(ac != null) {
			foreach(Tentacler t in ac.tentaclerList) {
				if(t.state != Tentacler.State.IDLE && t.state != Tentacler.State.RETURNING) {
					rst.Add(t);
				}
			}
		}
		return rst;
	}

	/// <summary>
	/// The cells the cell's tentacles go for.
	/// </summary>
	public List<CellBase> GetAllTargets(CellBase cell) {
		return TentaclersToTargetCells(GetAllTentaclers(cell));
	}

	/// <summary>
	/// A tentacle the cell may send now, or null when every one it may have out is in use.
	/// </summary>
	public Tentacler GetAvailableTentacler(CellBase cell) {
		ActiveCell ac = cell as ActiveCell;
		if(ac == null) {
			return null;
		}
		return ac.GetAvailableTentacler();
	}

	public int GetAvaliableTentaclerCount(CellBase cell) {
		ActiveCell ac = cell as ActiveCell;
		if(ac == null) {
			return 0;
		}
		return ac.GetAvailableTentaclerCount();
	}

	/// <summary>
	/// The tentacle of from going for to, or null.
	/// </summary>
	public Tentacler GetTentacler(CellBase from, CellBase to) {
		ActiveCell ac = from as ActiveCell;
		if(ac == null) {
			return null;
		}
		return ac.GetTentaclerTargetTo(to);
	}

	public CellBase GetTargetCell(Tentacler t) {
		return (CellBase)t.target;
	}

	/// <summary>
	/// The length of the tentacle from its source.
	/// </summary>
	public float GetTentaclerDistance(Tentacler t) {
		return t.distance;
	}

	public Tentacler.State GetTentaclerState(Tentacler t) {
		return t.state;
	}

	#endregion

	#region cells of the board

	/// <summary>
	/// Cells of another tribe than the cell's, neutral cells left out.
	/// </summary>
	public List<CellBase> GetAllEnemyCells(CellBase cell) {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in GetBoard().GetAllCells()) {
			if(c.tribe != cell.tribe && c.tribe != CellBase.Tribe.NEUTRALITY) {
				rst.Add(c);
			}
		}
		return rst;
	}

	public List<CellBase> GetAllNeuCells() {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in GetBoard().GetAllCells()) {
			if(c.tribe == CellBase.Tribe.NEUTRALITY) {
				rst.Add(c);
			}
		}
		return rst;
	}

	/// <summary>
	/// The other cells of the cell's tribe.
	/// </summary>
	public List<CellBase> GetAllAlly(CellBase cell) {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in GetBoard().GetAllCells()) {
			if(c.tribe == cell.tribe && c != cell) {
				rst.Add(c);
			}
		}
		return rst;
	}

	#endregion

	#region lists

	/// <summary>
	/// Tentacles going for a cell of another tribe than their own, neutral cells included.
	/// </summary>
	public List<Tentacler> FilterAttack(List<Tentacler> list) {
		List<Tentacler> rst = new List<Tentacler>();
		foreach(Tentacler t in list) {
			if(GetTargetCell(t).tribe != t.tribe) {
				rst.Add(t);
			}
		}
		return rst;
	}

	/// <summary>
	/// Tentacles going for a cell of their own tribe.
	/// </summary>
	public List<Tentacler> FilterSupply(List<Tentacler> list) {
		List<Tentacler> rst = new List<Tentacler>();
		foreach(Tentacler t in list) {
			if(GetTargetCell(t).tribe == t.tribe) {
				rst.Add(t);
			}
		}
		return rst;
	}

	/// <summary>
	/// Tentacles going for a cell of another tribe, neutral cells left out.
	/// </summary>
	public List<Tentacler> FilterOnlyAttack(List<Tentacler> list) {
		List<Tentacler> rst = new List<Tentacler>();
		foreach(Tentacler t in list) {
			CellBase.Tribe targetTribe = GetTargetCell(t).tribe;
			if(targetTribe != t.tribe && targetTribe != CellBase.Tribe.NEUTRALITY) {
				rst.Add(t);
			}
		}
		return rst;
	}

	/// <summary>
	/// Tentacles going for a cell of the tribe.
	/// </summary>
	public List<Tentacler> FilterTargetTribe(List<Tentacler> list, CellBase.Tribe tribe) {
		List<Tentacler> rst = new List<Tentacler>();
		foreach(Tentacler t in list) {
			if(GetTargetCell(t).tribe == tribe) {
				rst.Add(t);
			}
		}
		return rst;
	}

	public List<CellBase> FilterExceptTribe(List<CellBase> cells, CellBase.Tribe tribe) {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in cells) {
			if(c.tribe != tribe) {
				rst.Add(c);
			}
		}
		return rst;
	}

	/// <summary>
	/// The cells that a tentacle of from reaches within distance (centre to centre) with no wall
	/// in the way.
	/// </summary>
	public List<CellBase> FilterReachable(CellBase from, List<CellBase> cells, float distance) {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in cells) {
			if(Vector2.Distance(from.position, c.position) <= distance && GetBoard().IsRechable(from, c)) {
				rst.Add(c);
			}
		}
		return rst;
	}

	/// <summary>
	/// The cells of a that are not in b.
	/// </summary>
	public List<CellBase> Difference(List<CellBase> a, List<CellBase> b) {
		List<CellBase> rst = new List<CellBase>();
		foreach(CellBase c in a) {
			if(!b.Contains(c)) {
				rst.Add(c);
			}
		}
		return rst;
	}

	/// <summary>
	/// The source cells of the tentacles.
	/// </summary>
	public List<CellBase> TentaclersToCells(List<Tentacler> list) {
		List<CellBase> rst = new List<CellBase>();
		foreach(Tentacler t in list) {
			rst.Add(t.sourceCell);
		}
		return rst;
	}

	public List<CellBase> TentaclersToTargetCells(List<Tentacler> list) {
		List<CellBase> rst = new List<CellBase>();
		foreach(Tentacler t in list) {
			rst.Add(GetTargetCell(t));
		}
		return rst;
	}

	/// <summary>
	/// Nearest to from first.
	/// </summary>
	public void SortDistance(CellBase from, List<CellBase> cells) {
		Vector2 pos = from.position;
		cells.Sort(delegate(CellBase a, CellBase b) {
			return Vector2.Distance(pos, a.position).CompareTo(Vector2.Distance(pos, b.position));
		});
	}

	/// <summary>
	/// By GetRisk, lowest first, or highest first when descending.
	/// </summary>
	public void SortRisk(List<CellBase> cells, bool descending) {
		Dictionary<CellBase, float> risks = new Dictionary<CellBase, float>();
		foreach(CellBase c in cells) {
			risks[c] = GetRisk(c);
		}
		cells.Sort(delegate(CellBase a, CellBase b) {
			if(descending) {
				return risks[b].CompareTo(risks[a]);
			}
			return risks[a].CompareTo(risks[b]);
		});
	}

	#endregion

	#region actions

	/// <summary>
	/// Sends a tentacle of from to to (not when a wall is in the way or none may be sent).
	/// </summary>
	public void SetTarget(CellBase from, CellBase to) {
		((ActiveCell)from).SendTentacler(to);
	}

	public void SetReturn(Tentacler t) {
		t.SetReturning();
	}

	public void SetReturn(List<Tentacler> list) {
		foreach(Tentacler t in list) {
			t.SetReturning();
		}
	}

	/// <summary>
	/// Cuts the tentacle at distance from its source: the part beyond spreads into the target and
	/// the rest returns, so a cut close to the source sends nearly all of it into the target.
	/// </summary>
	public void CutDistance(Tentacler t, float distance) {
		t.Cut(distance);
	}

	#endregion
}
