using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Applies the skills. A ONE_CLICK skill takes effect at once on every target that can take it. A
/// DOUBLE_CLICK skill is armed: each target that can take it gets the buff as its select buff, and
/// the BuffManager of the one the player taps reports back through OnAddBuff. A use is charged to
/// the skill's free uses first, then to coins.
/// </summary>
public class ItemManager : MonoBehaviour {
	
	// buff templates, one per skill type
	public BuffCache buffCache;
	// the object with MouseInputManager; its touch layers follow the armed skill
	public GameObject inputManager;
	
	// the armed DOUBLE_CLICK skill, null when none is armed
	Item armedItem = null;
	Buff armedBuff = null;
	
	// objects holding the armed skill as their select buff
	List<GameObject> readyObjs = new List<GameObject>();
	
	void UseItem(Item item)
	{
		GameItem gameItem = item.GetComponent<GameItem>();
		Buff buff = buffCache.GetBuff(item.type);
		
		if(gameItem.type == GameItem.Types.ONE_CLICK)
		{
			foreach(GameObject target in GetTargets(item.type))
			{
				// each target gets its own copy, so each counts its own duration
				target.SendMessage("AddBuff", buff.Clone());
			}
			Charge(item);
		}
		else if(gameItem.type == GameItem.Types.DOUBLE_CLICK)
		{
			if(armedBuff != null)
			{
				Disarm();
			}
			
			armedItem = item;
			armedBuff = buff;
			
			foreach(GameObject target in GetTargets(item.type))
			{
				Arm(target);
			}
			SetTouchLayer(item.type);
		}
	}
	
	/// <summary>
	/// Sent by the BuffManager of the tapped target just before it applies the buff: charges the
	/// use, moves the skill button into USE and disarms the other targets.
	/// </summary>
	void OnAddBuff(Buff buff)
	{
		Charge(buff.item);
		buff.item.SendMessage("OnUseItem");
		Disarm();
	}
	
	void CancelItem(Buff.Type type)
	{
		if(armedBuff != null && armedBuff.type == type)
		{
			Disarm();
		}
	}
	
	/// <summary>
	/// A cell that appeared while a skill is armed (a capture makes a new cell object) is armed too
	/// when it can take the skill.
	/// </summary>
	void AddReadyObj(GameObject obj)
	{
		if(armedBuff != null && CanTake(obj, armedBuff.type))
		{
			Arm(obj);
		}
	}
	
	/// <summary>
	/// While the game is paused the armed skill's targets are not touchable; its layers come back
	/// on resume.
	/// </summary>
	void Pause(bool isPause)
	{
		if(armedBuff != null)
		{
			if(isPause)
			{
				inputManager.SendMessage("SetTouchLayerDefault");
			}
			else
			{
				SetTouchLayer(armedBuff.type);
			}
		}
	}
	
	void Arm(GameObject target)
	{
		// Clone leaves receiver and item out, so they are set on each copy.
		Buff buff = armedBuff.Clone();
		buff.receiver = gameObject;
		buff.item = armedItem;
		
		target.SendMessage("AddOnSelectBuff", buff);
		readyObjs.Add(target);
	}
	
	void Disarm()
	{
		foreach(GameObject obj in readyObjs)
		{
			// cells replaced by a capture are gone already
			if(obj != null)
			{
				obj.SendMessage("RemoveOnSelectBuff");
			}
		}
		readyObjs.Clear();
		
		armedItem = null;
		armedBuff = null;
		inputManager.SendMessage("SetTouchLayerDefault");
	}
	
	void SetTouchLayer(Buff.Type type)
	{
		if(type == Buff.Type.BREAK_WALL)
		{
			inputManager.SendMessage("SetTouchLayerWall");
		}
		else
		{
			inputManager.SendMessage("SetTouchLayerLinkable");
		}
	}
	
	/// <summary>
	/// Spends one free use of the skill when there is one, otherwise its price in coins.
	/// </summary>
	void Charge(Item item)
	{
		int index = item.GetComponent<GameItem>().itemIndex;
		int reward = 0;
		int price = 0;
		
		if(index == 1)
		{
			reward = StaticManager.skill1;
			price = StaticManager.skill1price;
		}
		else if(index == 2)
		{
			reward = StaticManager.skill2;
			price = StaticManager.skill2price;
		}
		else if(index == 3)
		{
			reward = StaticManager.skill3;
			price = StaticManager.skill3price;
		}
		else if(index == 4)
		{
			reward = StaticManager.skill4;
			price = StaticManager.skill4price;
		}
		
		if(reward > 0)
		{
			PreferencesManager.SetItem(index, reward - 1);
		}
		else
		{
			PreferencesManager.SetSunlight(StaticManager.coin - price);
			GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
		}
	}
	
	List<GameObject> GetTargets(Buff.Type type)
	{
		GameBoard board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		List<GameObject> targets = new List<GameObject>();
		
		if(type == Buff.Type.BREAK_WALL)
		{
			foreach(GameObject wall in board.GetAllWalls())
			{
				if(wall != null && CanTake(wall, type))
				{
					targets.Add(wall);
				}
			}
		}
		else
		{
			foreach(CellBase cell in board.GetAllCells())
			{
				if(CanTake(cell.gameObject, type))
				{
					targets.Add(cell.gameObject);
				}
			}
		}
		return targets;
	}
	
	/// <summary>
	/// Walls take the recycler; the player's active cells take the healer; other tribes' active
	/// cells take the lightning (neutral cells left out); every cell not the player's takes the
	/// converter. Only objects with a BuffManager take any.
	/// </summary>
	bool CanTake(GameObject obj, Buff.Type type)
	{
		if(obj.GetComponent<BuffManager>() == null)
		{
			return false;
		}
		
		if(type == Buff.Type.BREAK_WALL)
		{
			return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetAllWalls().Contains(obj);
		}
		
		CellBase cell = obj.GetComponent<CellBase>();
		if(cell == null)
		{
			return false;
		}
		
		if(type == Buff.Type.SEED_SPEED_UP)
		{
			return cell as ActiveCell != null && cell.tribe == CellBase.Tribe.GALVOVEX;
		}
		else if(type == Buff.Type.SEED_MINUS)
		{
			return cell as ActiveCell != null && cell.tribe != CellBase.Tribe.GALVOVEX && cell.tribe != CellBase.Tribe.NEUTRALITY;
		}
		else if(type == Buff.Type.CHANGE_TO_GALVOVEX)
		{
			return cell.tribe != CellBase.Tribe.GALVOVEX;
		}
		return false;
	}
}
