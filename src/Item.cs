using UnityEngine;

/// <summary>
/// Sits beside each skill button (GameItem) and names the buff the skill hands out: SEED_MINUS
/// lightning, SEED_SPEED_UP healer, BREAK_WALL recycler, CHANGE_TO_GALVOVEX converter.
/// </summary>
public class Item : MonoBehaviour {
	
	public Buff.Type type;
	
}
