// Stand-in for the Unity player loop: frames, Awake/Start/Update, Invoke, coroutines, SendMessage, 2D triggers, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float time, rate; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public float wakeTime; public int frame; }
		class Doomed { public Object obj; public float time; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> coroutines = new List<Routine>();
		static List<Doomed> doomed = new List<Doomed>();
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static bool running;
		internal static KeyCode? keyUp, keyPressed;

		public static TextWriter log = Console.Out;
		public static bool quit;
		public static int pendingRequests;

		/// <summary>Empties the scene and the resources, resets time, and reads the prefs file (null keeps prefs in memory).</summary>
		public static void Reset(string prefsPath = null)
		{
			foreach (GameObject go in objects.ToArray()) Kill(go); invokes.Clear(); coroutines.Clear(); doomed.Clear(); touching.Clear();
			Resources.assets.Clear();
			running = false; quit = false; keyUp = keyPressed = null;
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Time.deltaTime = Time.smoothDeltaTime = 1f / 60f;
			AudioListener.volume = 1;
			PlayerPrefs.Open(prefsPath);
		}

		public static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.isAsset && go.transform.parentT == null) yield return go;
		}

		public static void PressKey(KeyCode key) { keyPressed = key; }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !quit; i++) Step();
		}

		/// <summary>Runs one frame at 60 frames a second.</summary>
		public static void Step()
		{
			running = true;
			keyUp = keyPressed; keyPressed = null;
			// Time advances a fixed 1/60 second times timeScale each frame, while Unity uses the
			// real frame time; smoothDeltaTime gets the same value.
			Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
					b.EngineAwake();
					if (b.started || !b.enabled) continue;
					b.started = true;
					any = true;
					Call(b, "Start");
				}
				if (!any) break;
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");

			RunInvokes();
			RunCoroutines();
			// Triggers are checked after Update, invokes and coroutines, while Unity runs its
			// physics callbacks before Update in a frame.
			CheckTriggers();
			keyUp = null;
			DestroyDue();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (!running || go.isAsset || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.EngineAwake();
			foreach (Transform t in go.transform.children.ToArray()) AwakeHierarchy(t.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if (found == null || (n == 1) == withArg) found = m;
				}
			methodCache[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(b.GetType(), name, withArg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object v = arg;
				if (v != null && !ps[0].ParameterType.IsInstanceOfType(v) && v is IConvertible)
					v = Convert.ChangeType(v, ps[0].ParameterType.IsEnum ? Enum.GetUnderlyingType(ps[0].ParameterType) : ps[0].ParameterType);
				else if (v == null && ps[0].HasDefaultValue) v = ps[0].DefaultValue;
				args = new object[] { v };
			}
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool withArg, bool require = true)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, arg, withArg)) received = true;
			if (!received && require) Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
		{
			invokes.Add(new Invocation { target = b, method = method, time = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				for (int guard = 0; guard < 10 && invokes.Contains(inv) && inv.time <= Time.time + 1e-5f; guard++)
				{
					if (!inv.target) { invokes.Remove(inv); break; }
					if (inv.rate < 0) invokes.Remove(inv);
					else inv.time += Math.Max(inv.rate, 1f / 60f);
					Call(inv.target, inv.method);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			if (Advance(r)) coroutines.Add(r);
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.it.MoveNext()) return false;
			}
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); return false; }
			r.frame = Time.frameCount;
			WaitForSeconds w = r.it.Current as WaitForSeconds;
			r.wakeTime = w != null ? Time.time + w.seconds : 0;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (!coroutines.Contains(r)) continue;
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { coroutines.Remove(r); continue; }
				WWW www = r.it.Current as WWW;
				if ((www != null && !www.isDone) || Time.time < r.wakeTime || r.frame == Time.frameCount) continue;
				if (!Advance(r)) coroutines.Remove(r);
			}
		}

		internal static void StopCoroutines(GameObject go)
		{
			coroutines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Tests only enabled BoxCollider2D components, as axis-aligned boxes from position plus
		/// offset and size times localScale, ignoring rotation and parent scale. A pair needs a
		/// Rigidbody2D on either side, isTrigger is not looked at, and only OnTriggerEnter2D is
		/// sent, never the Stay or Exit messages that Unity sends.
		/// </summary>
		static void CheckTriggers()
		{
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
				BoxCollider2D b = go.GetComponent<BoxCollider2D>();
				if (b != null && b.enabled) boxes.Add(b);
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if (!Overlap(a, b) || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)) continue;
					int ha = a.GetHashCode(), hb = b.GetHashCode();
					long key = ((long)Math.Min(ha, hb) << 32) | (uint)Math.Max(ha, hb);
					now.Add(key);
					if (touching.Contains(key)) continue;
					if (a && b) { Trigger(a, b); Trigger(b, a); }
				}
			touching = now;
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 sa = a.transform.localScale, sb = b.transform.localScale;
			float ax = pa.x + a.offset.x, ay = pa.y + a.offset.y, bx = pb.x + b.offset.x, by = pb.y + b.offset.y;
			return Math.Abs(ax - bx) * 2 < Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
				&& Math.Abs(ay - by) * 2 < Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
		}

		static void Trigger(Collider2D self, Collider2D other)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled) Call((MonoBehaviour)c, "OnTriggerEnter2D", other, true);
		}

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add(new Doomed { obj = obj, time = Time.time + t });
		}

		static void DestroyDue()
		{
			foreach (Doomed d in doomed.ToArray())
			{
				if (d.time > Time.time + 1e-5f) continue;
				doomed.Remove(d);
				if (!d.obj) continue;
				GameObject go = d.obj as GameObject;
				Component c = d.obj as Component;
				// A Transform passed to Destroy is only flagged as destroyed here, while Unity
				// refuses to destroy a Transform and logs an error.
				if (go != null)
				{
					if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
					Kill(go);
				}
				else if (c != null && !(c is Transform))
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else d.obj.destroyed = true;
			}
		}

		/// <summary>
		/// Sends no OnDisable or OnDestroy to the removed components, unlike Unity's Destroy.
		/// </summary>
		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove(go);
			foreach (Transform t in go.transform.children) Kill(t.gameObject);
		}
	}
}
