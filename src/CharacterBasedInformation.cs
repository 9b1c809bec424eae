using UnityEngine;

/// <summary>
/// One entry of GameBoard.dataBank: the prefab of a character's cell.
/// </summary>
[System.Serializable()]
public class CharacterBasedInformation
{
	public CellBase.Character character;
	public GameObject characterSpritePrefab;

	public CharacterBasedInformation ()
	{
	}
}
