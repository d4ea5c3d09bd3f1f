// Stands in for Android Native's pop-ups (dialog, message), immersive mode and the UnionAssets.FLE events.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public class CEvent {
		public EventDispatcherBase dispatcher;
		public object data;
	}

	public class EventDispatcherBase {
		Dictionary<string, Action<CEvent>> listeners = new Dictionary<string, Action<CEvent>>();

		public void addEventListener(string name, Action<CEvent> f) {
			listeners.TryGetValue(name, out Action<CEvent> a);
			listeners[name] = a + f;
		}

		public void removeEventListener(string name, Action<CEvent> f) {
			listeners.TryGetValue(name, out Action<CEvent> a);
			listeners[name] = a - f;
		}

		public void dispatch(string name, object data) {
			listeners.TryGetValue(name, out Action<CEvent> a);
			a?.Invoke(new CEvent { dispatcher = this, data = data });
		}
	}
}

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog : EventDispatcherBase {
	// The open dialog, or null; the host answers it.
	public static AndroidDialog current;

	/// <summary>
	/// Nothing appears on screen: the call only logs and returns an object that waits for Answer,
	/// while Android Native opens a native yes/no dialog.
	/// </summary>
	public static AndroidDialog Create(string title, string message) {
		Debug.Log("Dialog: " + title + " " + message + " [yes/no]");
		return current = new AndroidDialog();
	}

	public void Answer(bool yes) {
		current = null;
		dispatch("complete", (int)(yes ? AndroidDialogResult.YES : AndroidDialogResult.NO));
	}
}

public class AndroidMessage {
	public static void Create(string title, string message) {
		Debug.Log("Message: " + title + " " + message);
	}
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode> {
	public void EnableImmersiveMode() { Debug.Log("Immersive mode on"); }
}
