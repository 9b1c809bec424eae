using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps objects given back under a name and hands them out again, so cores are not made and
/// destroyed all the time. Tag PoolManager.
/// </summary>
public class PoolManager : MonoBehaviour {

	private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// An object given back under name, or a new copy of prefab when none is left; active, under
	/// this object, told OnPoolActive.
	/// </summary>
	public GameObject Pop(string name, GameObject prefab) {
		GameObject obj = null;
		List<GameObject> list;
		if(pool.TryGetValue(name, out list) && list.Count > 0) {
			obj = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		} else {
			obj = (GameObject)Instantiate(prefab);
			obj.transform.parent = transform;
		}

		obj.SetActive(true);
		foreach(MonoBehaviour mb in obj.GetComponents<MonoBehaviour>()) {
			IPool p = mb as IPool;
			if(p != null) {
				p.OnPoolActive();
			}
		}
		return obj;
	}

	/// <summary>
	/// Takes obj back under name: told OnPoolDeactive, then made inactive until handed out again.
	/// </summary>
	public void Push(string name, GameObject obj) {
		foreach(MonoBehaviour mb in obj.GetComponents<MonoBehaviour>()) {
			IPool p = mb as IPool;
			if(p != null) {
				p.OnPoolDeactive();
			}
		}
		obj.SetActive(false);

		List<GameObject> list;
		if(!pool.TryGetValue(name, out list)) {
			list = new List<GameObject>();
			pool.Add(name, list);
		}
		list.Add(obj);
	}
}
