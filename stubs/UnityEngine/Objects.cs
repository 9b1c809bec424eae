// Stands in for Unity's engine (UnityEngine): the object model. Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour with Unity 4's names; the engine's part (call order,
// messages, coroutines, destruction) is in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		/// <summary>
		/// Takes one required type only; Unity's RequireComponent also has constructors that take
		/// two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object {
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Runtime.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Runtime.Instantiate(original, true, position, rotation); }

		public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Runtime.Destroy(obj, t); }
		public static void DestroyObject(Object obj) { Runtime.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Runtime.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go != null) go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active objects of the scene only, as Unity does.
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runtime.Scene()) {
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool prefab;
		internal bool kept;
		internal bool inScene;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tr = (Transform)Runtime.Construct(typeof(Transform), this);
			components.Add(tr);
			Runtime.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = tr; (object)t != null; t = t.parentTr)
					if (!t.go.selfActive) return false;
				return true;
			}
		}
		public void SetActive(bool value) {
			if (selfActive == value) return;
			selfActive = value;
			Runtime.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				Type need = ((RequireComponent)a).m_Type0;
				if ((object)GetComponent(need) == null) AddComponent(need);
			}
			Component c = Runtime.Construct(type, this);
			components.Add(c);
			Runtime.Sync(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return (T[])ToArray(List(typeof(T), false, false), typeof(T)); }

		public T[] GetComponentsInChildren<T>() { return (T[])ToArray(List(typeof(T), true, false), typeof(T)); }

		List<Component> List(Type type, bool children, bool includeInactive) {
			List<Component> l = new List<Component>();
			Collect(this, type, children, includeInactive, l);
			return l;
		}
		static void Collect(GameObject go, Type type, bool children, bool includeInactive, List<Component> l) {
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
			if (children)
				foreach (Transform child in go.tr.children) Collect(child.go, type, true, includeInactive, l);
		}
		static Array ToArray(List<Component> l, Type type) {
			Array a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return a;
		}

		public void SendMessage(string methodName) { Runtime.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Runtime.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Runtime.SendMessage(this, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Runtime.SendMessage(this, methodName, value, options); }
		public void BroadcastMessage(string methodName, object value) { Runtime.BroadcastMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Runtime.BroadcastMessage(this, methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Runtime.BroadcastMessage(this, methodName, value, options); }
		public void SendMessageUpwards(string methodName) { Runtime.SendMessageUpwards(this, methodName, null, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; in both,
		/// an inactive object with the tag is passed over.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Runtime.Scene())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, enabledSent;

		protected Component() { go = Runtime.constructing; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }

		// The engine's own components react here; scripts get their messages by name.
		internal virtual void OnEngineEnable() { }
		internal virtual void OnEngineDisable() { }
		internal virtual void OnEngineCloned() { }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				Runtime.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time); }
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Checked(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return (object)parentTr == null ? lp : parentTr.TransformPoint(lp); }
			set { lp = (object)parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return (object)parentTr == null ? lr : parentTr.rotation * lr; }
			set { lr = (object)parentTr == null ? Checked(value) : Quaternion.Inverse(parentTr.rotation) * Checked(value); }
		}
		public Vector3 lossyScale {
			// Multiplies the scales up the chain axis by axis and ignores rotation, whereas Unity
			// reads the scale off the world matrix, so the two differ under a rotated parent with
			// unequal scale.
			get { return (object)parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls); }
		}

		// A zero quaternion is taken as no rotation.
		static Quaternion Checked(Quaternion q) {
			return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q;
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return (object)parentTr == null ? v : parentTr.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if ((object)parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent {
			get { return parentTr; }
			set { SetParent(value); }
		}
		// The world position, rotation and scale stay.
		void SetParent(Transform p) {
			if ((object)p != null && p.destroyed) p = null;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if ((object)p != null) p.children.Add(this);
			position = wp;
			rotation = wr;
			Vector3 s = (object)p == null ? Vector3.one : p.lossyScale;
			ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			Runtime.Reparented(go);
		}

		public Transform root {
			get {
				Transform t = this;
				while ((object)t.parentTr != null) t = t.parentTr;
				return t;
			}
		}

		// A name or a path of names ("a/b").
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
