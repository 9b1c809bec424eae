using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the map gives a cell's or a wall's Movement: when it plays, its path and its speed.
/// </summary>
[System.Serializable()]
public class MovementInformation
{
	public Movement.Type type = Movement.Type.NONE;

	// the tutorial message that starts a MESSAGE movement
	public string appearMsg = string.Empty;

	// local positions under the board, visited in order
	public List<Vector3> path = new List<Vector3>();
	public float speed = 1f;
	public bool loop = false;

	public MovementInformation ()
	{
	}
}
