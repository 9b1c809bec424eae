using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A cell that grows seeds and sends tentacles: level 1 to 3 by its seeds, as many tentacles out
/// as its level. The player's cells (GameBoard.ControllableTribe) are aimed by dragging from them.
/// </summary>
public class ActiveCell : CellBase {

	public TentaclerInformation tentaclerInformation = new TentaclerInformation();

	// tentacles the cell has; at most level of them are out at once
	public int maxTentacler = 3;
	public List<Tentacler> tentaclerList = new List<Tentacler>();

	public int level = 1;
	public int level2Seed = 15;
	public int level3Seed = 40;

	// seconds per seed when cellInformation.eventInterval gives none
	public float defaultSeedUpPeriod = 1f;
	// the period is multiplied by this; BuffManager's speed buffs change it
	public float seedUpMuliplyer = 1f;
	public float seedUpTimeSum = 0f;

	// the player is dragging from this cell
	public bool onDrawGuide = false;

	/// <summary>
	/// Makes the tentacles it still lacks and shows its level.
	/// </summary>
	public override void Initialize() {
		base.Initialize();

		gameObject.tag = (tribe == board.ControllableTribe) ? "Touchable" : "Untagged";

		while(tentaclerList.Count < maxTentacler) {
			GameObject obj = new GameObject("Tentacler");
			Tentacler t = obj.AddComponent<Tentacler>();
			t.Initialize(this);
			tentaclerList.Add(t);
		}

		level = GetLevel();
		gameObject.BroadcastMessage("OnLevelChange", level, SendMessageOptions.DontRequireReceiver);
	}

	protected override void PausibleUpdate() {
		// seeds grow
		seedUpTimeSum += Time.deltaTime;
		float period = GetSeedUpPeriod() * seedUpMuliplyer;
		while(period > 0 && seedUpTimeSum >= period) {
			seedUpTimeSum -= period;
			seed++;
		}

		int newLevel = GetLevel();
		if(newLevel != level) {
			level = newLevel;
			gameObject.BroadcastMessage("OnLevelChange", level, SendMessageOptions.DontRequireReceiver);
		}

		base.PausibleUpdate();
	}

	float GetSeedUpPeriod() {
		if(cellInformation.eventInterval > 0) {
			return cellInformation.eventInterval;
		}
		return defaultSeedUpPeriod;
	}

	int GetLevel() {
		if(seed >= level3Seed) {
			return 3;
		} else if(seed >= level2Seed) {
			return 2;
		}
		return 1;
	}

	public override int getTotalSeed() {
		int total = seed;
		foreach(Tentacler t in tentaclerList) {
			total += t.seed;
		}
		return total;
	}

	#region tentacles

	/// <summary>
	/// Tentacles not idle.
	/// </summary>
	public int GetBusyTentaclerCount() {
		int count = 0;
		foreach(Tentacler t in tentaclerList) {
			if(t.state != Tentacler.State.IDLE) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// How many more tentacles the cell may send now.
	/// </summary>
	public int GetAvailableTentaclerCount() {
		int idle = tentaclerList.Count - GetBusyTentaclerCount();
		return Mathf.Max(0, Mathf.Min(idle, level - GetBusyTentaclerCount()));
	}

	/// <summary>
	/// An idle tentacle the cell may send now, or null.
	/// </summary>
	public Tentacler GetAvailableTentacler() {
		if(GetAvailableTentaclerCount() <= 0) {
			return null;
		}
		foreach(Tentacler t in tentaclerList) {
			if(t.state == Tentacler.State.IDLE) {
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// The tentacle going for hole (not idle or returning), or null.
	/// </summary>
	public Tentacler GetTentaclerTargetTo(LinkHole hole) {
		foreach(Tentacler t in tentaclerList) {
			if(t.target == hole && t.state != Tentacler.State.IDLE && t.state != Tentacler.State.RETURNING) {
				return t;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends a tentacle to hole, unless it is this cell, one already goes there, a wall is in the
	/// way or none may be sent. Gives whether one was sent.
	/// </summary>
	public bool SendTentacler(LinkHole hole) {
		if(hole == this || GetTentaclerTargetTo(hole) != null || !board.IsRechable(this, hole)) {
			return false;
		}
		Tentacler t = GetAvailableTentacler();
		if(t == null) {
			return false;
		}
		t.SetTarget(hole);
		return true;
	}

	/// <summary>
	/// Tentacles going for preLinkHole go for postLinkHole instead (a taken cell's replacement).
	/// </summary>
	public void ChangeTarget(LinkHole preLinkHole, LinkHole postLinkHole) {
		foreach(Tentacler t in tentaclerList) {
			if(t.target == preLinkHole) {
				t.target = postLinkHole;
				((CellBase)postLinkHole).OnTargetingChange();
			}
		}
	}

	public void ReturnAllTentaclers() {
		foreach(Tentacler t in tentaclerList) {
			t.SetReturning();
		}
	}

	/// <summary>
	/// Hands the tentacles still out to cell, which takes this one's place; they finish returning
	/// into it.
	/// </summary>
	public void ChangeTentaclersParent(ActiveCell cell) {
		List<Tentacler> moved = new List<Tentacler>();
		foreach(Tentacler t in tentaclerList) {
			if(t.state != Tentacler.State.IDLE) {
				t.transform.parent = cell.transform;
				t.sourceCell = cell;
				cell.tentaclerList.Add(t);
				moved.Add(t);
			}
		}
		foreach(Tentacler t in moved) {
			tentaclerList.Remove(t);
		}
	}

	/// <summary>
	/// The player's swipe: each tentacle whose line it crosses is cut where they cross.
	/// </summary>
	public void CutTentacler(Line2 line) {
		foreach(Tentacler t in tentaclerList) {
			if(t.state == Tentacler.State.LINKING || t.state == Tentacler.State.LINKED
			   || t.state == Tentacler.State.LOCKING || t.state == Tentacler.State.LOCKED) {
				TentaclerBase part = t.tentaclers[0];
				Vector2 cutPos;
				if(JYMath.getIntersectPoint(part.line.pos1, part.line.pos2, line.pos1, line.pos2, out cutPos)) {
					t.Cut(Vector2.Distance(part.line.pos1, cutPos));
				}
			}
		}
	}

	#endregion

	#region drag

	bool IsControllable() {
		return tribe == board.ControllableTribe || board.ControllableTribe == Tribe.ALL;
	}

	void jyOnMouseDown(Vector3 pos) {
		if(IsControllable()) {
			onDrawGuide = true;
			board.isDrawGuide = true;
		}
	}

	void jyOnMouseDrag(Vector3 pos) {
		if(onDrawGuide) {
			board.DrawGuideLine(new Line2(transform.position, pos));
			GameObject.FindGameObjectWithTag("Focus").SendMessage("GalvovexMovingUpdate", transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Released over another hole: a tentacle goes there.
	/// </summary>
	void jyOnMouseUp(Vector3 pos) {
		if(onDrawGuide) {
			EndDrag();
			LinkHole hole = board.GetLinkHoleOfPosition(pos);
			if(hole != null && hole != this) {
				SendTentacler(hole);
			}
		}
	}

	void EndDrag() {
		onDrawGuide = false;
		board.isDrawGuide = false;
		board.RemoveGuideLine();
	}

	protected override void OnUnselect() {
		base.OnUnselect();
		if(onDrawGuide) {
			EndDrag();
		}
	}

	#endregion

	/// <summary>
	/// The end of the explode animation (CellAnimationNew.NukeExplode): the cell leaves the board.
	/// </summary>
	void Bomb() {
		board.Disappear(this);
	}
}
