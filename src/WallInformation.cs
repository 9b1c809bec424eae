using UnityEngine;

/// <summary>
/// What the map gives one wall. A wall of itemtype "noitem" cannot be broken by the recycler.
/// </summary>
[System.Serializable()]
public class WallInformation
{
	// local position under the board
	public Vector3 position;
	// width and height of its collider
	public Vector2 size;
	public string itemtype = string.Empty;

	// null when the wall stands still
	public MovementInformation movement;

	public WallInformation ()
	{
	}
}
