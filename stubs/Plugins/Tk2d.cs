// Stand-in for 2D Toolkit (tk2d): sprites and sprite animators keep their state and draw nothing.
// The sprite collections are art that is not here: every sprite name gets a stable id from one
// shared table, and a sprite is unit-sized, scaled by scale.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour {

	static Dictionary<string, int> spriteIds = new Dictionary<string, int>();

	[SerializeField] int _spriteId = 0;
	[SerializeField] Vector3 _scale = Vector3.one;

	public int spriteId {
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// The id of the named sprite; a name not seen before gets the next free id.
	/// </summary>
	public int GetSpriteIdByName (string name) {
		int id;
		if (!spriteIds.TryGetValue(name, out id)) {
			id = spriteIds.Count;
			spriteIds[name] = id;
		}
		return id;
	}

	/// <summary>
	/// Local bounds of the sprite: a unit square about its centre, scaled by scale.
	/// </summary>
	public Bounds GetBounds () {
		return new Bounds(Vector3.zero, new Vector3(Math.Abs(_scale.x), Math.Abs(_scale.y), 0f));
	}
}

public class tk2dAnimatedSprite : tk2dSprite {

	[SerializeField] bool playing = false;

	public bool Playing {
		get { return playing; }
	}

	public void Play () {
		playing = true;
	}

	public void Stop () {
		playing = false;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {

	[SerializeField] bool playing = false;
	[SerializeField] bool paused = false;

	public bool Playing {
		get { return playing; }
	}

	public bool Paused {
		get { return paused; }
		set { paused = value; }
	}

	/// <summary>
	/// Plays the default clip from its start.
	/// </summary>
	public void Play () {
		PlayFrom(0f);
	}

	/// <summary>
	/// Plays the default clip from clipStartTime; the clip's frames are art that is not here.
	/// </summary>
	public void PlayFrom (float clipStartTime) {
		playing = true;
		paused = false;
	}

	public void Stop () {
		playing = false;
		paused = false;
	}
}
