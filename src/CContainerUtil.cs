using UnityEngine;

public class CContainerUtil {
	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return GameObject.FindGameObjectsWithTag(tag);
	}

	// Nearest object of the tag within range of x that can still be hit (has its collider).
	public static GameObject FindNearest(string tag, float x, float range) {
		GameObject best = null;
		foreach(GameObject g in FindGameObjectsWithTag(tag)) {
			float d = Mathf.Abs(g.transform.position.x - x);
			if(d <= range && g.GetComponent<BoxCollider2D>() != null && (best == null || d < Mathf.Abs(best.transform.position.x - x)))
				best = g;
		}
		return best;
	}
}
