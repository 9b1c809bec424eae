/*
 * Keeps a per-object list of timed buffs and applies or reverses their effects on the ActiveCell
 * or wall it sits on. Each update adds frame time to every buff and detaches those whose time has
 * reached duration. A buff waiting for selection is held in onSelectBuff. jyOnMouseDown spreads
 * BREAK_WALL to nearby walls, notifies the buff's receiver, and then adds the buff here through
 * AddBuff, which replaces any buff of the same type. Attaching also spawns effects and drives
 * skill UI messages, and for some types it tells the item manager to cancel the item.
 */
using UnityEngine;
using System.Collections.Generic;

//activecell 과 wall 에 같이 달려있다. 
//gameboard 에서 일괄 관리하자고 했었으나, 불필요한 공간낭비 - cpu 연산이 우려되어 이렇게했다.

public class BuffManager : PausibleBehaviour {
	
	/// <summary>
	/// Cleared only by RemoveOnSelectBuff; OnMouseDownBuff sets onSelectBuff to null but leaves
	/// this flag as it is.
	/// </summary>
	public bool isOnSelecBuff = false;
	public Buff onSelectBuff;
	
	public List<Buff> buffList = new List<Buff>();
	
	protected override void PausibleUpdate () {
		
		//buff
		if(buffList.Count > 0)
		{
			// Time is added before the timeout check, so a buff with duration 0 is removed on the
			// first update after it is added.
			AddBuffTime(Time.deltaTime);
			RemoveTimeoutBuff();
		}
	}
	
	
	/// <summary>
	/// Reverses the speed multiplier change made on attach and restarts seedUpTimeSum; the other
	/// types have no reversal, and only their effect object is destroyed.
	/// </summary>
	void DetatchBuff(Buff buff){
		
		ActiveCell activeCell = gameObject.GetComponent<ActiveCell>();
		
		if(activeCell != null)
		{
			if(buff.type == Buff.Type.SEED_SPEED_UP)
			{
				activeCell.seedUpTimeSum = 0.0f;
				activeCell.seedUpMuliplyer = activeCell.seedUpMuliplyer + buff.values[0];
			}
			
			else if(buff.type == Buff.Type.SEED_SPEED_DOWN)
			{
				activeCell.seedUpTimeSum = 0.0f;
				activeCell.seedUpMuliplyer = activeCell.seedUpMuliplyer - buff.values[0];
			}
		}			
		
		if(buff.effectObj != null) Destroy(buff.effectObj);
	}
	
	
	/// <summary>
	/// Applies a buff's immediate effect without notifying the item manager; walls hit by an area
	/// BREAK_WALL get the buff this way. Speed buffs subtract or add values[0] to seedUpMuliplyer,
	/// and DetatchBuff undoes that change.
	/// </summary>
	void AtachBuffNoCancel(Buff buff)
	{			
		CellBase cellBase = gameObject.GetComponent<CellBase>();
		ActiveCell activeCell = cellBase as ActiveCell;
		buff.startTime = Time.time;
		
		if(cellBase != null)
		{
			if(buff.type == Buff.Type.SEED_SPEED_UP && activeCell != null)
			{
				activeCell.seedUpMuliplyer -= buff.values[0];
			}
			
			//수치 직접 부여
			else if(buff.type == Buff.Type.SEED_SPEED_DOWN && activeCell != null)
			{
				activeCell.seedUpMuliplyer += buff.values[0];
			}
			
			else if(buff.type == Buff.Type.SEED_PLUS)
			{
				activeCell.seed = activeCell.seed + (int)buff.values[0];
			}
			
			else if(buff.type == Buff.Type.SEED_MINUS)
			{
				// Removes at most seed-1, so the seed stays at least 1: with seed 3 and value 5,
				// min(5, 2) = 2 is taken away, leaving 1.
				activeCell.seed = activeCell.seed - (int)Mathf.Min(buff.values[0], (float)(activeCell.seed - 1));
			}
			
			else if(buff.type == Buff.Type.NUCLIA_SEED_PLUS)
			{
				if(activeCell != null)
				{
					// objs must hold a boxed int tribe, a boxed int character, an IAIBase and a
					// boxed float, in that order; unboxing any other type throws
					// InvalidCastException.
					activeCell.AddSeed ( (int)buff.values[0],
						(CellBase.Tribe) ( (int)buff.objs[0] ),
						(CellBase.Character) ( (int)buff.objs[1] ),
						(IAIBase) buff.objs[2],
						(float) buff.objs[3] );
				}
			}
			else if(buff.type == Buff.Type.CHANGE_TO_GALVOVEX)
			{
				GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().ChangeToActiveCell(
					cellBase, CellBase.Tribe.GALVOVEX, CellBase.Character.GALVOVEX, 0 , null, -1f);
			}
			
			// Effects are spawned only after the type's change is applied, and only for CellBase
			// objects; walls spawn theirs in AniComplete.
			if(buff.effectPrefab != null)
			{
				buff.effectObj = InstanciateEffect(buff);
			}
		}
		//wall은 cellbase가 아니다.
		else
		{
			// Objects without a CellBase respond only to BREAK_WALL.
			if(buff.type == Buff.Type.BREAK_WALL)
			{
				BreakWall();
			}
		}
	}
	
