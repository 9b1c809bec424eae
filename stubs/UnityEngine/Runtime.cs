// Stands in for Unity's engine (UnityEngine): the engine's own work. Unity's call order (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), messages by name, coroutines, Invoke,
// Instantiate, destruction at the end of the frame and level loading; Time, Input and Screen.
// Nothing here runs by itself: Host.Step moves one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int readyFrame;
		internal double readyTime;
		internal Coroutine waitFor;
	}

	public static class Time {
		public static float time { get { return (float)Runtime.time; } }
		public static float deltaTime { get { return Runtime.deltaTime; } }
		public static float timeScale { get { return Runtime.timeScale; } set { Runtime.timeScale = value; } }
	}

	public static class Screen {
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		/// <summary>
		/// A plain field: setting it changes nothing else here, whereas on a device Unity applies
		/// it to the screen's sleep timeout.
		/// </summary>
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Button 0 is the host's pointer; a press or release shows for exactly one frame.
	public static class Input {
		internal struct PointerEvent { public int kind; public Vector3 pos; }
		internal static readonly Queue<PointerEvent> events = new Queue<PointerEvent>();
		internal static bool down, up;
		internal static Vector3 position;

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		// One queued pointer event a frame.
		internal static void NextFrame() {
			down = up = false;
			if (events.Count == 0) return;
			PointerEvent e = events.Dequeue();
			position = e.pos;
			if (e.kind == 1) down = true;
			if (e.kind == 2) up = true;
		}

		internal static void Reset() {
			events.Clear();
			down = up = false;
			position = Vector3.zero;
		}
	}

	internal static class Runtime {
		internal static GameObject constructing;
		internal static int frame;
		internal static double time;
		internal static float deltaTime, timeScale = 1f;
		internal static int defer;
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static string loadedLevelName = "";
		internal static int loadedLevel = -1;
		internal static string pendingLevel;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
		static long sequence;
		internal const double Eps = 1e-5;

		class Invocation {
			public MonoBehaviour owner;
			public string name;
			public double at;
			public long seq;
			public int frame;
		}

		internal static List<GameObject> Scene() { return scene; }

		internal static void Reset() {
			// the old world ends as an app quits: OnDestroy for every script that woke
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c.awoken && !c.destroyed) Message(c, "OnDestroy");
			foreach (GameObject go in scene) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			deferred.Clear();
			builders.Clear();
			sceneNames.Clear();
			frame = 0;
			time = 0;
			deltaTime = 0;
			timeScale = 1f;
			defer = 0;
			loadedLevelName = "";
			loadedLevel = -1;
			pendingLevel = null;
		}

		internal static Component Construct(Type type, GameObject go) {
			GameObject prev = constructing;
			constructing = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { constructing = prev; }
			c.go = go;
			return c;
		}

		internal static void Register(GameObject go) {
			if (Host.BuildingPrefabs) go.prefab = true;
			else { go.inScene = true; scene.Add(go); }
			if (defer > 0) Defer(go);
		}

		// Prefab or scene object, for a whole hierarchy.
		internal static void SetPrefab(GameObject go, bool prefab) {
			if (go.prefab != prefab && !go.destroyed) {
				go.prefab = prefab;
				go.inScene = !prefab;
				if (prefab) {
					scene.Remove(go);
					foreach (Component c in go.components)
						if (c is MonoBehaviour) Stop((MonoBehaviour)c);
				} else scene.Add(go);
			}
			foreach (Transform t in go.tr.children) SetPrefab(t.go, prefab);
		}

		internal static void Reparented(GameObject go) {
			Transform p = go.tr.parentTr;
			if ((object)p != null && p.go.prefab != go.prefab) SetPrefab(go, p.go.prefab);
			SyncTree(go);
		}

		// ---- call order ----

		// Brings one component in line with its object's state: Awake once when first live,
		// OnEnable/OnDisable as it turns on or off. Held back while a scene or a clone is built.
		internal static void Sync(Component c) {
			if (defer > 0) { Defer(c.go); return; }
			if (c.destroyed) return;
			GameObject go = c.go;
			if (!go.inScene || go.destroyed) return;
			if (go.activeInHierarchy) {
				if (!c.awoken) {
					c.awoken = true;
					Message(c, "Awake");
					if (c.destroyed || !go.activeInHierarchy) return;
				}
				bool on = !(c is Behaviour) || ((Behaviour)c).enabledFlag;
				if (on && !c.enabledSent) {
					c.enabledSent = true;
					c.OnEngineEnable();
					Message(c, "OnEnable");
				} else if (!on && c.enabledSent) {
					c.enabledSent = false;
					c.OnEngineDisable();
					Message(c, "OnDisable");
				}
			} else {
				if (c.enabledSent) {
					c.enabledSent = false;
					c.OnEngineDisable();
					Message(c, "OnDisable");
				}
				if (c is MonoBehaviour) Stop((MonoBehaviour)c);
			}
		}

		internal static void SyncTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform t in go.tr.children.ToArray()) SyncTree(t.go);
		}

		// Objects made or changed while held back, in the order they were first touched.
		static readonly List<GameObject> deferred = new List<GameObject>();

		static void Defer(GameObject go) {
			if (!deferred.Contains(go)) deferred.Add(go);
		}

		internal static void BeginDefer() { defer++; }
		internal static void EndDefer() {
			if (--defer > 0) return;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToArray()) Sync(c);
		}

		// Start once, before the first Update, for every enabled script that has woken.
		static void StartPhase() {
			for (int i = 0; i < scene.Count; i++) {
				GameObject go = scene[i];
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.started || !mb.enabledSent || mb.destroyed || !go.activeInHierarchy) continue;
					mb.started = true;
					Message(mb, "Start");
				}
			}
		}

		static void UpdatePhase(string name) {
			foreach (GameObject go in scene.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.started || !mb.enabledSent || mb.destroyed || go.destroyed) continue;
					Message(mb, name);
				}
			}
		}

		static void AnimationPhase() {
			foreach (GameObject go in scene.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					Animation a = c as Animation;
					if (a != null && a.enabledSent && !a.destroyed) a.Advance(deltaTime);
				}
			}
		}

		internal static void Step(float dt) {
			frame++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			Input.NextFrame();
			StartPhase();
			UpdatePhase("Update");
			InvokePhase();
			CoroutinePhase();
			AnimationPhase();
			UpdatePhase("LateUpdate");
			EndOfFrame();
		}

		// ---- messages ----

		// Methods of that name on the script's own classes (not the engine's), most derived first.
		static MethodInfo[] Methods(Type type, string name) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Runtime).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
			found = l.ToArray();
			methodCache[key] = found;
			return found;
		}

		// Calls the script's method `name` with value (or none); an IEnumerator result is started
		// as a coroutine when startCoroutine is set. Returns false when there is no such method.
		internal static bool Deliver(MonoBehaviour mb, string name, object value, bool startCoroutine, out object result) {
			result = null;
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			if (value != null)
				foreach (MethodInfo m in ms) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) { pick = m; args = new object[] { value }; break; }
				}
			if (pick == null)
				foreach (MethodInfo m in ms)
					if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null) {
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": "
					+ (value == null ? "called with no parameters but the function requires 1." : "the parameter does not take " + value.GetType().Name + "."));
				return true;
			}
			result = Call(mb, pick, args, startCoroutine);
			return true;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args, bool startCoroutine) {
			object result;
			try {
				result = m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (startCoroutine && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			return result;
		}

		// The event's parameter goes by the receiver's parameter type, as in Unity.
		internal static void SendAnimationEvent(GameObject go, AnimationEvent e) {
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo[] ms = Methods(mb.GetType(), e.functionName);
				if (ms.Length == 0) continue;
				found = true;
				MethodInfo m = ms[0];
				object[] args = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1) {
					Type t = ps[0].ParameterType;
					object a;
					if (t == typeof(string)) a = e.stringParameter;
					else if (t == typeof(float)) a = e.floatParameter;
					else if (t == typeof(int)) a = e.intParameter;
					else a = e;
					args = new object[] { a };
				}
				Call(mb, m, args, true);
			}
			if (!found) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! (" + go.name + ")");
		}

		static void Message(Component c, string name) {
			MonoBehaviour mb = c as MonoBehaviour;
			object r;
			if (mb != null) Deliver(mb, name, null, true, out r);
		}

		static bool SendTo(GameObject go, string name, object value) {
			bool found = false;
			object r;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Deliver(mb, name, value, true, out r)) found = true;
			}
			return found;
		}

		static void NoReceiver(GameObject go, string name, SendMessageOptions options) {
			if (options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options) {
			if (!SendTo(go, name, value)) NoReceiver(go, name, options);
		}

		internal static void BroadcastMessage(GameObject go, string name, object value, SendMessageOptions options) {
			List<GameObject> all = new List<GameObject>();
			Tree(go, all);
			bool found = false;
			foreach (GameObject g in all)
				if (!g.destroyed && g.activeInHierarchy && SendTo(g, name, value)) found = true;
			if (!found && go.activeInHierarchy) NoReceiver(go, name, options);
		}

		static void Tree(GameObject go, List<GameObject> l) {
			l.Add(go);
			foreach (Transform t in go.tr.children) Tree(t.go, l);
		}

		internal static void SendMessageUpwards(GameObject go, string name, object value, SendMessageOptions options) {
			bool found = false;
			for (Transform t = go.tr; (object)t != null; t = t.parentTr)
				if (SendTo(t.go, name, value)) found = true;
			if (!found) NoReceiver(go, name, options);
		}

		// Sends a message to every script of every active object of the scene.
		internal static void SendToAll(string name, object value) {
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.activeInHierarchy) SendTo(go, name, value);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) return null;
			if (mb.destroyed || !mb.go.activeInHierarchy || !mb.go.inScene) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				co.readyFrame = frame + 1;
				co.readyTime = double.NegativeInfinity;
				co.waitFor = null;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) co.readyTime = time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) co.waitFor = (Coroutine)y;
				return;
			}
		}

		static void CoroutinePhase() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (frame < co.readyFrame || time < co.readyTime - Eps) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(delegate(Coroutine co) { return co.done; });
		}

		// Coroutines and invokes end with their object (destroyed, deactivated, made a prefab).
		static void Stop(MonoBehaviour mb) {
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, mb)) co.done = true;
			invokes.RemoveAll(delegate(Invocation i) { return ReferenceEquals(i.owner, mb); });
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay) {
			Invocation i = new Invocation();
			i.owner = mb;
			i.name = name;
			i.at = time + delay;
			i.seq = ++sequence;
			i.frame = frame;
			invokes.Add(i);
		}

		static void InvokePhase() {
			List<Invocation> due = invokes.FindAll(delegate(Invocation i) { return i.frame < frame && i.at <= time + Eps; });
			due.Sort(delegate(Invocation a, Invocation b) { return a.at != b.at ? a.at.CompareTo(b.at) : a.seq.CompareTo(b.seq); });
			foreach (Invocation i in due) {
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				object r;
				if (!Deliver(i.owner, i.name, null, false, out r))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject;
			if ((object)src == null) src = ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			BeginDefer();
			GameObject clone;
			try {
				clone = CloneTree(src, map);
				foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
					if (p.Key is Component) CopyFields((Component)p.Key, (Component)p.Value, map);
				clone.name = src.name + "(Clone)";
				Transform t = clone.tr;
				if (placed) {
					t.localPosition = position;
					t.localRotation = rotation;
				} else {
					t.localPosition = src.tr.position;
					t.localRotation = src.tr.rotation;
				}
				t.localScale = src.tr.lossyScale;
				foreach (object o in map.Values)
					if (o is Component) ((Component)o).OnEngineCloned();
			} finally {
				EndDefer();
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.selfActive = src.selfActive;
			map[src] = go;
			map[src.tr] = go.tr;
			go.tr.localPosition = src.tr.localPosition;
			go.tr.localRotation = src.tr.localRotation;
			go.tr.localScale = src.tr.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = Construct(c.GetType(), go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.tr.children) {
				GameObject cc = CloneTree(child.go, map);
				cc.tr.parentTr = go.tr;
				go.tr.children.Add(cc.tr);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Every instance field below the engine's base classes (Object, Component, Behaviour,
		// MonoBehaviour, Transform); delegates are left as the constructor made them.
		static FieldInfo[] Fields(Type type) {
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found)) return found;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform) && t != typeof(object) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) l.Add(f);
			found = l.ToArray();
			fieldCache[type] = found;
			return found;
		}

		// Collections that Unity does not serialize (all but arrays and List<T>) stay as the
		// copy's constructor made them.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
			if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
			foreach (FieldInfo f in Fields(src.GetType())) {
				object v = f.GetValue(src);
				if (v is IEnumerable && !(v is string) && !(v is Object) && !(v is Array) && !(v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))) continue;
				f.SetValue(dst, CopyValue(v, map));
			}
		}

		// References into the copied hierarchy point at the copies; arrays, lists and the game's
		// serializable classes are copied (as Unity's serializer does), everything else is shared.
		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			Type t = v.GetType();
			if (t.IsArray) {
				Array a = (Array)v;
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList a = (IList)v;
				IList b = (IList)Activator.CreateInstance(t);
				map[v] = b;
				foreach (object o in a) b.Add(CopyValue(o, map));
				return b;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)) {
				object b = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = b;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(b, CopyValue(f.GetValue(v), map));
				return b;
			}
			return v;
		}

		sealed class ReferenceComparer : IEqualityComparer<object> {
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		// ---- destruction and levels ----

		internal static void Destroy(Object obj, float t) {
			if (obj == null) return;
			if (t > 0) timedDestroy.Add(new KeyValuePair<Object, double>(obj, time + t));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void EndOfFrame() {
			for (int i = 0; i < timedDestroy.Count; i++)
				if (timedDestroy[i].Value <= time + Eps) {
					Destroy(timedDestroy[i].Key, 0f);
					timedDestroy.RemoveAt(i--);
				}
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				LoadLevel(name, true);
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if ((object)go != null) {
				List<GameObject> all = new List<GameObject>();
				Tree(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Disable(c);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) Message(c, "OnDestroy");
				Transform p = go.tr.parentTr;
				if ((object)p != null) p.children.Remove(go.tr);
				go.tr.parentTr = null;
				foreach (GameObject g in all) {
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					scene.Remove(g);
				}
				return;
			}
			Component comp = (Component)o;
			// Destroying a Transform is ignored here without a message; Unity refuses it as well
			// but logs an error.
			if (comp is Transform) return;
			Disable(comp);
			if (comp.awoken) Message(comp, "OnDestroy");
			comp.go.components.Remove(comp);
			Forget(comp);
		}

		static void Disable(Component c) {
			if (!c.enabledSent || c.destroyed) return;
			c.enabledSent = false;
			c.OnEngineDisable();
			Message(c, "OnDisable");
		}

		static void Forget(Component c) {
			c.destroyed = true;
			if (c is MonoBehaviour) Stop((MonoBehaviour)c);
		}

		internal static void LoadLevel(string name, bool sendLoaded) {
			Action build;
			if (name == null || !builders.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && (object)go.tr.parentTr == null && !go.kept) DestroyNow(go);
			loadedLevelName = name;
			loadedLevel = sceneNames.IndexOf(name);
			BeginDefer();
			try { build(); }
			finally { EndDefer(); }
			if (sendLoaded) SendToAll("OnLevelWasLoaded", loadedLevel);
		}
	}
}
