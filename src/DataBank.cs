/*
 * Serializable inspector data holding per-character settings, break particle prefabs and the
 * tentaclerAxisZ value.
 */
using UnityEngine;


[System.Serializable]
public class DataBank 
{
	public CharacterBasedInformation[] characterInformations;
	public GameObject[] breakParticlePrefab;
	public float tentaclerAxisZ = 0.01f;
	
	public CharacterBasedInformation GetCharacterInformation(CellBase.Character character)
	{
		CharacterBasedInformation characterInformation = null;
		// Linear search: the first entry for the character wins, and null is returned if none
		// matches.
		foreach(CharacterBasedInformation informaion in characterInformations) 
		{
			if(informaion.character == character)
			{
				characterInformation = informaion;
				break;
			}
		}
		
		return characterInformation;
	}
}
