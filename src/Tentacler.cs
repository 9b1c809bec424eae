using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One tentacle of an ActiveCell. Each seed it holds is a Core along it: growing costs its source
/// one seed per seed distance of length, a linked tentacle carries seeds from its source into its
/// target, and a returning one gives them back.
/// tentaclers[0] runs from the source toward the target; after a cut, tentaclers[1] is the part
/// beyond the cut, drawn from its far end back toward the source, and spreads into the target.
/// </summary>
public class Tentacler : PausibleBehaviour {

	public enum State {
		IDLE,		// folded in its cell, free to be sent
		LINKING,	// growing toward the target
		LINKED,		// reached the target, carrying seeds into it
		LOCKING,	// met a tentacle of another tribe coming the other way, moving to the middle
		LOCKED,		// held in the middle against that tentacle
		SPREADING,	// cut: the front part spreads into the target while the rest returns
		RETURNING	// drawn back into the source
	}

	public TentaclerInformation information;

	public ActiveCell sourceCell;
	public LinkHole target;

	public State state = State.IDLE;

	public TentaclerBase[] tentaclers;

	// the tribe and look of the seeds it carries, taken from the source when it is sent
	public CellBase.Tribe tribe;
	public CellBase.Character character;

	private IAIBase sourceAI;
	private float sourceEventInterval;

	private GameBoard board;
	private PoolManager poolManager;

	// registered with GameBoard.RegistTarget while it goes for its target
	private bool isRegisted = false;

	/// <summary>
	/// Makes the tentacle a child of its cell, with the cell's TentaclerInformation.
	/// </summary>
	public void Initialize(ActiveCell cell) {
		sourceCell = cell;
		information = cell.tentaclerInformation;
		board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		poolManager = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<PoolManager>();

		transform.parent = cell.transform;
		transform.localPosition = new Vector3(0, 0, board.dataBank.tentaclerAxisZ);

		tentaclers = new TentaclerBase[2];
		for(int i = 0; i < tentaclers.Length; i++) {
			tentaclers[i] = new TentaclerBase(information.tentaclerSpritePrefab, this);
			if(information.tentaclerSpriteName != string.Empty) {
				tk2dSprite sprite = tentaclers[i].baseSprite;
				sprite.spriteId = sprite.GetSpriteIdByName(information.tentaclerSpriteName);
			}
		}
		Aim();
		tentaclers[0].distance = 0;
		tentaclers[1].distance = 0;
	}

	#region properties

	/// <summary>
	/// Length of the part that runs from the source (tentaclers[0]).
	/// </summary>
	public float distance {
		get {
			return tentaclers[0].distance;
		}
	}

	/// <summary>
	/// Distance between the centres of the source and the target.
	/// </summary>
	public float fullDistance {
		get {
			return new Line2(sourceCell.transform.position, target.transform.position).Distance();
		}
	}

	/// <summary>
	/// Seeds held along the tentacle, both parts.
	/// </summary>
	public int seed {
		get {
			return tentaclers[0].coreList.Count + tentaclers[1].coreList.Count;
		}
	}

	public float seedDistance {
		get {
			return information.GetSeedDistance(sourceCell.level, sourceCell.seed);
		}
	}

	#endregion

	#region commands

	/// <summary>
	/// Sends an idle tentacle to hole; ActiveCell.SendTentacler checks that it may.
	/// </summary>
	public void SetTarget(LinkHole hole) {
		target = hole;
		tribe = sourceCell.tribe;
		character = sourceCell.character;
		sourceAI = sourceCell.gameObject.GetComponent<CellAI>().ai;
		sourceEventInterval = sourceCell.cellInformation.eventInterval;

		state = State.LINKING;
		Aim();

		board.RegistTarget(sourceCell, target);
		isRegisted = true;
		((CellBase)target).OnTargetingChange();
	}

	/// <summary>
	/// Draws the tentacle back into its source, which gets the seeds back. A part already cut off
	/// goes on spreading into the target.
	/// </summary>
	public void SetReturning() {
		if(state == State.LINKING || state == State.LINKED || state == State.LOCKING || state == State.LOCKED) {
			state = State.RETURNING;
		}
		Unregist();
	}

	/// <summary>
	/// Cuts at cutDistance from the source. Beyond the cut the tentacle spreads into the target
	/// and the part behind returns; one still growing just returns.
	/// </summary>
	public void Cut(float cutDistance) {
		if(state == State.LINKING) {
			SetReturning();
			return;
		}
		if(state != State.LINKED && state != State.LOCKING && state != State.LOCKED) {
			return;
		}

		TentaclerBase back = tentaclers[0];
		TentaclerBase front = tentaclers[1];
		float totalDistance = back.distance;
		if(cutDistance >= totalDistance) {
			return;
		}
		if(cutDistance < 0) {
			cutDistance = 0;
		}
		Vector2 tip = back.line.pos2;

		back.distance = cutDistance;
		List<Core> frontCores = back.reallocateCoreList(totalDistance);
		back.Invalidate();
		back.depositedSeed = back.coreList.Count;

		front.line.pos1 = tip;
		front.angle = back.angle + 180;
		front.distance = totalDistance - cutDistance;
		front.allocateCoreList(frontCores);
		front.Invalidate();
		front.depositedSeed = front.coreList.Count;

		state = State.SPREADING;
	}

