/*
 * Moves this object to each position it is sent, with z fixed at -2.
 */
using UnityEngine;

public class GalvovexFocus : MonoBehaviour {
	
	Vector3 pos;
	
	void GalvovexMovingUpdate(Vector3 updatepos) {
		pos = new Vector3(updatepos.x, updatepos.y, -2f);
		gameObject.transform.position = pos;
	}
}
