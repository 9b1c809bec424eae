using UnityEngine;

public static class Utils {
	
	/// <summary>
	/// Callable as v.vector2to3(z) or Utils.vector2to3(v, z).
	/// </summary>
	public static Vector3 vector2to3(this Vector2 v, float z) {
		return new Vector3(v.x, v.y, z);
	}
	
	/// <summary>
	/// Hundredths of a second as minutes, seconds and hundredths, e.g. 12345 gives "02:03.45".
	/// </summary>
	public static string TimeToString(int time) {
		int min = time / 6000;
		int sec = (time % 6000) / 100;
		int hundredth = time % 100;
		return min.ToString("D2") + ":" + sec.ToString("D2") + "." + hundredth.ToString("D2");
	}
	
	/// <summary>
	/// The first object named name anywhere under parent, searched depth first; null if none.
	/// </summary>
	public static GameObject getChildObj(GameObject parent, string name) {
		foreach(Transform child in parent.transform) {
			if(child.name == name)
				return child.gameObject;
			GameObject found = getChildObj(child.gameObject, name);
			if(found != null)
				return found;
		}
		return null;
	}
}
