// Stands in for Ultimate Mobile's share utility: opening the share sheet is logged.
using UnityEngine;

public static class UM_ShareUtility {
	public static void ShareMedia(string title, string message) {
		Debug.Log("Share: " + title + " " + message);
	}
}
