// UnityEngine.Engine: the stand-in's own driver (not a Unity API). It holds the scene, runs the frame
// (FixedUpdate, physics, clicks, Update, coroutines, invokes, LateUpdate, OnGUI, destroys) and takes the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();
		static string pendingScene;
		static bool inFrame;
		static int phase; // 0 update, 1 fixed, 2 end of frame

		/// <summary>While true, new GameObjects stay outside the scene (the host builds prefabs this way).</summary>
		public static bool buildingPrefabs;

		/// <summary>Exceptions that the project's code threw in a callback (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		// ---- the host's side ----

		/// <summary>Registers a prefab under its name for Resources.Load; it is kept outside the scene.</summary>
		public static GameObject AddPrefab(GameObject prefab)
		{
			RemoveFromScene(prefab);
			MarkPrefab(prefab);
			prefabs[prefab.name] = prefab;
			return prefab;
		}

		static void MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
		}

		internal static GameObject GetPrefab(string name)
		{
			GameObject p;
			return prefabs.TryGetValue(name, out p) ? p : null;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) StepOne();
		}

		/// <summary>Empties the scene, the prefabs, the PlayerPrefs cache, the input, the clock and a quit request (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) if (go.transform.parentValue == null) DestroyNow(go);
			sceneObjects.Clear();
			prefabs.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			pendingScene = null;
			Errors.Clear();
			keys.Clear(); previousKeys.Clear(); axes.Clear(); typed = ""; clicks.Clear();
			Input.mousePositionValue = Vector3.zero;
			PlayerPrefs.ClearCache();
			Time.ResetClock();
			UnityEngine.SceneManagement.SceneManager.ResetScenes();
			ResetPhysics();
			PhotonNetwork.ResetState();
			InControl.InputManager.ResetState();
			Application.quitRequested = false;
		}

		// ---- input ----
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "";

		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		public static void SetAxis(string axis, float value) { axes[axis] = value; }

		/// <summary>Text typed in the next frame: a KeyDown event for OnGUI with each character.</summary>
		public static void Type(string text) { typed += text; }

		static readonly List<string> clicks = new List<string>();

		/// <summary>A pointer click on the named object in the next frame, before Update, as the event system sends it.</summary>
		public static void Click(string name) { clicks.Add(name); }

		public static void SetMouse(Vector3 screenPosition, int button, bool down)
		{
			Input.mousePositionValue = screenPosition;
			if (button >= 0) SetKey(KeyCode.Mouse0 + button, down);
		}

		// ---- the scene ----

		internal static List<GameObject> SceneObjects() { return sceneObjects; }

		internal static void Register(GameObject go)
		{
			if (buildingPrefabs) return;
			AddTree(go);
			if (go.activeInHierarchy) Activate(go);
		}

		static void AddTree(GameObject go)
		{
			if (!go.inScene) { go.inScene = true; sceneObjects.Add(go); }
			foreach (Transform c in go.transform.children) AddTree(c.gameObject);
		}

		static void RemoveFromScene(GameObject go)
		{
			go.inScene = false;
			sceneObjects.Remove(go);
			foreach (Transform c in go.transform.children) RemoveFromScene(c.gameObject);
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			Transform p = go.transform.parentValue;
			if (p != null && p.gameObject.inScene && !go.inScene) AddTree(go);
			if (p != null && !p.gameObject.inScene && go.inScene) RemoveFromScene(go);
			if (p != null && p.gameObject.isPrefab) MarkPrefab(go);
			bool now = go.activeInHierarchy;
			if (!wasActive && now) Activate(go);
			else if (wasActive && !now) Deactivate(go);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!mb.awoken) Awaken(mb);
				else if (mb.enabled) CallMessage(mb, "OnEnable", null);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || !mb.awoken) continue;
				if (mb.enabled) CallMessage(mb, "OnDisable", null);
				StopCoroutines(mb, co => true);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			CallMessage(mb, "Awake", null);
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable", null);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			if (c == null) { obj.destroyed = true; return; }
			if (c is Transform) { DestroyNow(c.gameObject); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable", null);
				CallMessage(mb, "OnDestroy", null);
			}
			if (mb != null) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy", null);
					StopCoroutines(mb, co => true);
					CancelInvoke(mb, null);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.inScene = false;
			sceneObjects.Remove(go);
		}

		internal static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			LoadSceneNow(name);
		}

		static void LoadSceneNow(string name)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.transform.parentValue == null && !go.dontDestroyOnLoad && !go.destroyed) DestroyNow(go);
			UnityEngine.SceneManagement.SceneManager.SetActive(name);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, object value)
		{
			(Type, string, Type) key = (type, name, value == null ? null : value.GetType());
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo noArg = null;
				foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { found = m; break; }
					if (ps.Length == 0) noArg = m;
				}
				if (found == null) found = noArg;
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method by name (any visibility), with the value when it takes one; false when there is none.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value);
			if (m == null) return false;
			object result = Invoke(mb, m, value);
			IEnumerator routine = result as IEnumerator;
			// Every message whose method returns an IEnumerator is started as a coroutine here,
			// Awake and Update included; Unity does this only for certain messages such as Start.
			if (routine != null) StartCoroutine(mb, routine);
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + mb.GetType().Name); return null; }
			return Invoke(mb, m, value);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException);
				return null;
			}
		}

		internal static void ReportException(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { ReportException(e); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object current = top.Current;
				c.waitFor = current;
				c.resumeAt = Time.frameCount + 1;
				if (current is WaitForSeconds) { c.resumeAt = Time.time + ((WaitForSeconds)current).seconds; c.waitFrame = Time.frameCount; }
				else if (current is IEnumerator && !(current is CustomYieldInstruction)) { c.stack.Push((IEnumerator)current); continue; }
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.time >= c.resumeAt - 1e-5f;
			if (w is WaitForEndOfFrame) return phase == 2;
			if (w is WaitForFixedUpdate) return phase == 1;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			return phase == 0 && Time.frameCount >= c.resumeAt;
		}

		static void RunCoroutines(int which)
		{
			phase = which;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (Ready(c)) Advance(c);
			}
			phase = 0;
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time - 1e-5f) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (!i.owner.gameObject.activeInHierarchy && i.repeat > 0) continue;
				Call(i.owner, i.method, null);
			}
		}

		// ---- the frame ----

		static List<MonoBehaviour> ActiveBehaviours()
		{
			// The order follows when objects joined the scene and when components were added;
			// Unity's Script Execution Order settings and DefaultExecutionOrder attribute are not
			// applied here.
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && !mb.destroyed && mb.awoken) list.Add(mb);
				}
			}
			return list;
		}

		/// <summary>The enabled components of type T on active objects of the scene.</summary>
		internal static List<T> Active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (!(c is T) || c.destroyed) continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled) continue;
					list.Add((T)c);
				}
			}
			return list;
		}

		/// <summary>Starts the behaviours not yet started, and those that their Starts create, before the step goes on.</summary>
		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour mb in ActiveBehaviours())
				{
					if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					mb.started = again = true;
					CallMessage(mb, "Start", null);
				}
			}
		}

		static void RunAll(string message)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				if (!mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				CallMessage(mb, message, null);
			}
		}

		/// <summary>Calls OnGUI once per event of the frame: the typed characters, the keys that went down, then Repaint.</summary>
		static void RunGUI()
		{
			List<Event> events = new List<Event>();
			foreach (char c in typed) events.Add(new Event { type = EventType.KeyDown, character = c });
			// Mouse keys are left out and no Layout events are made, so OnGUI sees only key and
			// Repaint events; Unity also sends a Layout event before each event, and MouseDown and
			// MouseUp for mouse buttons.
			foreach (KeyCode k in frameKeys) if (k < KeyCode.Mouse0 && !previousKeys.Contains(k)) events.Add(new Event { type = EventType.KeyDown, keyCode = k });
			events.Add(new Event { type = EventType.Repaint });
			typed = "";
			foreach (Event e in events) { Event.current = e; RunAll("OnGUI"); }
		}

		static partial void PhysicsStep2D(float dt);
		static partial void PhysicsStep3D(float dt);

		static void StepOne()
		{
			inFrame = true;
			try
			{
				frameKeys.Clear();
				foreach (KeyCode k in keys) frameKeys.Add(k);
				Time.BeginFrame();
				// Exactly one FixedUpdate and one physics step run per frame while timeScale is
				// above zero, and the step is scaled by timeScale. Unity instead runs as many
				// fixed steps of fixedDeltaTime as the scaled time that passed allows, which can
				// be none or several per frame.
				if (Time.timeScale > 0)
				{
					RunStarts();
					Time.inFixedStep = true;
					RunAll("FixedUpdate");
					PhysicsStep2D(Time.fixedDeltaTime * Time.timeScale);
					PhysicsStep3D(Time.fixedDeltaTime * Time.timeScale);
					RunCoroutines(1);
					Time.inFixedStep = false;
				}
				RunStarts();
				// Each click goes to the object GameObject.Find returns for the name, with no
				// raycast and no pointer position; Unity's event system picks the target by
				// raycasting from the pointer.
				foreach (string c in clicks) EventSystems.ExecuteEvents.Execute(GameObject.Find(c), new EventSystems.PointerEventData(EventSystems.EventSystem.current), EventSystems.ExecuteEvents.pointerClickHandler);
				clicks.Clear();
				RunAll("Update");
				RunCoroutines(0);
				RunInvokes();
				RunAll("LateUpdate");
				RunGUI();
				RunCoroutines(2);
				foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
				{
					if (Time.time < d.Value - 1e-5f) continue;
					pendingDestroys.Remove(d);
					DestroyNow(d.Key);
				}
				previousKeys.Clear();
				foreach (KeyCode k in frameKeys) previousKeys.Add(k);
			}
			finally { inFrame = false; }
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadSceneNow(s);
			}
		}
	}
}
