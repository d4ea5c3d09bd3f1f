using UnityEngine;

// What a hit carries. Serializable so each instantiated copy gets its own.
[System.Serializable]
public class CDamageData {
	public decimal damage;
	public int level;
	public float direction;
}
