// Small working replacement for the NGUI widgets, buttons, toggles, tweens and events that the game uses.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public string text = "";
	public Font trueTypeFont;
	public int fontSize = 20;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target) Engine.Call(target, methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite = "";
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> all = new List<UIToggle>();
	public int group;
	public bool startsActive;
	public GameObject[] activate = new GameObject[0];
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	void Awake() { all.RemoveAll(t => !t); all.Add(this); }
	void Start() { Set(startsActive || state, true); }

	public bool value { get { return state; } set { Set(value, false); } }

	void Set(bool on, bool force)
	{
		if (on == state && !force) return;
		state = on;
		if (on && group != 0)
			foreach (UIToggle t in all.ToArray()) if (t && t != this && t.group == group && t.state) t.Set(false, false);
		foreach (GameObject go in activate) if (go) go.SetActive(on);
		if (!force) EventDelegate.Execute(onChange);
	}

	void OnClick() { value = group != 0 ? true : !state; }

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in all) if (t && t.group == group && t.state) return t;
		return null;
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public void Reposition()
	{
		// Puts every child in one row at i times cellWidth in child order, so the third child
		// lands at x 400 by default, while NGUI's grid also lays out rows with a cell height and
		// can sort.
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(i * cellWidth, 0, 0);
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UITweener : MonoBehaviour
{
	public virtual void PlayForward() { enabled = true; }
	public virtual void PlayReverse() { enabled = true; }
	public void ResetToBeginning() { }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	/// <summary>
	/// Jumps straight to the end position, while NGUI moves the object there over the tween's
	/// duration.
	/// </summary>
	public override void PlayForward() { base.PlayForward(); transform.localPosition = to; }
	public override void PlayReverse() { base.PlayReverse(); transform.localPosition = from; }
}

public class TweenAlpha : UITweener
{
	public float from, to = 1f, value;
	/// <summary>
	/// Only stores the end value; no widget or panel alpha changes, unlike NGUI's TweenAlpha.
	/// </summary>
	public override void PlayForward() { base.PlayForward(); value = to; }
	public override void PlayReverse() { base.PlayReverse(); value = from; }
}

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public void ResetToBeginning() { }
}

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
