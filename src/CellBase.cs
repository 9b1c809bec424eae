using UnityEngine;

/// <summary>
/// A cell on the board: its tribe, its look (character), its map data and its seeds. Seeds of
/// another tribe that arrive take seeds away; when none are left the cell is taken by that tribe.
/// </summary>
public abstract class CellBase : LinkHole {

	public enum Tribe {
		NEUTRALITY,
		GALVOVEX,
		PEEPEE,
		FATTY,
		TELLATOR,
		ALL
	}

	public enum Character {
		NEUTRALITY,
		GALVOVEX,
		PEEPEE,
		FATTY,
		TELLATOR
	}

	public Tribe tribe = Tribe.NEUTRALITY;
	public Character character = Character.NEUTRALITY;
	public CellBasedInformation cellInformation = new CellBasedInformation();

	public int seed;

	// shows seed; may be left empty
	public UILabel seedLabel;

	// set once the cell has been handed to GameBoard.ChangeToActiveCell
	protected bool isTaken = false;

	// a tentacle started or stopped going for this cell since the last frame
	private bool targetingChanged = false;

	public CellBase parent() {
		return this;
	}

	/// <summary>
	/// Sets the cell up from its map data: tID, position, tribe, character, seed (initSeed) and
	/// the AI named by aiName, then Initialize().
	/// </summary>
	public void Initialize(CellBasedInformation info) {
		cellInformation = info;
		tID = info.tID;
		transform.localPosition = info.position;
		tribe = info.tribe;
		character = info.character;
		seed = info.initSeed;

		CellAI ai = gameObject.GetComponent<CellAI>();
		if(info.aiName != string.Empty) {
			ai.ai = (IAIBase)System.Activator.CreateInstance(System.Type.GetType(info.aiName));
		} else {
			ai.ai = null;
		}
		LevelData data = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().levelData;
		ai.timeRate = Random.Range(data.defaultAIDelay.x, data.defaultAIDelay.y);

		Initialize();
	}

	/// <summary>
	/// Called once the fields are set, by the loader and by GameBoard.ChangeToActiveCell.
	/// </summary>
	public virtual void Initialize() {
		RefreshSeedLabel();
	}

	protected override void PausibleUpdate() {
		RefreshSeedLabel();
		// the look (CellAnimationNew) follows whether the cell is attacked
		if(targetingChanged) {
			targetingChanged = false;
			gameObject.BroadcastMessage("Appeared", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Told by a tentacle that starts or stops going for this cell.
	/// </summary>
	public void OnTargetingChange() {
		targetingChanged = true;
	}

	/// <summary>
	/// The arrival of seeds of a tribe: its own tribe adds them, another takes them away, and the
	/// tribe that leaves none takes the cell with what is left over.
	/// </summary>
	public void AddSeed(int addSeed, Tribe addTribe, Character addCharacter, IAIBase ai, float eventInterval) {
		if(isTaken) {
			return;
		}
		if(addTribe == tribe) {
			seed += addSeed;
		} else {
			seed -= addSeed;
			if(seed <= 0) {
				isTaken = true;
				board.ChangeToActiveCell(this, addTribe, addCharacter, -seed, ai, eventInterval);
			}
		}
		RefreshSeedLabel();
	}

	/// <summary>
	/// The seeds the cell holds, with those held in its tentacles.
	/// </summary>
	public virtual int getTotalSeed() {
		return seed;
	}

	protected void RefreshSeedLabel() {
		if(seedLabel != null) {
			seedLabel.text = seed.ToString();
		}
	}
}
