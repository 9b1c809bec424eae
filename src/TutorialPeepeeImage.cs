/*
 * At Awake, sets the UISprite on the target, or on this object, to "peepee".
 */
using UnityEngine;

public class TutorialPeepeeImage : MonoBehaviour {

	private UISprite Peepee;
	public GameObject target;
	
	void Awake() {
		
		if (target == null) {
			target = gameObject;
		}
		
		
		this.Peepee = target.GetComponent<UISprite>();
		
		Peepee.spriteName = "peepee";
	}
}
