/*
 * Runs the game without a display from a script of typed commands. It sets the platform and
 * language, resets the engine with a prefs file and builds the scene. It then turns each input
 * line into one of these: stepped frames, a tap, a back key, a dialog answer or a dump of what is
 * shown. Tap and Screen both walk the tree through Visit, so they agree on which objects count as
 * shown. Each command that changes state ends with at least one Engine.Step, so its effects land
 * before the next line is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part of the player: builds the scene, runs frames at 60 a second, reads typed
/// commands and prints the log and the screen.
/// </summary>
public static class Host
{
	public static void Main(string[] args)
	{
		Run(args, Console.In, Console.Out);
	}

	public static void Run(string[] args, TextReader input, TextWriter output)
	{
		string prefs = "playerprefs.txt";
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
		// Arguments are read as name and value pairs. A trailing name with no value is ignored,
		// and unknown names are skipped together with their value. Any platform other than "ios"
		// gives Android, and any language other than "ko" or "ja" gives English.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--platform") Application.platform = args[i + 1] == "ios" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
			else if (args[i] == "--lang") Application.systemLanguage = args[i + 1] == "ko" ? SystemLanguage.Korean : args[i + 1] == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
			else if (args[i] == "--notice-server")
			{
				NoticeServer.Start(int.Parse(args[i + 1]), Path.Combine(AppContext.BaseDirectory, "notices"));
				// This sleeps forever, so in notice-server mode the engine is never reset and no
				// commands are read.
				Thread.Sleep(Timeout.Infinite);
			}
		}
		// The log writer is assigned before Reset and Scene.Build, so any logging during them goes
		// to the same output as the command echoes.
		Engine.log = output;
		Engine.Reset(prefs);
		Scene.Build();
		string line;
		// Reading stops at the end of input or as soon as the engine sets quit, whichever comes
		// first.
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			// Only the first word is split off, so in "tap popBg/OnCloseBtn" the whole rest stays
			// as one argument.
			string[] w = line.Trim().Split(new[] { ' ' }, 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			output.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				// A number that does not parse throws and ends the run. The invariant culture
				// makes "0.5" parse the same way on every machine.
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "tap": Tap(arg, output); break;
				// The argument is never read, so any "key" command presses Escape.
				case "key": Engine.PressKey(KeyCode.Escape); Engine.Step(); break;
				case "answer":
					if (AndroidDialog.current == null) output.WriteLine("no dialog is open");
					else AndroidDialog.current.Answer(arg == "yes");
					// A frame is stepped even when no dialog was open.
					Engine.Step();
					break;
				case "screen": Screen(output); break;
				case "": break;
				default: output.WriteLine("commands: wait S | tap NAME | key escape | answer yes|no | screen"); break;
			}
		}
		output.Flush();
	}

	static void Wait(float seconds)
	{
		// Seconds become frames at 60 a second: 0.5 s gives 30 steps and 2 s gives 120.
		int frames = (int)Math.Round(seconds * 60f);
		for (int i = 0; i < frames && !Engine.quit; i++)
		{
			Engine.Step();
			// The short real sleep gives pending requests time to complete between frames.
			if (Engine.pendingRequests > 0) Thread.Sleep(2);
		}
	}

	/// <summary>Taps the shown object whose path ends with NAME; NAME#N takes the N-th of several.</summary>
	static void Tap(string name, TextWriter output)
	{
		// Only a '#' after the first character counts. If the text after it is not a number,
		// TryParse leaves index at 0 and the name keeps its '#'.
		int hash = name.LastIndexOf('#'), index = 0;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		List<GameObject> found = new List<GameObject>();
		List<string> paths = new List<string>();
		foreach (GameObject root in Engine.Roots()) Visit(root, "", (go, path) =>
		{
			if (path == name || path.EndsWith("/" + name)) { found.Add(go); paths.Add(path); }
		});
		// The index counts from 1 in visit order, and with no index the last match is taken. For
		// example, "SetLanguageState#2" picks the second of the three title language buttons,
		// while plain "SetLanguageState" picks the third.
		int pick = index > 0 ? index - 1 : found.Count - 1;
		if (pick < 0 || pick >= found.Count) { output.WriteLine("nothing to tap: " + name); return; }
		GameObject target = found[pick];
		output.WriteLine("tap " + paths[pick]);
		// The hovered object is set before OnClick is sent, so handlers that read
		// UICamera.hoveredObject see the tapped object.
		UICamera.hoveredObject = target;
		UIButton button = target.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) output.WriteLine("(disabled)");
		// A disabled button still receives OnClick; only the printed "(disabled)" note marks it.
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	/// <summary>Walks the shown objects: active, not moved off screen by a tween, not faded out.</summary>
	static void Visit(GameObject go, string parentPath, Action<GameObject, string> action)
	{
		if (!go.activeSelf) return;
		Vector3 p = go.transform.localPosition;
		TweenAlpha alpha = go.GetComponent<TweenAlpha>();
		// The 2000 bound matches the -2000 position that Scene gives hidden tweened windows.
		// Returning here skips the whole subtree, children included.
		if (Math.Abs(p.x) >= 2000 || Math.Abs(p.y) >= 2000 || (alpha != null && alpha.value <= 0)) return;
		string path = parentPath == "" ? go.name : parentPath + "/" + go.name;
		action(go, path);
		for (int i = 0; i < go.transform.childCount; i++) Visit(go.transform.GetChild(i).gameObject, path, action);
	}

	static void Screen(TextWriter output)
	{
		output.WriteLine("--- screen ---");
		GameObject camera = GameObject.Find("UI Root/Camera");
		if (camera != null) Visit(camera, "", (go, path) =>
		{
			string shown = "";
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UIButton button = go.GetComponent<UIButton>();
			UISlider slider = go.GetComponent<UISlider>();
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (label != null && label.text != "") shown += " \"" + label.text.Replace("\n", "\\n") + "\"";
			if (sprite != null && sprite.spriteName != "") shown += " <" + sprite.spriteName + ">";
			if (button != null) shown += (button.normalSprite != "" ? " <" + button.normalSprite + ">" : "") + (button.isEnabled ? " [button]" : " [disabled]");
			if (toggle != null && toggle.value) shown += " [on]";
			if (slider != null) shown += " =" + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
			// Substring(7) drops the "Camera/" prefix. The camera's own entry carries none of
			// these widgets, so its six-letter path never reaches this call.
			if (shown != "") output.WriteLine(path.Substring(7) + ":" + shown);
		});
		output.WriteLine("--- world ---");
		// World objects are the active roots that carry a SpriteRenderer. A boss's gauge value is
		// read from its bar's x scale.
		foreach (GameObject root in Engine.Roots())
			if (root.activeSelf && root.GetComponent<SpriteRenderer>() != null)
			{
				CGaugeBase gauge = root.GetComponentInChildren<CGaugeBase>();
				string hp = gauge != null ? " gauge=" + gauge.gauge.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture) : "";
				output.WriteLine(root.name + " x=" + root.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + hp);
			}
		output.WriteLine("---");
	}
}
