using UnityEngine;

/// <summary>
/// A behaviour whose per-frame work stops while the game is paused. Subclasses put that work in
/// PausibleUpdate and define no Update of their own.
/// </summary>
public abstract class PausibleBehaviour : MonoBehaviour {
	
	/// <summary>
	/// True while PausibleUpdate runs; GameManager clears it through Pause(true).
	/// </summary>
	public bool onStart = true;
	
	protected void Update() {
		if(onStart)
			PausibleUpdate();
	}
	
	protected abstract void PausibleUpdate();
	
	/// <summary>
	/// Called by GameManager on every PausibleBehaviour under it, and received as the "Pause"
	/// message.
	/// </summary>
	public void Pause(bool isPause) {
		onStart = !isPause;
	}
}
