/*
 * At Awake, sets the UISprite on the target, or on this object when none is set, to "galvovex".
 */
using UnityEngine;

public class TutorialGalvovexImage : MonoBehaviour {

	private UISprite Galvovex;
	public GameObject target;
	
	void Awake() {
		
		if (target == null) {
			target = gameObject;
		}
		
		
		this.Galvovex = target.GetComponent<UISprite>();
		
		Galvovex.spriteName = "galvovex";
	}
}
