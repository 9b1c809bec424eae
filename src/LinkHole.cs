using UnityEngine;

/// <summary>
/// A place a tentacle can be sent to. Registers itself with the GameBoard as it wakes; its bounds
/// follow the collider radius that GameBoard.SetRadius widens while the player drags.
/// </summary>
public abstract class LinkHole : PausibleBehaviour {

	public int tID;

	// turned toward the aim (UIAngle) or the focused cell (FocusLocation); may be left empty
	public Transform lookTransform;

	protected GameBoard board;

	protected virtual void Awake() {
		board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		board.RegistLinkable(this);
	}

	/// <summary>
	/// A square around the hole's centre as wide as its collider.
	/// </summary>
	public Bounds GetBounds() {
		CapsuleCollider cc = gameObject.GetComponent<CapsuleCollider>();
		float size = cc.radius * 2;
		return new Bounds(transform.position, new Vector3(size, size, size));
	}

	public Vector2 position {
		get {
			return transform.position;
		}
	}

	/// <summary>
	/// Sent to every hole when a drag starts, with the x and y where it started.
	/// </summary>
	void FocusLocation(object[] pos) {
		Vector2 focusPos = new Vector2((float)pos[0], (float)pos[1]);
		if(lookTransform != null && focusPos != position) {
			lookTransform.rotation = Quaternion.Euler(0, 0, new Line2(position, focusPos).Angle());
		}
	}

	/// <summary>
	/// Sent to the hole being dragged from, with the angle of the drag.
	/// </summary>
	void UIAngle(float angle) {
		if(lookTransform != null) {
			lookTransform.rotation = Quaternion.Euler(0, 0, angle);
		}
	}

	/// <summary>
	/// Sent when the hole stops being the player's selection (it disappears, or the level ends).
	/// </summary>
	protected virtual void OnUnselect() {
		if(lookTransform != null) {
			lookTransform.rotation = Quaternion.identity;
		}
	}
}
