/*
 * Spawns short-lived effect prefabs; the manager itself is found on the Managers object.
 */
using UnityEngine;

public class CEffectManager : MonoBehaviour {
	static CEffectManager _instance = null;
	public static CEffectManager instance {
		get {
			if(_instance == null) {
				GameObject go = GameObject.Find("Managers");
				if(go) _instance = go.GetComponent<CEffectManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The enum name forms the path, so heal loads effect/eftPrefab_heal; parent is optional, and
	/// the object is destroyed after time seconds.
	/// </summary>
	public void CreateEffect(enumEffect type, Vector3 pos, Vector3 scale, float time, Transform parent) {
		GameObject go = (GameObject)Instantiate(Resources.Load("effect/eftPrefab_" + type), pos, Quaternion.identity);
		if(parent) go.transform.parent = parent;
		go.transform.localScale = scale;
		Destroy(go, time);
	}
}