	/// <summary>
	/// Does the same as AtachBuffNoCancel, and for these four types it then sends CancelItem with
	/// the buff type to the object tagged ItemManager.
	/// </summary>
	void AtatchBuff(Buff buff){
		
		AtachBuffNoCancel(buff);
		if(buff.type == Buff.Type.BREAK_WALL
			|| buff.type == Buff.Type.CHANGE_TO_GALVOVEX
			|| buff.type == Buff.Type.SEED_PLUS
			|| buff.type == Buff.Type.SEED_MINUS)
		{
			GameObject.FindGameObjectWithTag("ItemManager").SendMessage("CancelItem", buff.type);	
		}
	}
	
	//버프 달려는 놈이 이미 버프를 가지고 있으면 취소
	//누적되는 건 없다.
	//중첩되선 안되는 케이스
	void AddBuff(Buff buff){
		
		// Removing and detaching the old buff first keeps one buff per type. For example, two
		// SEED_SPEED_UP buffs of 0.5 apply -0.5, +0.5 and then -0.5, a net -0.5 instead of -1.
		Buff cBuff = IsContainBuff(buff.type);
		
		if(cBuff != null)
		{
			buffList.Remove(cBuff);
			DetatchBuff(cBuff);
		}
		
		buffList.Add(buff);		
		AtatchBuff(buff);
	}
	
	void RemoveOnSelectBuff(){
		isOnSelecBuff = false;		
	}
	
	void AddOnSelectBuff(Buff buff){
		onSelectBuff = buff;
		isOnSelecBuff = true;
	}
	
	void OnMouseDownBuff(){
		//상태에 바로 적용 할 수있는 것은 Onselect를 하지 않는다.
		if(onSelectBuff != null){
			AddBuff(onSelectBuff);
			onSelectBuff = null;
		}
	}
	
	void jyOnMouseDown(Vector3 pos)
	{
		if(isOnSelecBuff)
		{
			if(onSelectBuff.type == Buff.Type.BREAK_WALL)
			{

				GameBoard gboard = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
				List<GameObject> walls = gboard.GetAllWalls();
				
				// Every wall other than this object that lies within values[1] of the click
				// position gets the buff applied directly, without the buff joining that wall's
				// buffList.
				foreach(GameObject wall in walls)
				{
					if(wall != null)
					{
						Vector3 wallPos = wall.transform.position;

						//떨어진 거리 < item.range
						if(new Line2(pos, wallPos).Distance() < onSelectBuff.values[1] 
							&& wall.gameObject != gameObject)
						{
							wall.gameObject.SendMessage("AtachBuffNoCancel", onSelectBuff);
						}
					}
				}
			}
		}
		
		if(isOnSelecBuff)
		{
			//continous item.
			Buff buff_ = onSelectBuff;
			// The receiver, if set, is told about the buff before the buff is added here.
			if(buff_ != null && buff_.receiver != null)
			{
				buff_.receiver.SendMessage("OnAddBuff", buff_);
			}

			OnMouseDownBuff();
		}
	}
	
	Buff IsContainBuff(Buff.Type type){
		
		foreach(Buff buff in buffList)
		{
			if(buff.type == type)
			{
				return buff;
			}
		}
		
		return null;
	}
	
	void RemoveTimeoutBuff(){
		
		// Timed-out buffs are collected first because removing from buffList inside its own
		// foreach would throw InvalidOperationException.
		List<Buff> removeList = new List<Buff>();
		
		foreach(Buff buff in buffList)
		{
			if(buff.duration <= buff.time)
			{
				removeList.Add(buff);
			}
		}
		
		foreach(Buff buff in removeList)
		{
			buffList.Remove(buff);
			DetatchBuff(buff);
		}
	}
	
	
	void AddBuffTime(float time){
		
		foreach(Buff buff in buffList)
		{
			buff.time = buff.time + time;
		}
	}
	
