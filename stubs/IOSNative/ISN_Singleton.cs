// Stands in for iOS Native's ISN_Singleton: a MonoBehaviour made on first use.
using UnityEngine;

// Made on first use like SA_Singleton, and answers on a later frame the same way.
public class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour, new() {
	public static T Instance { get { return instance; } }
}

public class ISN_Result {
	public bool IsSucceeded;

	public ISN_Result(bool ok) { IsSucceeded = ok; }
}
