using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scripted motion the map gives a cell or a wall: it goes through path (local positions) at
/// speed, from the start of play (START) or when the tutorial message appearMsg arrives
/// (MESSAGE, through OnPlay).
/// </summary>
public class Movement : PausibleBehaviour {

	public enum Type {
		NONE,
		START,
		MESSAGE
	}

	public int id;
	public string appearMsg = string.Empty;
	public Type type = Type.NONE;

	public List<Vector3> path = new List<Vector3>();
	public float speed = 1f;
	public bool loop = false;

	// the object moved; its own object unless ChangeGameObject says otherwise
	public GameObject moveObject;

	public bool isPlaying = false;
	public bool hasPlayed = false;
	public int pathIndex = 0;

	private GameBoard board;

	void Awake() {
		if(moveObject == null) {
			moveObject = gameObject;
		}
		board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	void Start() {
		if(!board.moveList.Contains(this)) {
			board.RegistMoveObj(this);
		}
		if(type == Type.START && !hasPlayed) {
			OnPlay();
		}
	}

	public void OnPlay() {
		if(path.Count == 0) {
			return;
		}
		isPlaying = true;
		hasPlayed = true;
		pathIndex = 0;
	}

	protected override void PausibleUpdate() {
		if(!isPlaying) {
			return;
		}
		Transform t = moveObject.transform;
		Vector3 goal = path[pathIndex];
		float step = speed * Time.deltaTime;
		if(Vector3.Distance(t.localPosition, goal) <= step) {
			t.localPosition = goal;
			pathIndex++;
			if(pathIndex >= path.Count) {
				if(loop) {
					pathIndex = 0;
				} else {
					isPlaying = false;
				}
			}
		} else {
			t.localPosition = t.localPosition + (goal - t.localPosition).normalized * step;
		}
	}

	/// <summary>
	/// Takes over the script and how far it has got from movement (the cell this one replaces).
	/// </summary>
	public void Copy(Movement movement) {
		id = movement.id;
		appearMsg = movement.appearMsg;
		type = movement.type;
		path = new List<Vector3>(movement.path);
		speed = movement.speed;
		loop = movement.loop;
		isPlaying = movement.isPlaying;
		hasPlayed = movement.hasPlayed;
		pathIndex = movement.pathIndex;
	}

	public void ChangeGameObject(CellBase cell) {
		moveObject = cell.gameObject;
	}
}
