using UnityEngine;

/// <summary>
/// One seed held along a tentacle: a sprite taken from the PoolManager, placed reverseDistance
/// back from the tip of the TentaclerBase that holds it.
/// </summary>
public class Core
{
	public GameObject core;

	public float reverseDistance;

	private tk2dSprite sprite;

	public Core (GameObject core, float reverseDistance)
	{
		this.core = core;
		this.reverseDistance = reverseDistance;
		sprite = core.GetComponent<tk2dSprite>();
	}

	public void ShowCore (bool isShow)
	{
		if (sprite.renderer.enabled != isShow) {
			sprite.renderer.enabled = isShow;
		}
	}
}
