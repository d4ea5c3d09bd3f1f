// Stand-in for UnityEngine's runtime services: Time, Input, PlayerPrefs, Resources, Application, Debug, Screen, assets and components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, smoothDeltaTime, time, timeScale = 1f;
		public static int frameCount;
	}

	public enum KeyCode { None, Escape, Space, Return }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Engine.keyUp == key; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, Korean, Japanese, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate;
		/// <summary>
		/// Only logs the URL, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.WriteLine(message); }
		public static void LogWarning(object message) { Engine.log.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.log.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		internal static void Open(string file)
		{
			values.Clear();
			path = file;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		/// <summary>
		/// Newlines become spaces because each value is stored on one line of the prefs file; Unity
		/// keeps them.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value.Replace("\n", " "); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return values.ContainsKey(key) && int.TryParse(values[key], out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? values[key] : defaultValue; }
	}

	public static class Resources
	{
		internal static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		/// <summary>Host only: registers an asset; a GameObject becomes a prefab that never runs.</summary>
		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null) MakeAsset(go);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			Engine.objects.Remove(go);
			foreach (Transform t in go.transform.children) MakeAsset(t.gameObject);
		}

		public static Object Load(string path) { foreach (KeyValuePair<string, Object> a in assets) if (a.Key == path) return a.Value; return null; }
		public static T Load<T>(string path) where T : Object { foreach (KeyValuePair<string, Object> a in assets) if (a.Key == path && a.Value is T) return (T)a.Value; return null; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (KeyValuePair<string, Object> a in assets) if ((a.Key == path || a.Key.StartsWith(path + "/")) && a.Value is T) list.Add((T)a.Value);
			return list.ToArray();
		}
	}

	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = go.GetComponent<Camera>(); if (c != null) return c; } return null; }
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true, loop;
		bool awoken;
		public bool isPlaying { get; private set; }

		internal override void EngineAwake()
		{
			if (awoken) return;
			awoken = true;
			if (playOnAwake && enabled) Play();
		}

		/// <summary>
		/// Plays nothing and only logs the clip with the listener volume times the source volume.
		/// isPlaying stays true until Stop, whereas Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			Debug.Log("Sound: " + clip.name + " (volume " + AudioListener.volume * volume + ")");
		}

		public void Stop() { isPlaying = false; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}

	public class Rigidbody2D : Component
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>A real HTTP GET through HttpClient (which honours http_proxy).</summary>
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] data = new byte[0];
		public string error;
		public bool isDone { get; private set; }
		public string url;

		public WWW(string url)
		{
			this.url = url;
			Engine.pendingRequests++;
			Task.Run(async () =>
			{
				try { data = await client.GetByteArrayAsync(url); }
				catch (Exception e) { error = e.Message; }
				Engine.pendingRequests--;
				isDone = true;
			});
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		/// <summary>Width and height from the PNG header; anything else gives Unity's 8x8 placeholder.</summary>
		public Texture2D texture
		{
			get
			{
				if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
					return new Texture2D(BigEndian(16), BigEndian(20));
				return new Texture2D(8, 8);
			}
		}

		int BigEndian(int i) { return (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3]; }
	}
}
