/*
 * Bridges in-game purchase and progress ids to conversion tracking in the Android activity through
 * Unity's Java interop. At startup the object survives scene loads and makes one probe call into
 * the current activity. Only when that call returns is the plugin marked as working. Later,
 * AdwordsTrackingAndroid maps an id string to a fixed label and a value string and hands the pair
 * to the activity. Every such call is dropped while the probe has not succeeded.
 */
using UnityEngine;

public class AdwordsConversionAndroid : MonoBehaviour {

	/// <summary>
	/// Set only after the startup probe call returns; it guards every later call into the activity.
	/// </summary>
	private bool pluginWork;
	
	// Use this for initialization
	void Start () {
		// Keeps this component alive across scene loads, so the flag set by the probe stays valid
		// for the rest of the session.
		DontDestroyOnLoad(gameObject);
		
		ConversionChecking();
	}
	
	
	private void ConversionChecking() {
		
		// Reaches the running activity through UnityPlayer.currentActivity; both Java handles are
		// disposed when their using blocks end.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{	
  			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
    			// If this Java call throws, the next line is skipped, pluginWork stays false and
    			// every later tracking call becomes a no-op.
    			jo.Call("ConversionChecking", "java android to unity : Plugin Working");
    			pluginWork = true;
  				
			}
		}
	}
	
	private void ConversionTrackingPapayaAndroid(string a, string b) {
		// Without a successful probe the whole call is skipped, and nothing reaches the activity.
		if (pluginWork) {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{	
  				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
	    			jo.Call("ConversionTrackingPapaya", a, b);
  				}
			}
		}
	}
	
	/// <summary>
	/// Has no access modifier, so it is private, but Unity messaging can still reach it by name.
	/// Each matched id sends its own label with the value string written beside it, e.g. "coin3"
	/// sends CONVERSION_LABEL_COIN3 with "3,5". Ids that match no branch send nothing. Values keep
	/// a comma as the decimal separator and pass through as unparsed strings.
	/// </summary>
	void AdwordsTrackingAndroid(string id) {
		// Logs every incoming id, matched or not, before any branch runs.
		Debug.Log("AdwordsTracking : " + id);
		
		if (id == "install") {
		} else if (id == "coin1") {
			//0,7 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN1","0,7");
		} else if (id == "coin2") {
			//1,4 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN2","1,4");
		} else if (id == "coin3") {
			//3,5 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN3","3,5");
		} else if (id == "coin4") {
			//7,0 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN4","7,0");
		} else if (id == "coin5") {
			//14,0 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN5","14,0");
		} else if (id == "coin6") {
			//70,0 coin
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_COIN6","70,0");
		} else if (id == "sunlight1") {
			//1,4
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_SUNLIGHT1","1,4");
		} else if (id == "sunlight2") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_SUNLIGHT2","3,5");
		} else if (id == "sunlight3") {
			//8,4
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_SUNLIGHT3","8,4");
		} else if (id == "sunlight4") {
			//15,4
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_SUNLIGHT4","15,4");
		} else if (id == "chapter1") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER1","0,7");
		} else if (id == "chapter2") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER2","0,7");
		} else if (id == "chapter3") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER3","0,7");
		} else if (id == "chapter4") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER4","0,7");
		} else if (id == "chapter5") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER5","0,7");
		} else if (id == "chapter6") {
			//0,7
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_CHAPTER6","0,7");
		} else if (id == "promotion01") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION1","3,5");
		} else if (id == "promotion2") {
			//15,4
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION2","15,4");
		} else if (id == "promotion3") {
			//15,4
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION3","15,4");
		} else if (id == "promotion4") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION4","3,5");
		} else if (id == "promotion5") {
			//7,0
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION5","7,0");
		} else if (id == "promotion6") {
			//7,0
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION6","7,0");
		} else if (id == "promotion7") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION7","3,5");
		} else if (id == "promotion8") {
			//7,0
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION8","7,0");
		} else if (id == "promotion9") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION9","3,5");
		} else if (id == "promotion10") {
			//3,5
			ConversionTrackingPapayaAndroid("CONVERSION_LABEL_PROMOTION10","3,5");
		}
	}
	
	private void ConversionLog(string msg)
	{
	}
	
}
