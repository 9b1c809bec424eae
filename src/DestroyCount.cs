/*
 * Destroys its own GameObject after destroyTime seconds, or at once when the application is
 * paused.
 */
using UnityEngine;

public class DestroyCount : MonoBehaviour
{
	
	public float destroyTime;

	void Start () 
	{
		Invoke("Dest",destroyTime);
	}
	
	void Dest()
	{
		Destroy(this.gameObject);
	}
	
	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			Dest();
		}
	}
}
