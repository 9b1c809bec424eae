/*
 * Keeps a serializable list of key–GameObject pairs, with append-only storage and a linear lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameObjectEntry
{
	public string key;
	public GameObject obj;
	
	public GameObjectEntry(string key, GameObject obj) {
		this.key = key;
		this.obj = obj;
	}
}
public class Cache : MonoBehaviour
{
	public List<GameObjectEntry> gameObjectChaches = new List<GameObjectEntry>();
	
	public Cache()
	{
	}
	public void SetGameObject(string key,GameObject obj)
	{
		// Duplicate keys are kept; lookup returns the earliest one.
		this.gameObjectChaches.Add(new GameObjectEntry(key,obj));
	}
	public GameObject GetGameObject(string key)
	{
		foreach(GameObjectEntry gameObjectEntry in this.gameObjectChaches)
		{
			// Only the query key is trimmed, and stored keys are compared as saved. A key with no
			// match returns null.
			if(gameObjectEntry.key.Equals(key.Trim()))
			{
				return gameObjectEntry.obj;
			}
		}
		return null;
	}

}
