using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the level on the board when the game scene starts: the cells from GameBoard.dataBank's
/// prefabs, the walls, the tutorial bubbles and the tutorial images of the map. A cell with an
/// appearance message is made when that message comes (TutorialManager forwards every message
/// here); once none waits, the GameBoard is told AllAppear.
/// </summary>
public class LevelLoader : MonoBehaviour {

	public GameObject wallPrefab;
	public GameObject commentPrefab;
	// looked up by name from the map's tutorial images
	public GameObject[] tutorialPrefabs;

	LevelData levelData;
	GameBoard board;
	List<CellBasedInformation> waitingCells = new List<CellBasedInformation>();

	void Start() {
		WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		levelData = (LevelData)winData.GetValue("LevelData");
		board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();

		foreach(CellBasedInformation info in levelData.cellList) {
			if(info.appearMsg == string.Empty) {
				CreateCell(info);
			} else {
				waitingCells.Add(info);
			}
		}

		foreach(WallInformation info in levelData.wallList) {
			CreateWall(info);
		}

		TutorialCommentManager commentManager = GameObject.FindGameObjectWithTag("Comment").GetComponent<TutorialCommentManager>();
		foreach(CommentInformation info in levelData.commentList) {
			CreateComment(commentManager, info);
		}

		TutorialManager tutorialManager = GameObject.FindGameObjectWithTag("TutorialManager").GetComponent<TutorialManager>();
		foreach(TutorialInformation info in levelData.tutorialList) {
			CreateTutorial(tutorialManager, info);
		}

		if(waitingCells.Count == 0) {
			board.SendMessage("AllAppear");
		}
	}

	/// <summary>
	/// Makes the cells waiting for this message; the last of them sends AllAppear.
	/// </summary>
	void OnTutorialEvent(string msg) {
		if(waitingCells.Count == 0) {
			return;
		}

		List<CellBasedInformation> appearList = new List<CellBasedInformation>();
		foreach(CellBasedInformation info in waitingCells) {
			if(info.appearMsg == msg) {
				appearList.Add(info);
			}
		}

		foreach(CellBasedInformation info in appearList) {
			waitingCells.Remove(info);
			CreateCell(info);
		}

		if(waitingCells.Count == 0) {
			board.SendMessage("AllAppear");
		}
	}

	void CreateCell(CellBasedInformation info) {
		CharacterBasedInformation cinfo = board.dataBank.GetCharacterInformation(info.character);
		GameObject obj = (GameObject)Instantiate(cinfo.characterSpritePrefab);
		obj.transform.parent = board.transform;

		CellBase cell = obj.GetComponent<CellBase>();
		cell.Initialize(info);

		if(levelData.cellMovementList.ContainsKey(info.tID)) {
			Movement movement = obj.GetComponent<Movement>();
			movement.id = info.tID;
			SetMovement(movement, levelData.cellMovementList[info.tID]);
		}

		// a cell made while the game is paused stays paused with it
		FollowPause(obj);
		GameObject.FindGameObjectWithTag("ItemManager").SendMessage("AddReadyObj", obj);
	}

	void CreateWall(WallInformation info) {
		GameObject obj = (GameObject)Instantiate(wallPrefab);
		obj.transform.parent = board.transform;
		obj.transform.localPosition = info.position;

		// Wall.Start hands this collider's size to the wall's own collider
		Wall wall = obj.GetComponent<Wall>();
		wall.itemtype = info.itemtype;
		wall.collider.size = new Vector3(info.size.x, info.size.y, wall.collider.size.z);

		if(info.movement != null) {
			SetMovement(obj.GetComponent<Movement>(), info.movement);
		}
		FollowPause(obj);
	}

	void SetMovement(Movement movement, MovementInformation info) {
		movement.type = info.type;
		movement.appearMsg = info.appearMsg;
		movement.path = new List<Vector3>(info.path);
		movement.speed = info.speed;
		movement.loop = info.loop;
	}

	void FollowPause(GameObject obj) {
		foreach(PausibleBehaviour b in obj.GetComponentsInChildren<PausibleBehaviour>()) {
			b.Pause(!board.onStart);
		}
	}

	void CreateComment(TutorialCommentManager commentManager, CommentInformation info) {
		GameObject obj = (GameObject)Instantiate(commentPrefab);
		TutorialComment comment = obj.GetComponent<TutorialComment>();
		comment.comment = info.comment;
		comment.appearMsg = info.appearMsg;
		comment.disappearMsg = info.disappearMsg;
		comment.subMsg = info.subMsg;
		comment.pause = info.pause;
		comment.eventMsg = info.eventMsg;
		comment.endPause = info.endPause;
		comment.position = info.position;
		comment.basePosition = info.basePosition;
		comment.linkurl = info.linkurl;

		commentManager.AddTutorialComments(new object[] { obj, info.pause, (int)info.basePosition });
		// a LEFT bubble places itself from position as it starts
		obj.transform.localPosition = info.position;
	}

	void CreateTutorial(TutorialManager tutorialManager, TutorialInformation info) {
		GameObject prefab = null;
		foreach(GameObject p in tutorialPrefabs) {
			if(p.name == info.image) {
				prefab = p;
			}
		}

		GameObject obj = (GameObject)Instantiate(prefab);
		Tutorial tutorial = obj.GetComponent<Tutorial>();
		tutorial.appearMsg = info.appearMsg;
		tutorial.disappearMsg = info.disappearMsg;
		tutorial.subMsg = info.subMsg;

		tutorialManager.AddTutorial(obj);
		obj.transform.localPosition = info.position;
	}
}