	#endregion

	protected override void PausibleUpdate() {
		if(state == State.IDLE) {
			return;
		}
		Aim();

		float dt = Time.deltaTime;
		if(state == State.LINKING) {
			UpdateLinking(dt);
		} else if(state == State.LINKED) {
			UpdateLinked(dt);
		} else if(state == State.LOCKING) {
			UpdateLocking(dt);
		} else if(state == State.LOCKED) {
			UpdateLocked();
		} else if(state == State.SPREADING) {
			UpdateReturning(dt);
			UpdateSpreading(dt);
		} else if(state == State.RETURNING) {
			UpdateReturning(dt);
		}
	}

	/// <summary>
	/// Follows the cells: the tentacle starts at its source and points at its target.
	/// </summary>
	void Aim() {
		TentaclerBase back = tentaclers[0];
		back.line.pos1 = sourceCell.transform.position;
		// a target destroyed while the tentacle returns keeps the last direction
		if(target != null) {
			back.angle = new Line2(sourceCell.transform.position, target.transform.position).Angle();
		}
	}

	#region phases

	void UpdateLinking(float dt) {
		float full = fullDistance;
		float next = distance + information.GetLinkingRate(sourceCell.level, sourceCell.seed) * dt;

		Tentacler opposite = GetOpposite();
		if(opposite != null && next + opposite.distance >= full) {
			// the tips meet; both go for the middle
			if(Extend(Mathf.Max(distance, full - opposite.distance))) {
				state = State.LOCKING;
				if(opposite.state == State.LINKING || opposite.state == State.LINKED) {
					opposite.state = State.LOCKING;
				}
			}
			return;
		}

		if(next >= full) {
			if(Extend(full)) {
				state = State.LINKED;
			}
		} else {
			Extend(next);
		}
	}

	/// <summary>
	/// The cores move toward the tip; each one that reaches it is a seed given to the target, and
	/// the source pays a new one in behind.
	/// </summary>
	void UpdateLinked(float dt) {
		TentaclerBase back = tentaclers[0];
		float full = fullDistance;
		float move = information.GetLinkingRate(sourceCell.level, sourceCell.seed) * dt;

		List<Core> arrived = new List<Core>();
		foreach(Core core in back.coreList) {
			core.reverseDistance -= move;
			if(core.reverseDistance <= 0) {
				arrived.Add(core);
			}
		}
		foreach(Core core in arrived) {
			RemoveCore(back, core);
			GiveSeedToTarget();
		}
		// giving seeds may have ended the link (the target taken by another tentacle's tribe...)
		if(state != State.LINKED) {
			return;
		}

		float sd = seedDistance;
		int need = Mathf.CeilToInt(full / sd);
		while(back.coreList.Count < need && sourceCell.seed >= 1) {
			sourceCell.seed--;
			AddCore(back, LastReverseDistance(back, full) + sd);
		}
		back.distance = full;
	}

	void UpdateLocking(float dt) {
		Tentacler opposite = GetOpposite();
		if(opposite == null) {
			state = State.LINKING;
			return;
		}

		float middle = fullDistance / 2;
		float move = information.GetLockingRate(sourceCell.level, sourceCell.seed) * dt;
		if(distance < middle) {
			if(!Extend(Mathf.Min(distance + move, middle))) {
				return;
			}
		} else {
			Retract(tentaclers[0], Mathf.Max(distance - move, middle));
		}
		if(distance == middle) {
			state = State.LOCKED;
		}
	}

	void UpdateLocked() {
		if(GetOpposite() == null) {
			state = State.LINKING;
		} else if(distance != fullDistance / 2) {
			state = State.LOCKING;
		}
	}

	void UpdateReturning(float dt) {
		float next = Mathf.Max(0, distance - information.GetReturningRate(sourceCell.level, sourceCell.seed) * dt);
		Retract(tentaclers[0], next);
		if(next <= 0 && state == State.RETURNING) {
			GoIdle();
		}
	}

