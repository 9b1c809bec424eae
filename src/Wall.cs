/*
 * Registers the wall with the GameBoard on start and copies the assigned collider's center and
 * size onto its own BoxCollider. A wall whose itemtype is "noitem" is unregistered again.
 */
using UnityEngine;

public class Wall : MonoBehaviour {	
	public BoxCollider collider;
	public string itemtype;
	
	// Use this for initialization
	void Start () {		
		GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().RegistWallObj(this.gameObject);
		
		((BoxCollider)gameObject.collider).center = collider.center;
		((BoxCollider)gameObject.collider).size = collider.size;
		
		if(itemtype == "noitem") GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().UnregistWallObj(this.gameObject);		
	}
	
	void OnDestroy () {
			
	}
}
