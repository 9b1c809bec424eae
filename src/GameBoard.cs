/*
 * Runs one level's play field in Unity. It keeps registries of link holes, walls, movements and
 * tentacle targets, and turns mouse drags into guide-line visuals and tentacle cuts. Cell capture,
 * disappearance and disconnection arrive as public calls or SendMessage events. Each one updates
 * the registries, returns tentacles, and then runs the win/lose checks, which report to the object
 * tagged GameManager through SendMessage. The isPlaying flag makes sure only the first ShowSuccess
 * or ShowFail is ever sent, whichever path detects the ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBoard : PausibleBehaviour {

	/// <summary>
	/// Set by jyOnMouseDown and cleared by jyOnMouseUp, so a release without a matching press cuts
	/// nothing.
	/// </summary>
	bool isMouseDown;

	GameObject gameManager;

	public bool isDrawGuide;
	LevelData levelData;
	public Timer timer;

	// linkble
	public List<LinkHole> linkableList = new List<LinkHole>();
	public List<GameObject> wallList = new List<GameObject>();
	public List<Movement> moveList = new List<Movement>();
	public List<TentaclerTarget> targets = new List<TentaclerTarget>();

	public tk2dSprite guideSpritePrefab;
	public float guideAxisZ;
	/// <summary>
	/// Width of the unscaled guide sprite, read from the prefab bounds in Start; DrawGuideLine
	/// divides by it to stretch the sprite to the drag length.
	/// </summary>
	float guideSpriteWidth;
	tk2dSprite guideSprite;

	/// <summary>
	/// CapsuleCollider radii that SetRadius swaps between on every link hole.
	/// </summary>
	public float normalRadius;
	public float pressedRadius;

	// mouse events
	Line2 mouseDragLine = Line2.zero;

	// drag accept tribe
	public CellBase.Tribe ControllableTribe;

	/// <summary>
	/// Looked up in ChangeToActiveCell to find the prefab and data for a character.
	/// </summary>
	public DataBank dataBank = new DataBank();

	// property
	GameObject focus;
	/// <summary>
	/// True once DrawGuideLine has placed the focus marker for the current drag; RemoveGuideLine
	/// and destroyFocus reset it so the next drag places it again.
	/// </summary>
	bool onfocus;

	public GameItem[] otherItem;
	/// <summary>
	/// Receives UIAngle messages from DrawGuideLine and must be set before a guide longer than 0.15
	/// is drawn.
	/// </summary>
	public GameObject selectedObj;

	/// <summary>
	/// Reads the level description from the window on top of the WindowManager stack; Awake runs
	/// before Start, so levelData is ready when Start checks clearType.
	/// </summary>
	void Awake(){
		WindowData w = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		levelData = (LevelData)w.GetValue("LevelData");
	}

	void Start(){

		gameManager = GameObject.FindGameObjectWithTag ("GameManager");

		// set a guide line
		guideSprite = (tk2dSprite)Instantiate(guideSpritePrefab);
		guideSprite.transform.parent = transform;
		guideSprite.transform.localPosition = new Vector3(0, 0, guideAxisZ);
		// Bounds come from the prefab rather than the instance, so the width is measured before
		// any scaling is applied.
		guideSpriteWidth = guideSpritePrefab.GetBounds().size.x;
		guideSprite.renderer.enabled = false;

		// CheckEnd returns IEnumerator, so SendMessage starts it as a coroutine: a defence level
		// polls its timer from here.
		if(levelData.clearType == "defence"){
			gameObject.SendMessage ("CheckEnd", SendMessageOptions.DontRequireReceiver);
	
		}
		
		focus = GameObject.FindGameObjectWithTag ("Focus");
		
		onfocus = false;
	}

	/// <summary>
	/// Only AllAppear sets this; a defence level cannot succeed before it while time remains.
	/// </summary>
	private bool allappeared = false;

	/// <summary>
	/// Every non-null link hole must carry a CapsuleCollider, as GetComponent is used without a
	/// check.
	/// </summary>
	public void SetRadius(bool isPressed){
		foreach(LinkHole lh in linkableList){
			if(lh != null){
				CapsuleCollider cc = lh.gameObject.GetComponent<CapsuleCollider>();
				if(isPressed){
					cc.radius = pressedRadius;
				} else {
					cc.radius = normalRadius;
				}
			} 
		}
	}
	/// <summary>
	/// Cleared by whichever ending path fires first; every ShowSuccess and ShowFail send tests it,
	/// so the result is announced once.
	/// </summary>
	bool isPlaying = true;
	protected override void PausibleUpdate() {
	}
	
	/// <summary>
	/// Checks once per second forever. When missionTime*100 minus timer.time reaches zero (for
	/// example missionTime 3 with timer.time 300 gives 0), it reports failure if no controllable
	/// cell remains and success otherwise. The loop keeps running afterwards but sends nothing once
	/// isPlaying is false.
	/// </summary>
	IEnumerator CheckEnd() {
		while(true){
			float resttime = levelData.missionTime*100 - timer.time;
			
			if(resttime <= 0){
				if(isFailed() && isPlaying){
					isPlaying = false;
					gameManager.SendMessage("ShowFail");
				} else if(isPlaying){
					isPlaying = false;			 
					gameManager.SendMessage("ShowSuccess");
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	/// <summary>
	/// Moves only the start point of the drag line; the end point is set on release.
	/// </summary>
	void GalvovexMovingUpdate(Vector3 pos){
		mouseDragLine.pos1 = pos;
	}
	
	void jyOnMouseDown(Vector3 pos){
		isMouseDown = true;
		mouseDragLine.pos1 = pos;
	}
	
	/// <summary>
	/// The drag line from press to release is what cutTentaclers tests against each tentacle.
	/// </summary>
	void jyOnMouseUp(Vector3 pos){
		if (isMouseDown){
			isMouseDown = false;
			mouseDragLine.pos2 = pos;
			cutTentaclers();
		}
	}

	/// <summary>
	/// Called for each drag update; a zero-length line changes nothing.
	/// </summary>
	public void DrawGuideLine(Line2 line)
	{
		if (line.Distance() > 0)
		{
			// The sprite is anchored at the drag start. Its x scale is distance over sprite width,
			// so a 2-unit drag with a 0.5-wide sprite gives scale 4. Quaternion.Euler takes
			// degrees, so Angle() is used as degrees.
			guideSprite.transform.localPosition = Utils.vector2to3(line.pos1, guideAxisZ);
			// scale
			guideSprite.transform.localScale = new Vector3(line.Distance() / guideSpriteWidth, 1, 1);
			// rotation
			guideSprite.transform.rotation = Quaternion.Euler(0, 0, line.Angle());
			if(!guideSprite.renderer.enabled)
				guideSprite.renderer.enabled = true;
			
			// Short drags up to 0.15 leave the selected object's angle unchanged.
			if(line.Distance() > 0.15){
				selectedObj.SendMessage("UIAngle",line.Angle());
			}

			
			// Runs only on the first drawn frame of a drag. It moves and restarts the focus
			// animation and sends every link hole the start point as an object array of x and y.
			// Any item in LOCKON state is cancelled at the ItemManager and reset to ready, with
			// its LockOn animation played backwards.
			if(!onfocus) {
				focus.transform.position = new Vector3(line.pos1.x, line.pos1.y, -2);
				focus.animation.Stop();
				focus.animation.Play();
				onfocus = true;
				
				foreach(LinkHole lh in linkableList){
					lh.gameObject.SendMessage("FocusLocation", new object[]{line.pos1.x, line.pos1.y});
				}
				
				for(int i = 0; i < otherItem.Length; i++)
				{
					if (otherItem[i].state == States.LOCKON)
					{
						GameObject.FindGameObjectWithTag("ItemManager").SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type, SendMessageOptions.DontRequireReceiver);
						otherItem[i].SendMessage("ChangeToReady");
						otherItem[i].animation["LockOn"].speed = -1;
						otherItem[i].animation.Play("LockOn");
					}
				}

				
				
			}
			
			
		}
	}

	/// <summary>
	/// Parks the focus marker at (5, 5, -2) instead of deactivating it, the same spot
	/// RemoveGuideLine uses.
	/// </summary>
	void destroyFocus(){
		if(focus != null){
			focus.transform.position = new Vector3(5, 5, -2);
			onfocus = false;
		}
	}
	
	public void RemoveGuideLine()
	{
		guideSprite.renderer.enabled = false;
		focus.transform.position = new Vector3(5, 5, -2);
		onfocus = false;
	}

	// Link

	// 시작 세포가 사라지는 것
	public void Disappear(ActiveCell cell)
	{
		if (cell.onDrawGuide){
			RemoveGuideLine();
		}
		// Obtained before the cell is destroyed, because the parent is still needed for the
		// tentacle lookups, movement removal and tutorial event below.
		CellBase parent= cell.parent();

		// get tentaclers which connects to preCell
		CellAI ai = cell.gameObject.GetComponent<CellAI>();
	
		// First, tentacles of other cells aimed at the parent are sent back. Then this cell's own
		// tentacles are handed to the AI to return, and their core objects on both halves are
		// hidden.
		List<Tentacler> targets = ai.GetAllTargetTo(parent);
		foreach(Tentacler te in targets)
			te.SetReturning();
		
		List<Tentacler> list = ai.GetAllTentaclers(parent);
		ai.SetReturn(list);

		foreach(Tentacler te in list){
			List<Core> list0 = te.tentaclers[0].coreList;
			List<Core> list1 = te.tentaclers[1].coreList;
			foreach(Core c in list0){
				c.core.gameObject.SetActive(false);
			}
			        
			foreach(Core c in list1){
				c.core.gameObject.SetActive(false);
			}
		}

		// selected hole destroy
		cell.SendMessage ("OnUnselect");

		Movement m = parent.gameObject.GetComponent<Movement>();
		UnregistMoveObj(m);

		linkableList.Remove ((LinkHole)parent);
		
		GameObject.Destroy(cell.gameObject);

		// Reports a disappearance as "d(" plus the parent's tID plus ")" to the tutorial manager.
		GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "d(" + parent.GetComponent<LinkHole>().tID +")");

		// Unity's Destroy takes effect at the end of the frame, so the ending check is run 0.2
		// seconds later through Invoke instead of immediately.
		Invoke ("CheckGameEnding", 0.2f);

	}

	/// <summary>
	/// Same tentacle teardown as Disappear(ActiveCell), but the cell stays registered and alive.
	/// </summary>
	public void Disconnect(ActiveCell cell)
	{
		if (cell.onDrawGuide){
			RemoveGuideLine();
		}

		CellBase parent= cell.parent();

		// get tentaclers which connects to preCell
		CellAI ai = cell.gameObject.GetComponent<CellAI>();
		
		List<Tentacler> targets = ai.GetAllTargetTo(parent);
		foreach(Tentacler te in targets)
			te.SetReturning();
		
		List<Tentacler> list = ai.GetAllTentaclers(parent);
		ai.SetReturn(list);
		
		foreach(Tentacler te in list){
			List<Core> list0 = te.tentaclers[0].coreList;
			List<Core> list1 = te.tentaclers[1].coreList;
			foreach(Core c in list0){
				c.core.gameObject.SetActive(false);
			}
			
			foreach(Core c in list1){
				c.core.gameObject.SetActive(false);
			}
		}
	}

	// Link
	// 끊어진 세포가 사라지는 것
	public void Disappear(InactiveCell cell)
	{
		cell.SendMessage ("OnUnselect");

		CellBase parent = cell.parent();

		// Because cell is typed InactiveCell, this resolves to Disconnect(InactiveCell), which
		// uses the board's target registry rather than a CellAI.
		Disconnect (cell);

		Movement m = parent.gameObject.GetComponent<Movement>();
		UnregistMoveObj(m);
		
		linkableList.Remove ((LinkHole)parent);

		GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "d(" + parent.GetComponent<LinkHole>().tID +")");		

		GameObject.Destroy(cell.gameObject);

		Invoke ("CheckGameEnding", 0.2f);

	}
	// 끊어진 세포가 끊어지는 것
	public void Disconnect(InactiveCell tempCell)
	{
		// get tentaclers which connects to preCell
		CellBase parent = tempCell.parent();
		
		// An inactive cell is handled through the targets registry, so only tentacles registered
		// with RegistTarget are returned.
		List<Tentacler> targets = GetTentaclersTargetTo(parent);
		foreach(Tentacler te in targets)
			te.SetReturning();
	}
	
	// game ending
	public void CheckGameEnding(){



		if (isSuccess() && isPlaying){
			isPlaying = false;
			gameManager.SendMessage("ShowSuccess");
		} else if(isFailed() && isPlaying){
			isPlaying = false;
			gameManager.SendMessage("ShowFail");
		}
	}
	// 끊어진 세포가 끌리는 세포로 바뀌는 것
	public void ChangeToActiveCell(CellBase preCell, CellBase.Tribe tribe, CellBase.Character character, int plusSeed, IAIBase newAI, float eventInterval)
	{
		// Replaces preCell with a freshly instantiated active cell of the given tribe and
		// character at the same local position and under the same parent. It does nothing if the
		// character has no data.
		CellBasedInformation cellInfo = preCell.cellInformation;
		
		
		Transform hole = preCell.transform;
		CharacterBasedInformation cinfo = dataBank.GetCharacterInformation(character);

		// Captured before preCell is destroyed; a non-empty value means this capture ends the
		// game.
		string kingKilled = cellInfo.king;
		
		if(cinfo != null && cellInfo != null){
			GameObject cell = (GameObject)Instantiate(cinfo.characterSpritePrefab);
			ActiveCell ac = cell.GetComponent<ActiveCell>();
			ac.transform.parent = hole.parent;
			ac.transform.localPosition = hole.localPosition;
			ac.tribe = tribe;
			ac.character = character;
			ac.cellInformation = cellInfo;
			ac.cellInformation.eventInterval = eventInterval;

			ac.GetComponent<LinkHole>().tID = preCell.GetComponent<LinkHole>().tID;

			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "o(" + preCell.GetComponent<LinkHole>().tID + "->" 
			                                                         + tribe.ToString() +")");
			
			// A captured neutral cell keeps its initial seed plus the bonus; any other cell
			// restarts at 10 plus the bonus, so plusSeed 5 gives 15.
			if(preCell.tribe == CellBase.Tribe.NEUTRALITY){
				ac.seed = cellInfo.initSeed + plusSeed;
			} else {
				ac.seed = 10 + plusSeed;
			}

			if(preCell as ActiveCell != null) 
			{
				ActiveCell preActiveCell = (ActiveCell)preCell;
				// An active predecessor first recalls its tentacles and hands them to the new
				// cell, and drops the guide line if it was being dragged.
				preActiveCell.ReturnAllTentaclers();
				preActiveCell.ChangeTentaclersParent(ac);

				// if this cell has drag line..
				if(preActiveCell.onDrawGuide) {
					RemoveGuideLine();
				}
			}
			// set ai
			
			// AI setting 
			CellAI ai = cell.GetComponent<CellAI>();
			ai.ai = newAI;
		
			LevelData data = gameManager.GetComponent<GameManager>().levelData;

			// AI delay is a random value between the level's defaultAIDelay x and y.
			ai.timeRate = Random.Range(data.defaultAIDelay.x, data.defaultAIDelay.y);
			
			Movement preMove = preCell.gameObject.GetComponent<Movement>();
			Movement movement = cell.GetComponent<Movement>();
			
			// Movement state is copied into the new cell before the registries swap, so the
			// moveList keeps one entry for the position.
			movement.Copy(preMove);
			movement.ChangeGameObject(ac);
			
			UnregistMoveObj(preMove);
			RegistMoveObj(movement);
			
			// change target
			ChangeTarget(preCell, ac);

			linkableList.Remove((LinkHole)preCell);
			GameObject.Destroy(preCell.gameObject);

			// Initialize runs only after the new cell has its tribe, character, seed, information
			// and AI in place.
			ac.Initialize();

			GameObject.FindGameObjectWithTag ("ItemManager").SendMessage ("AddReadyObj", cell);


			// 이번에 왕이 죽었었는가?
			if (kingKilled != string.Empty){
				// then game is end.
				isPlaying = false;
				Debug.Log ("King is Dead");
				// "galvovex" king lost is a failure; "neutrality" king goes to whoever captured it;
				// any other king lost is a success.
				if(kingKilled == "galvovex") {
					gameManager.SendMessage("ShowFail");
				} else if (kingKilled == "neutrality") {
					if(tribe == CellBase.Tribe.GALVOVEX){
						gameManager.SendMessage("ShowSuccess");
					}

					else {
						gameManager.SendMessage("ShowFail");
					}
				}
				else{
					gameManager.SendMessage("ShowSuccess");
				}
			}

			// check ending
			if (isSuccess() && isPlaying){
				isPlaying = false;
				gameManager.SendMessage("ShowSuccess");
			} else if(isFailed() && isPlaying){
				isPlaying = false;
				gameManager.SendMessage("ShowFail");
			}
		}
	}

	void AllAppear(){
		allappeared = true;
	}
	/// <summary>
	/// Failure means no CellBase of ControllableTribe remains in linkableList; an empty list counts
	/// as failure.
	/// </summary>
	private bool isFailed()
	{
		foreach (LinkHole lh in linkableList){
			if(lh != null && lh as CellBase != null){
				CellBase aCell = (CellBase)lh;
				if(aCell.tribe == ControllableTribe){
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// For "normal", success when every cell is neutral or controllable. For "defence", success
	/// once time has run out. Before that, it needs AllAppear to have run and no hostile
	/// non-neutral cells. Any other clearType never succeeds.
	/// </summary>
	private bool isSuccess()
	{
		if (levelData.clearType == "normal") {
			foreach (LinkHole lh in linkableList){
				if(lh != null && lh as CellBase != null){
					CellBase aCell = (CellBase)lh;
					if(aCell.tribe != CellBase.Tribe.NEUTRALITY && aCell.tribe != ControllableTribe){
						return false;
					}
			}
		}
			return true;
		}
		else if (levelData.clearType == "defence") {
			if(levelData.missionTime*100 - timer.time >= 0){
				if(allappeared){
					foreach(LinkHole lh in linkableList){
						if(lh != null && lh as CellBase != null){
							CellBase aCell = (CellBase)lh;
							if(aCell.tribe != CellBase.Tribe.NEUTRALITY && aCell.tribe != ControllableTribe){
								return false;
							}
						}
						
					}
					return true;
				} else {
					return false;
				}
			}else {
				return true;
			}
		}
		else {
			return false;
		}
	}


	/// <summary>
	/// Points every registered target aimed at the old hole to the new one, and tells the shooting
	/// cell to retarget its tentacle too.
	/// </summary>
	private void ChangeTarget(LinkHole preLinkHole, LinkHole postLinkHole)
	{
		foreach(TentaclerTarget target in targets)
		{
			if(target.toLinkHole.gameObject == preLinkHole.gameObject)
			{
				target.toLinkHole = postLinkHole;
				target.fromCell.ChangeTarget(preLinkHole, postLinkHole);
			}
		}
	}
	

	public void cutTentaclers()
	{
		foreach(LinkHole SLink in linkableList){
			if(SLink != null && SLink as ActiveCell != null)
			{
				// With ControllableTribe set to ALL, every active cell's tentacles can be cut.
				if(((ActiveCell)SLink).tribe == ControllableTribe || ControllableTribe == CellBase.Tribe.ALL)
				{
					((ActiveCell)SLink).CutTentacler(mouseDragLine);
				}

			}
		}
	}

	public void RegistMoveObj(Movement movement)
	{
		moveList.Add(movement);
	}
	
	public void UnregistMoveObj(Movement movement)
	{
		moveList.Remove(movement);
	}

	public void RegistWallObj(GameObject wall)
	{
		wallList.Add(wall);
	}
	
	/// <summary>
	/// Two overloads: one takes the Movement explicitly, the other reads it from the wall's own
	/// component.
	/// </summary>
	public void UnregistWallObj(GameObject wall, Movement movement)
	{
		wallList.Remove(wall);
		UnregistMoveObj(movement);
	}
	public void UnregistWallObj(GameObject wall)
	{
		wallList.Remove(wall);
		UnregistMoveObj(wall.GetComponent<Movement>());
	}

	/// <summary>
	/// Each call builds a new list; an unmatched id gives an empty list.
	/// </summary>
	public List<Movement> GetMovementsById(int id)
	{
		List<Movement> temp = new List<Movement>();
		foreach(Movement m in moveList){
			if(m.id == id)
				temp.Add (m);
		}

		return temp;
	}

	public List<Movement> GetMovementsByMsg(string msg)
	{
		List<Movement> temp = new List<Movement>();
		foreach(Movement m in moveList){
			if(m.appearMsg == msg)
				temp.Add (m);
		}
		
		return temp;
	}

	// tantaclers

	public void RegistLinkable(LinkHole linkHole)
	{
		linkableList.Add(linkHole);
	}

	/// <summary>
	/// Registration is keyed on both gameObjects, so a repeated pair is ignored.
	/// </summary>
	public void RegistTarget(ActiveCell fromCell, LinkHole toLinkHole){
		if(!isRegistedTarget(fromCell, toLinkHole))
			targets.Add(new TentaclerTarget(fromCell, toLinkHole));
	}
	
	public bool isRegistedTarget(ActiveCell fromCell, LinkHole toLinkHole){
		foreach(TentaclerTarget target in targets)
		{
			if(target != null &&
			   target.fromCell.gameObject == fromCell.gameObject && target.toLinkHole.gameObject == toLinkHole.gameObject)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps scanning after a match, so with several matching entries the last one wins; null when
	/// none match.
	/// </summary>
	public Tentacler GetTentaclerTargetTo(ActiveCell fromCell, LinkHole toLinkHole){
		Tentacler temp = null;
		foreach(TentaclerTarget target in targets)
		{
			if(target != null &&
			   target.fromCell.gameObject == fromCell.gameObject && target.toLinkHole.gameObject == toLinkHole.gameObject){
				temp = target.fromCell.GetTentaclerTargetTo(toLinkHole);
			}
		}
		return temp;
	}

	public List<Tentacler> GetTentaclersTargetTo(LinkHole toLinkHole){
		List<Tentacler> temp = new List<Tentacler>();
		foreach(TentaclerTarget target in targets)
		{
			if(target != null &&
			   target.toLinkHole.gameObject == toLinkHole.gameObject){
				temp.Add(target.fromCell.GetTentaclerTargetTo(toLinkHole));
			}
		}
		return temp;
	}

	/// <summary>
	/// The break is required: removing from targets while the foreach continues would make the next
	/// iteration throw.
	/// </summary>
	public void UnresgistTarget(ActiveCell fromCell, LinkHole toLinkHole){
		foreach(TentaclerTarget target in targets)
		{
			if(target != null &&
			   target.fromCell.gameObject == fromCell.gameObject && target.toLinkHole.gameObject == toLinkHole.gameObject){
				targets.Remove(target);
				break;
			}
		}
	}
	
	public void UnresgistTarget(ActiveCell fromCell){
		foreach(TentaclerTarget target in targets)
		{
			if(target != null && target.fromCell.gameObject == fromCell.gameObject)
			{
				targets.Remove(target);
				break;
			}
		}
	}

	/// <summary>
	/// Edges count as inside, and the loop checks every hole rather than stopping at the first hit.
	/// </summary>
	public bool IsPositionOfLinkable(Vector2 pos)
	{
		bool rst = false;
		foreach(LinkHole target in linkableList)
		{
			Bounds bound = target.GetBounds();

			if (bound.min.x <= pos.x && bound.max.x >= pos.x &&
			    bound.min.y <= pos.y && bound.max.y >= pos.y)
			{
				rst = true;
			}
		}
		return rst;
	}

	public LinkHole GetLinkHoleOfPosition(Vector2 pos)
	{
		foreach(LinkHole target in linkableList)
		{
			Bounds bound = target.GetBounds();
			// The point takes the bounds' own z, so only x and y decide containment; the first
			// matching hole in list order is returned.
			if(bound.Contains(new Vector3(pos.x, pos.y, bound.center.z)))
				return target;
		}
		return null;
	}

	public List<GameObject> GetAllWalls(){
		// Returns the live registry list, so changes made by a caller change wallList itself.
		return wallList;
	}

	/// <summary>
	/// Sums getTotalSeed over active cells of ControllableTribe only; inactive cells add nothing.
	/// </summary>
	public int GetTotalControllableSeed()
	{
		List<CellBase> cells = GetAllCells();
		int total = 0;
		
		foreach(CellBase cell in cells)
		{
			if(cell != null)
			{
				if(cell as ActiveCell != null)
				{
					if(cell.tribe == ControllableTribe)
					{
						total += ((ActiveCell)cell).getTotalSeed();
					}
				}
			}
		}
		return total;
	}

	public int GetTotalAllCellSeed()
	{
		List<CellBase> cells = GetAllCells();
		int total = 0;
		
		foreach(CellBase cell in cells)
		{
			if(cell != null && cell as ActiveCell != null)
			{
				total += ((ActiveCell)cell).getTotalSeed();
			}
		}
		return total;
	}

	public List<CellBase> GetAllCells()
	{
		// convert to Cellbase
		List<CellBase> rst = new List<CellBase>();
		foreach(LinkHole lh in linkableList){
			if(lh != null && lh as CellBase != null){
				rst.Add((CellBase)lh);
			}
		}
		return rst;
	}

	/// <summary>
	/// Neutral cells count as enemies here because any tribe different from midCell's qualifies;
	/// the distance limit is inclusive.
	/// </summary>
	public List<CellBase> GetAllEnemyCells(CellBase midCell, float distance)
	{
		// convert to Cellbase
		List<CellBase> rst = new List<CellBase>();
		Vector3 pos = midCell.transform.position;
		foreach(LinkHole lh in linkableList){
			if(lh != null && lh as CellBase != null){
				CellBase aCell = (CellBase)lh;
				Vector3 atPos = aCell.transform.position;
				if(midCell.tribe != aCell.tribe && Vector3.Distance(pos, atPos) <= distance)
				{
					rst.Add((CellBase)lh);
				}
			}
		}
		return rst;
	}

	public bool IsRechable(LinkHole fromLinkHole, LinkHole toLinkHole){
		Vector3 from = fromLinkHole.transform.position;
		Vector3 to = toLinkHole.transform.position;
		float distance = Vector3.Distance(from, to);
		
		Ray ray = new Ray(from, to-from);
	    // The mask 1 << 18 tests only layer 18, so the target is reachable when nothing on that
	    // layer lies on the straight segment between the two holes.
	    return !Physics.Raycast(ray, distance, 1 << 18);
	}

	public List<CellBase> GetAllRechableEnemyCells(CellBase midCell, float distance)
	{
		// convert to Cellbase
		List<CellBase> rst = new List<CellBase>();
		Vector3 pos = midCell.transform.position;
		foreach(LinkHole lh in linkableList){
			if(lh != null && lh as CellBase != null){
				CellBase aCell = (CellBase)lh;
				Vector3 atPos = aCell.transform.position;
				// Unlike GetAllEnemyCells, neutral cells are skipped and a line-of-sight check
				// through IsRechable is required.
				if(midCell.tribe != aCell.tribe && aCell.tribe != CellBase.Tribe.NEUTRALITY 
				   && Vector3.Distance(pos, atPos) <= distance && IsRechable(midCell, aCell))
				{
					rst.Add((CellBase)lh);
				}
			}
		}
		return rst;
	}

}

/// <summary>
/// One registered tentacle link from an active cell to a hole; the board matches entries by the
/// gameObjects of both ends.
/// </summary>
public class TentaclerTarget
{
	public ActiveCell fromCell;
	public LinkHole toLinkHole;

	public TentaclerTarget(ActiveCell fromCell, LinkHole toLinkHole){
		this.fromCell = fromCell;
		this.toLinkHole = toLinkHole;
	}
}
