/*
 * Reuses game objects by name: GetObjectForType hands out a pooled object with that name, else
 * instantiates the matching prefab unless onlyPooled asks for null; PoolObject deactivates an
 * object and parks it under the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : Singleton<ObjectPool> {
	//The prefabs the pool can make objects of
	public List<GameObject> prefabs = new List<GameObject>();

	//Inactive objects waiting for reuse
	private List<GameObject> pooled = new List<GameObject>();

	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		GameObject obj = pooled.Find(p => p.name == objectType);
		if (obj != null) {
			pooled.Remove(obj);
			obj.transform.parent = null;
			obj.SetActive(true);
			return obj;
		}
		if (onlyPooled)
			return null;
		obj = (GameObject)Instantiate(prefabs.Find(p => p.name == objectType));
		// The clone is renamed to the type so it can be found by name once pooled.
		obj.name = objectType;
		return obj;
	}

	public void PoolObject(GameObject obj) {
		obj.SetActive(false);
		obj.transform.parent = transform;
		if (!pooled.Contains(obj))
			pooled.Add(obj);
	}
}
