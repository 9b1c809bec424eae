/*
 * Forwards a label and value pair to conversion tracking code linked into the iOS build, then logs
 * the pair.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AdwordsConversionIOS : MonoBehaviour {

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void iOSPluginConversionTracking(string msg1, string msg2);

	private void ConversionTrackingPapayaiOS(string a, string b) {
		iOSPluginConversionTracking(a,b);
		Debug.Log(a + ", " + b);
	}
	
	private void AdwordsTrackingIOS(string id) {
	}
	
}
