/*
 * Tuning values for a tentacle, kept in private serialized fields set in the inspector. Every
 * getter ignores level and seed. Spread is scaled by 0.6, so 10 returns 6, and linking and locking
 * are scaled by 1.2. GetCoreGap and GetCoreDistanceGap both return coreDistanceGap.
 */
using UnityEngine;

[System.Serializable()]
public class TentaclerInformation
{
	[SerializeField]
	private float seedDistance;
	
	[SerializeField]
	private float coreDistanceGap;

	[SerializeField]
	private float linkingRate;

	[SerializeField]
	private float lockingRate;

	[SerializeField]
	private float returiningRate;

	[SerializeField]
	private float spreadRate;

	public tk2dSprite tentaclerSpritePrefab;
	public GameObject coreSpritePrefab;

	public float coreAxisZ = -0.01f;

	public string tentaclerSpriteName = string.Empty;
	public string coreSpriteName = string.Empty;
	
	public TentaclerInformation ()
	{
	}

	public float GetReturningRate (int level, int seed)
	{
		return returiningRate;
	}

	public float GetSpreadRate (int level, int seed)
	{
		return spreadRate * 0.6f ;
	}

	public float GetCoreGap (int level, int seed)
	{
		return coreDistanceGap;
	}

	public float GetLinkingRate (int level, int seed)
	{
		return linkingRate *1.2f;
	}
	
	public float GetLockingRate (int level, int seed)
	{
		return lockingRate *1.2f;
	}

	public float GetSeedDistance (int level, int seed)
	{
		return seedDistance;
	}

	public float GetCoreDistanceGap (int level, int seed)
	{
		return coreDistanceGap;
	}
}
