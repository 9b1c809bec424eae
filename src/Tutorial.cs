using UnityEngine;

/// <summary>
/// Acts only on messages; the per-frame update does nothing.
/// </summary>
public class Tutorial : PausibleBehaviour {
	
	public string appearMsg;
	public string disappearMsg;
	public string subMsg;
	
	protected override void PausibleUpdate()
	{
		
		
	}
	
	/// <summary>
	/// Sent by TutorialManager as the tutorial appears: its animation plays from the start.
	/// </summary>
	void OnPlay(){
		if(animation != null){
			animation.Stop();
			animation.Play();
		}
	}
	
	void OnTranslate(Vector3 center){
		// Moves the position 10 units toward the camera along z before passing it on, e.g. z 5
		// becomes -5.
		center.z = center.z - 10;
		SendMessage("SetTexturePosition", center);
	}
}
