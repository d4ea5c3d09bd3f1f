/*
 * Pools copies per prefab: GetObject reuses an inactive copy or instantiates one, ReturnObject
 * just deactivates, and Clear destroys every copy and forgets all prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CObjectPool : MonoBehaviour {
	Dictionary<Object, List<GameObject>> pool = new Dictionary<Object, List<GameObject>>();

	static CObjectPool _instance = null;
	public static CObjectPool instance {
		get {
			if(_instance == null) {
				GameObject go = GameObject.Find("Managers");
				if(go) _instance = go.GetComponent<CObjectPool>();
			}
			return _instance;
		}
	}

	// Reuses an inactive copy of the prefab, or makes one.
	public GameObject GetObject(Object prefab, Vector3 pos, Quaternion rot) {
		List<GameObject> list;
		if(!pool.TryGetValue(prefab, out list)) pool[prefab] = list = new List<GameObject>();
		// Copies destroyed elsewhere compare equal to null in Unity and are pruned before a
		// reusable one is searched for.
		list.RemoveAll(g => g == null);
		GameObject go = list.Find(g => !g.activeSelf);
		if(go == null) {
			go = (GameObject)Instantiate(prefab, pos, rot);
			list.Add(go);
		} else {
			go.transform.position = pos;
			// Only position and active state change on reuse.
			go.SetActive(true);
		}
		return go;
	}

	public void ReturnObject(GameObject go) {
		go.SetActive(false);
	}

	// Destroys every pooled object (arrows and pickups left on the field).
	public void Clear() {
		foreach(List<GameObject> list in pool.Values)
			foreach(GameObject g in list) Destroy(g);
		pool.Clear();
	}
}
