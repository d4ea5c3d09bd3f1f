// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		/// <summary>
		/// Rotation is ignored here and only the position is applied, whereas Unity's Instantiate
		/// also sets the clone's rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.Destroy(obj, t); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (isAsset) return;
			if (activeInHierarchy) Engine.AwakeHierarchy(this);
			else Engine.StopCoroutines(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() where T : class { foreach (Component c in components) if (!c.destroyed && c is T) return c as T; return null; }
		public Component GetComponent(Type t) { foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponentInChildren<T>() where T : class
		{
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in transform.children) { c = child.gameObject.GetComponentInChildren<T>(); if (c != null) return c; }
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (Engine.running && !isAsset && activeInHierarchy) c.EngineAwake();
			return c;
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, value != null, options == SendMessageOptions.RequireReceiver); }

		public static GameObject Find(string name)
		{
			// Leading slashes are trimmed, so "/Name" also matches a child named Name, unlike
			// Unity, where a leading slash limits the search to root objects.
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy || go.name != parts[0]) continue;
				if (parts.Length > 1 && go.transform.parentT != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// An unknown tag just gives an empty array here, unlike Unity, which throws for a tag
			// that is not defined.
			foreach (GameObject go in Engine.objects) if (!go.destroyed && !go.isAsset && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		internal virtual void EngineAwake() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is only the sum of local positions: unlike Unity, parent scale and
			// rotation play no part.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			position = world;
			if (!gameObject.isAsset && gameObject.activeInHierarchy) Engine.AwakeHierarchy(gameObject);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public Transform Find(string path) { return FindChild(path); }
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (!c.gameObject.destroyed && c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void EngineAwake()
		{
			if (awoken) return;
			awoken = true;
			Engine.Call(this, "Awake");
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); return new Coroutine(); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine((IEnumerator)r);
		}
	}

	static class Cloner
	{
		public static Object Clone(Object original, Vector3? position)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (comp != null) go = comp.gameObject;
			if (go == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CreateCopies(go, null, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = position ?? go.transform.localPosition;
			if (root.activeInHierarchy) Engine.AwakeHierarchy(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CreateCopies(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(src.name);
			copy.tag = src.tag;
			copy.SetActive(src.activeSelf);
			map[src] = copy;
			map[src.transform] = copy.transform;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localScale = src.transform.localScale;
			if (parent != null) { copy.transform.parentT = parent; parent.children.Add(copy.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) if (!child.gameObject.destroyed) CreateCopies(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Only public fields are copied, unlike Unity, which also clones private fields marked
		/// SerializeField.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t != typeof(string) && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}
