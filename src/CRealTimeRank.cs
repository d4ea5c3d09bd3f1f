using UnityEngine;

public class CRealTimeRank {
	// CItemManager.CreateGold pays goldDrop x (0.1 + rankingBonus), so a kill pays goldDrop.
	public static float rankingBonus = 0.9f;
}
