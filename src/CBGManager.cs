/*
 * Keeps a single background: SetBG destroys the current one, then instantiates the prefab at the
 * given resource path.
 */
using UnityEngine;

public class CBGManager : MonoBehaviour {
	GameObject bg;

	static CBGManager _instance = null;
	public static CBGManager instance {
		get {
			if(_instance == null) {
				GameObject go = GameObject.Find("Managers");
				if(go) _instance = go.GetComponent<CBGManager>();
			}
			return _instance;
		}
	}

	public void SetBG(string path) {
		if(bg) Destroy(bg);
		bg = (GameObject)Instantiate(Resources.Load(path));
	}
}
