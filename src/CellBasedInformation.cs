using UnityEngine;

/// <summary>
/// What the map gives one cell. GameBoard.ChangeToActiveCell hands it on to the cell that takes
/// this one's place.
/// </summary>
[System.Serializable()]
public class CellBasedInformation
{
	public int tID;
	public Vector3 position;
	public CellBase.Tribe tribe = CellBase.Tribe.NEUTRALITY;
	public CellBase.Character character = CellBase.Character.NEUTRALITY;

	// seeds at the start; a neutral cell taken over starts again from here plus the surplus
	public int initSeed;

	// tribe of the king in lower case ("galvovex", "neutrality", ...): taking this cell ends the
	// level; empty for an ordinary cell
	public string king = string.Empty;

	// seconds between seed growths; 0 or less uses the cell's defaultSeedUpPeriod
	public float eventInterval = -1f;

	// class name of the IAIBase that drives the cell; empty for none
	public string aiName = string.Empty;

	// the tutorial message on which the cell appears; empty when it is there from the start
	public string appearMsg = string.Empty;

	public CellBasedInformation ()
	{
	}
}
