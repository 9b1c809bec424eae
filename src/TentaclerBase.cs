/*
 * One segment of a tentacle, drawn as a stretched sprite from line.pos1 along angle for distance.
 * Setting angle stores its cosine and sine. Setting distance calls Invalidate, which recomputes
 * line.pos2, scales and turns the sprite, and moves every core. Each core is placed by
 * reverseDistance, measured back from the segment's end, so cores follow the tip.
 * reallocateCoreList and allocateCoreList move cores between segments by converting these offsets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TentaclerBase
{
	private Tentacler parentObj;

	public tk2dSprite baseSprite;

	private float spriteWidth;

	public float _angle;

	private float cosA;

	private float sinA;

	private float _distance;

	public List<Core> coreList = new List<Core> ();
	
	#region Initializing
	
	public TentaclerBase (tk2dSprite spritePrefab, Tentacler parentObj)
	{
		this.parentObj = parentObj;
		
		// initialize base sprite
		spriteWidth = parentObj.information.tentaclerSpritePrefab.GetBounds ().size.x;
		baseSprite = (tk2dSprite)UnityEngine.Object.Instantiate (spritePrefab);
		baseSprite.transform.parent = parentObj.transform;
		baseSprite.transform.localPosition = Vector3.zero;
	}

	#endregion

	#region distance, angle and sprite transform

	public float angle {
		get {
			return _angle;
		}
		// Changing angle alone moves neither the sprite nor the cores; a later distance set or
		// Invalidate call applies it.
		set {
			_angle = value;		
			// Degrees are converted to radians, so 90 becomes π/2.
			cosA = Mathf.Cos (value / 180 * Mathf.PI);
			sinA = Mathf.Sin (value / 180 * Mathf.PI);
		}
	}

	public float distance {
		get {
			return _distance;
		}
		set {
			_distance = value;
			Invalidate();
		}
	}

	public void Invalidate () {
		if (baseSprite != null) {
			line.pos2 = line.PositionWithAngle (distance, angle);
			
			// calculate scale.x of base sprite
			float scaleX = distance / spriteWidth;
			baseSprite.transform.position = line.pos1.vector2to3 (parentObj.transform.position.z);
			// A zero or negative length is clamped to a tiny positive scale instead of zero.
			if (scaleX <= 0) {
				scaleX = 0.0000001f;
			}
			baseSprite.transform.localScale = new Vector3 (scaleX, 1, 1);
			baseSprite.transform.rotation = Quaternion.Euler (0, 0, line.Angle ());
		}
		
		foreach (Core core in coreList) {
			locateCore (core);
		}
	}

	#endregion

	#region Core

	public void attachCoreOnReverseDistance (Core core, float axisZ) {
		core.core.transform.position = new Vector3 (0, 0, -1);

		locateCore (core);

		coreList.Add (core);
	}

	public void locateCore (Core core) {
		// For example, distance 10 and reverseDistance 3 put the core 7 units along the line. At 0
		// or less the core is hidden.
		float distanceOfCore = distance - core.reverseDistance;
		Vector2 pos = line.PositionWithAngle (distanceOfCore, cosA, sinA);
		
		core.core.transform.position = pos.vector2to3 (-1);

		if (distanceOfCore <= 0) {
			core.ShowCore (false);
		} else {
			core.ShowCore (true);
		}
	}

	public void removeAllCore () {
		PoolManager poolManager = GameObject.FindGameObjectWithTag ("PoolManager").GetComponent<PoolManager>();
		
		// Each core object goes back to the pool under the "Core" key before the list is emptied.
		foreach (Core core in coreList) {
			poolManager.Push ("Core", core.core);
		}
		
		coreList.Clear ();
	}

	public List<Core> reallocateCoreList (float totalDistance) {
		List<Core> returned = new List<Core> ();
		
		foreach (Core core in coreList) {
			// Cores that sit past this segment's distance, measured against totalDistance, are
			// returned. The others keep their place: with total 10 and distance 6, reverse 5
			// becomes 1, which is still 5 units in.
			if (totalDistance - core.reverseDistance >  this.distance){
				returned.Add (core);
			}else{
				core.reverseDistance -= (totalDistance - this.distance);
			}
		}
		
		foreach (Core core in returned) {
			coreList.Remove (core);
		}
		
		return returned;
	}
	
	public void allocateCoreList (List<Core> coreList) {
		// The list passed in is adopted, not copied, and its offsets are converted in place, so
		// distance 6 and a value of 2 give 4.
		this.coreList = coreList;
		
		foreach (Core core in coreList) {
			core.reverseDistance = distance - core.reverseDistance;
		}
	}

	#endregion
	
	public Line2 line = Line2.zero;

	public int depositedSeed;
}