	/*
	 * buff's effect position : activecell(-Z) , wall(+Z)
	 * */
	GameObject InstanciateEffect(Buff buff)
	{
		if(buff.effectPrefab != null)
		{
			Vector3 v = transform.position;
			GameObject[] go = new GameObject[5];
			
			// Non-wall effects use only effectPrefab[0], placed 1 unit toward negative z and
			// parented so it follows this object and is destroyed with it. UISkill then receives
			// the position, and for three of the types it also gets a UseSkill message.
			if(buff.type != Buff.Type.BREAK_WALL)
			{
				if(buff.effectPrefab != null 
					&& buff.effectPrefab.Length > 0 
					&& buff.effectPrefab[0] != null)
				{
					 go[0] = (GameObject)GameObject.Instantiate(
						buff.effectPrefab[0], new Vector3(v.x, v.y, v.z - 1f), Quaternion.identity);   
				
					//부모 자식 관계 
					go[0].transform.parent = transform;
				}		
				
				/*
				 * special case
				 * 스킬에 버프 표시.
				 * 차용된 버프는 스킬이 누른 이후에 표시 된다.
				 * 이미지위치는 스킬 얼군에 표시
				 * */
				GameObject.FindGameObjectWithTag("UISkill")
					.SendMessage("getEffectPosition", new Vector3(v.x, v.y, v.z));
				
				if(buff.type == Buff.Type.SEED_MINUS)
				{
					GameObject.FindGameObjectWithTag("UISkill")
						.SendMessage("UseSkill", "skill1");
				}
				else if(buff.type == Buff.Type.SEED_SPEED_UP)
				{
					GameObject.FindGameObjectWithTag("UISkill")
						.SendMessage("UseSkill", "skill2");
				}else if(buff.type == Buff.Type.CHANGE_TO_GALVOVEX)
				{
					GameObject.FindGameObjectWithTag("UISkill")
						.SendMessage("UseSkill", "skill4");
				}
				
			}
			else
			{
				// Each wall prefab is spawned 0.001 toward positive z and is not parented, so it
				// outlives the wall when AniComplete destroys it; only go[0] is returned.
				for(int i = 0;i < buff.effectPrefab.Length; i++)
				{
					//이펙트의 종류별로.
					go[i] = (GameObject)GameObject.Instantiate(
						buff.effectPrefab[i], new Vector3(v.x, v.y, v.z + 0.001f), Quaternion.identity);   
				}
			}
			return go[0];
		}
		return null;
	}
	
	public void BreakWall()
	{
		// Plays the default clip of the Animation on the child found under the name Wall.
		Animation ani = Utils.getChildObj(gameObject, "Wall").GetComponent<Animation>();
		ani.Play();
	}
	
	
	/// <summary>
	/// Spawns the effect of the first buff in the list if that buff's first prefab is set, then
	/// destroys this whole object.
	/// </summary>
	public void AniComplete()
	{
		if(buffList.Count > 0 
		&& buffList[0].effectPrefab[0] != null)
		{
			buffList[0].effectObj = InstanciateEffect(buffList[0]);
		}
		
		Destroy (gameObject);
	}
}

[System.Serializable]
public class Buff{

	/// <summary>
	/// Unity serializes enum fields as their integer values, so reordering or inserting members
	/// changes what saved inspector settings mean.
	/// </summary>
	public enum Type{
		SEED_SPEED_DOWN,
		SEED_SPEED_UP,
		SEED_PLUS,
		SEED_MINUS,
		NUCLIA_SEED_PLUS,
		BREAK_WALL,
		CHANGE_TO_GALVOVEX,
	}
	
	public Type type = Type.SEED_SPEED_UP;
	
	public float startTime;
	public float duration;
	/// <summary>
	/// Seconds accumulated by AddBuffTime; the buff times out once this reaches duration.
	/// </summary>
	public float time;
	
	
	public GameObject[] effectPrefab;
	public GameObject effectObj = null;
	
	/// <summary>
	/// values[0] is the amount each type applies; BREAK_WALL also reads values[1] as the spread
	/// radius.
	/// </summary>
	public float[] values;
	public object[] objs;
	public GameObject receiver = null;
	public Item item;
	
	/// <summary>
	/// Makes a shallow copy: the arrays and effectObj are shared with the original, while receiver
	/// and item stay null.
	/// </summary>
	public Buff Clone(){
		
		Buff buff = new Buff();
		
		buff.type = type;
		
		//시작 시간 (for 타임아웃)
		buff.startTime = startTime;
		//버프 유지 시간
		buff.duration =  duration;
		//흐른 시간
		buff.time = time;
		
		//적용시 생성되는 이펙트
		buff.effectPrefab = effectPrefab;
		//실제 이펙트의 instance
		buff.effectObj = effectObj;
		//수치 정보. 종류가 다양해질 경우 대비. 베이스가 float
		buff.values = values;
		
		//추가 object들. 적용자나 피격자를 별도로 정의할 필요가 있다면 사용.
		buff.objs = objs;
		
		return buff;
	}
}