	/// <summary>
	/// The part beyond the cut first moves up to the target (after a cut in the middle of a lock),
	/// then flows into it; each core that gets there is a seed given to the target.
	/// </summary>
	void UpdateSpreading(float dt) {
		TentaclerBase front = tentaclers[1];
		if(target == null) {
			// the target has gone: what was on the way is lost
			front.removeAllCore();
			front.depositedSeed = 0;
			front.distance = 0;
			FinishSpreading();
			return;
		}

		float move = information.GetSpreadRate(sourceCell.level, sourceCell.seed) * dt;
		Vector2 to = target.transform.position;
		float gap = Vector2.Distance(front.line.pos1, to);
		if(gap > 0) {
			float step = Mathf.Min(move, gap);
			front.line.pos1 = front.line.pos1 + (to - front.line.pos1).normalized * step;
			move -= step;
		}
		front.angle = tentaclers[0].angle + 180;

		float next = Mathf.Max(0, front.distance - move);
		front.distance = next;

		List<Core> arrived = new List<Core>();
		foreach(Core core in front.coreList) {
			if(next - core.reverseDistance <= 0) {
				arrived.Add(core);
			}
		}
		foreach(Core core in arrived) {
			RemoveCore(front, core);
			GiveSeedToTarget();
		}

		if(next <= 0) {
			FinishSpreading();
		}
	}

	void FinishSpreading() {
		Unregist();
		if(distance > 0) {
			state = State.RETURNING;
		} else {
			GoIdle();
		}
	}

	void GoIdle() {
		Unregist();
		state = State.IDLE;
		tentaclers[0].removeAllCore();
		tentaclers[1].removeAllCore();
		tentaclers[0].depositedSeed = 0;
		tentaclers[1].depositedSeed = 0;
		tentaclers[0].distance = 0;
		tentaclers[1].distance = 0;
		target = null;
	}

	#endregion

	#region seeds and cores

	/// <summary>
	/// Grows tentaclers[0] to newDistance, the source paying a seed for each seed distance begun.
	/// When the source has none left, the tentacle returns and false is given.
	/// </summary>
	bool Extend(float newDistance) {
		TentaclerBase back = tentaclers[0];
		float sd = seedDistance;
		int need = Mathf.CeilToInt(newDistance / sd);
		while(back.coreList.Count < need) {
			if(sourceCell.seed < 1) {
				back.distance = Mathf.Min(newDistance, back.coreList.Count * sd);
				SetReturning();
				return false;
			}
			sourceCell.seed--;
			AddCore(back, back.coreList.Count * sd);
		}
		back.distance = newDistance;
		return true;
	}

	/// <summary>
	/// Shortens part to newDistance; the cores pushed back into the source are its seeds again.
	/// </summary>
	void Retract(TentaclerBase part, float newDistance) {
		part.distance = newDistance;
		List<Core> back = new List<Core>();
		foreach(Core core in part.coreList) {
			if(newDistance <= 0 || newDistance - core.reverseDistance <= 0) {
				back.Add(core);
			}
		}
		foreach(Core core in back) {
			RemoveCore(part, core);
			sourceCell.seed++;
		}
	}

	void GiveSeedToTarget() {
		((CellBase)target).AddSeed(1, tribe, character, sourceAI, sourceEventInterval);
	}

	void AddCore(TentaclerBase part, float reverseDistance) {
		GameObject obj = poolManager.Pop("Core", information.coreSpritePrefab);
		if(information.coreSpriteName != string.Empty) {
			tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName(information.coreSpriteName);
		}
		part.attachCoreOnReverseDistance(new Core(obj, reverseDistance), information.coreAxisZ);
		part.depositedSeed = part.coreList.Count;
		obj.SendMessage("PlayScaleUp", SendMessageOptions.DontRequireReceiver);
	}

	void RemoveCore(TentaclerBase part, Core core) {
		part.coreList.Remove(core);
		part.depositedSeed = part.coreList.Count;
		poolManager.Push("Core", core.core);
	}

	float LastReverseDistance(TentaclerBase part, float full) {
		float last = full - seedDistance;
		bool found = false;
		foreach(Core core in part.coreList) {
			if(!found || core.reverseDistance > last) {
				last = core.reverseDistance;
				found = true;
			}
		}
		return last;
	}

	#endregion

	/// <summary>
	/// The tentacle of another tribe coming from the target back to this one's source, if it is
	/// out and not returning.
	/// </summary>
	Tentacler GetOpposite() {
		ActiveCell other = target as ActiveCell;
		if(other == null) {
			return null;
		}
		Tentacler t = board.GetTentaclerTargetTo(other, sourceCell);
		if(t != null && t.tribe != tribe
		   && (t.state == State.LINKING || t.state == State.LINKED || t.state == State.LOCKING || t.state == State.LOCKED)) {
			return t;
		}
		return null;
	}

	void Unregist() {
		if(isRegisted) {
			isRegisted = false;
			board.UnresgistTarget(sourceCell, target);
			((CellBase)target).OnTargetingChange();
		}
	}
}
