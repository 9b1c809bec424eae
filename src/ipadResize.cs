/*
 * Rescales this object once at startup by screen aspect ratio. Ratios below 1.49 use ipadrate and
 * move it to ipostion, ratios from 1.49 up to 1.59 use iphonerate, and wider screens are left
 * unchanged.
 */
using UnityEngine;

public class ipadResize : MonoBehaviour {

	public float ipostion;
	public float iphonerate;
	public float ipadrate;
	
	void Awake () {

		float ratio = (float)Screen.width / (float)Screen.height;
		// Example: 1024×768 gives 1.33, the first branch; 960×640 gives 1.5, the second; 1136×640
		// gives 1.78, neither.
		if(ratio < 1.49 ) {
			gameObject.transform.localScale = new Vector3 (ipadrate,ipadrate,0f);	
			gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x,ipostion,0f);
		}
		else if( ratio >= 1.49 && ratio < 1.59 ) {
			gameObject.transform.localScale = new Vector3 (iphonerate,iphonerate,0f);	
		}
	
	}
}
