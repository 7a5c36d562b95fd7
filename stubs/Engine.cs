// Stand-in for the game engine's object model (UnityEngine): objects, components, the scene tree,
// the life-cycle calls and the frame loop. It is not the engine: it does only what the game's
// scripts, the other stand-ins and the start program call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return (object)o != null && !o.destroyed;
		}

		/// <summary>
		/// Only GameObjects are accepted here, and the object and its children go at once; Unity
		/// also takes components and destroys at the end of the frame.
		/// </summary>
		public static void Destroy (Object o) {
			((GameObject)o).Destroy();
		}

		/// <summary>
		/// Only a GameObject is accepted here; Unity also takes a component and keeps the object it
		/// sits on.
		/// </summary>
		public static void DontDestroyOnLoad (Object o) {
			((GameObject)o).kept = true;
		}

		/// <summary>
		/// Only GameObjects can be copied here, whereas Unity also instantiates components.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return ((GameObject)original).Copy(position, rotation);
		}

		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.ActiveObjects())
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		/// <summary>
		/// Matches the bare name only; Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject g in Engine.ActiveObjects())
				if (g.name == name)
					return g;
			return null;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.Tree(this))
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T)
							found.Add((T)c);
			return found.ToArray();
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.go = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public void SendMessage (string method) {
			Send(method, false, null);
		}

		public void SendMessage (string method, object value) {
			Send(method, true, value);
		}

		// Calls the method on every script of this object, whatever its access, passing the value
		// when one is given.
		void Send (string method, bool hasValue, object value) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!(c is MonoBehaviour))
					continue;
				MethodInfo m = (hasValue ? Engine.Method(c.GetType(), method, 1) : null) ?? Engine.Method(c.GetType(), method, 0);
				if (m == null)
					continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1) {
					Type type = m.GetParameters()[0].ParameterType;
					args = new object[] { value is IConvertible && !type.IsInstanceOfType(value) ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value };
				}
				Engine.Invoke(c, m, args);
			}
			if (!received)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Scripts that were live get OnDisable through Refresh, but OnDestroy is never called,
		/// unlike Unity.
		/// </summary>
		internal void Destroy () {
			foreach (GameObject g in Engine.Tree(this)) {
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			Engine.Refresh(this);
			transform.Detach();
		}

		// Copies this object, its components and its children. Fields of the copies that point into
		// the original point at the matching copies.
		internal GameObject Copy (Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(this, map);
			root.name = name + "(Clone)";
			foreach (Object o in map.Values) {
				if (!(o is Component) || o is Transform)
					continue;
				for (Type t = o.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object to, from = f.GetValue(o) as Object;
						if ((object)from != null && map.TryGetValue(from, out to))
							f.SetValue(o, to);
					}
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			root.active = false;
			root.SetActive(active);
			return root;
		}

		static GameObject CopyTree (GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
				if (!(c is Transform)) {
					Component k = c.Copy();
					copy.components.Add(k);
					map[c] = k;
				}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string name { get { return go.name; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool active {
			set { go.SetActive(value); }
		}

		public T GetComponent<T> () where T : Component {
			return go.GetComponent<T>();
		}

		public void SendMessage (string method) {
			go.SendMessage(method);
		}

		public void SendMessage (string method, object value) {
			go.SendMessage(method, value);
		}

		internal Component Copy () {
			Component c = (Component)MemberwiseClone();
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				b.awoken = b.live = b.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, live, started;
	}

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				SetParent(value);
				position = p;
				Engine.Refresh(gameObject);
			}
		}

		public Vector3 position {
			// The parent's rotation and scale are ignored here: the world position is the parent's
			// position plus the local offset, unlike Unity.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation.eulerAngles = value; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		/// <summary>
		/// Adds the angles to the stored Euler angles, where Unity composes the rotation as a
		/// quaternion in local space.
		/// </summary>
		public void Rotate (Vector3 angles) {
			rotation.eulerAngles += angles;
		}

		internal void SetParent (Transform value) {
			Detach();
			parentT = value;
			if (value == null)
				Engine.roots.Add(gameObject);
			else
				value.children.Add(this);
		}

		internal void Detach () {
			if (parentT == null)
				Engine.roots.Remove(gameObject);
			else
				parentT.children.Remove(this);
			parentT = null;
		}
	}

	/// <summary>
	/// Runs the scene: the life-cycle calls as objects turn on and off, and one frame at a time.
	/// </summary>
	public static class Engine {
		// Game time of one frame at a time scale of 1.
		public static float step = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Runs the action at the start of the next frame, as callbacks from a device arrive.
		public static void Later (Action action) {
			later.Add(action);
		}

		// A scene load: every object goes but those kept by DontDestroyOnLoad.
		public static void NewScene () {
			foreach (GameObject g in roots.ToArray())
				if (!g.kept)
					g.Destroy();
		}

		public static void Frame () {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<Action> due = later;
			later = new List<Action>();
			foreach (Action a in due) {
				try {
					a();
				} catch (Exception e) {
					Fail(e);
				}
			}
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in ActiveObjects())
				foreach (Component c in g.components)
					if (c is MonoBehaviour)
						all.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in all)
				if (b.live && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (string method in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour b in all)
					if (b.live && b.started)
						Call(b, method);
		}

		// Brings the scripts under the object up to date with whether it is active: Awake once on
		// first activation, then OnEnable and OnDisable on each change.
		internal static void Refresh (GameObject root) {
			foreach (GameObject g in Tree(root))
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null)
						continue;
					if (g.activeInHierarchy && !b.awoken) {
						b.awoken = true;
						Call(b, "Awake");
					}
					if (g.activeInHierarchy && !b.live) {
						b.live = true;
						Call(b, "OnEnable");
					} else if (!g.activeInHierarchy && b.live) {
						b.live = false;
						Call(b, "OnDisable");
					}
				}
		}

		internal static List<GameObject> Tree (GameObject root) {
			List<GameObject> list = new List<GameObject>();
			Collect(root.transform, list);
			return list;
		}

		static void Collect (Transform t, List<GameObject> list) {
			list.Add(t.gameObject);
			foreach (Transform child in t.children)
				Collect(child, list);
		}

		internal static List<GameObject> ActiveObjects () {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in roots)
				foreach (GameObject g in Tree(root))
					if (g.activeInHierarchy)
						list.Add(g);
			return list;
		}

		internal static MethodInfo Method (Type type, string name, int parameters) {
			MethodInfo m;
			if (methods.TryGetValue((type, name, parameters), out m))
				return m;
			for (Type t = type; m == null && t != null; t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length == parameters)
						m = c;
			return methods[(type, name, parameters)] = m;
		}

		static void Call (MonoBehaviour b, string name) {
			MethodInfo m = Method(b.GetType(), name, 0);
			if (m != null)
				Invoke(b, m, null);
		}

		// An exception inside a script is logged and the frame goes on, as in the engine.
		internal static void Invoke (object target, MethodInfo m, object[] args) {
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Fail(e.InnerException);
			}
		}

		static void Fail (Exception e) {
			string[] trace = (e.StackTrace ?? "").Split('\n');
			Debug.Log(e.GetType().Name + ": " + e.Message + " " + trace[0].Trim());
		}
	}
}
