// Stands in for Android Native's SA_Singleton: a MonoBehaviour made on first use.
using System;
using System.Collections;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
	static T _instance;

	// Makes a GameObject named after T with the component when missing or destroyed.
	public static T instance {
		get {
			if (_instance == null)
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}

	// Runs a on a later frame, as the plugin's answers come.
	internal void Later(Action a) { StartCoroutine(Next(a)); }

	IEnumerator Next(Action a) {
		int frame = Time.frameCount;
		while (Time.frameCount == frame) yield return null;
		a();
	}
}
