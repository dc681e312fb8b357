// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (!IsNull(obj) && !Engine.pending.Contains(obj)) Engine.pending.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static T FindObjectOfType<T>() {
			T[] found = FindObjectsOfType<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}
		public static T[] FindObjectsOfType<T>() { return FindObjectsOfType<T>(false); }
		public static T[] FindObjectsOfType<T>(bool includeInactive) {
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.objects) {
				if (!includeInactive && !go.hierActive) continue;
				if (go is T g) list.Add(g);
				foreach (Component c in go.comps) if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelfField = true, hierActive = true;
		Transform t;
		public int layer;

		public GameObject() : this("New Game Object") { }
		/// <summary>A root object, active; typeof(RectTransform) among the types gives it a RectTransform.</summary>
		public GameObject(string name, params Type[] components) {
			this.name = name;
			t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			t.go = this;
			comps.Add(t);
			Engine.objects.Add(this);
			foreach (Type type in components) AddComponent(type);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return hierActive && !destroyed; } }

		public void SetActive(bool value) {
			if (destroyed || activeSelfField == value) return;
			activeSelfField = value;
			Engine.UpdateHierarchy(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform)) MakeRect();
				return t;
			}
			if (typeof(UI.Graphic).IsAssignableFrom(type)) MakeRect();
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Added(c);
			return c;
		}

		// Swaps the plain Transform for a RectTransform with the same pose, parent and children.
		void MakeRect() {
			if (t is RectTransform) return;
			RectTransform r = new RectTransform();
			r.go = this;
			r.localPosition = t.localPosition; r.localRotation = t.localRotation; r.localScale = t.localScale;
			r.parentT = t.parentT;
			if (!(r.parentT is null)) r.parentT.children[r.parentT.children.IndexOf(t)] = r;
			foreach (Transform child in t.children) { child.parentT = r; r.children.Add(child); }
			t.destroyed = true;
			comps[0] = r;
			t = r;
		}

		public T GetComponent<T>() {
			foreach (Component c in comps) if (c is T found) return found;
			return default(T);
		}
		public Component GetComponent(Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T found) list.Add(found);
			return list.ToArray();
		}
		/// <summary>Self and children, depth first; inactive objects are skipped unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Gather(this, list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Gather(this, list, includeInactive, false);
			return list.ToArray();
		}
		static void Gather<T>(GameObject go, List<T> list, bool includeInactive, bool one) {
			if (!includeInactive && !go.hierActive) return;
			foreach (Component c in go.comps) {
				if (c is T found) { list.Add(found); if (one) return; }
			}
			foreach (Transform child in go.t.children) {
				Gather(child.go, list, includeInactive, one);
				if (one && list.Count > 0) return;
			}
		}
		/// <summary>Self, then the ancestors.</summary>
		public T GetComponentInParent<T>() {
			// Every ancestor is searched whatever its active state; Unity's GetComponentInParent
			// without includeInactive skips inactive objects.
			for (Transform p = t; !(p is null); p = p.parentT) {
				T found = p.go.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public override string name {
			get { return go is null ? base.name : go.name; }
			set { if (go is null) base.name = value; else go.name = value; }
		}
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component {
		bool enabledField = true;
		internal bool live; // OnEnable was called and OnDisable not yet

		/// <summary>Toggling it on an active object calls OnEnable / OnDisable.</summary>
		public bool enabled {
			get { return enabledField; }
			set { if (enabledField == value) return; enabledField = value; Refresh(); }
		}
		public bool isActiveAndEnabled { get { return enabledField && go.activeInHierarchy; } }

		internal void Refresh() {
			bool want = awoken && !destroyed && go.hierActive && enabledField;
			if (want == live) return;
			live = want;
			LiveChanged();
			Engine.MessageSet m = Engine.Messages(this);
			Engine.Call(this, want ? m.OnEnable : m.OnDisable);
		}

		/// <summary>For engine behaviours (camera, audio) that track their own enabled state.</summary>
		internal virtual void LiveChanged() { }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs at once up to the first yield, then each frame: null waits a frame, WaitForSeconds
		/// waits, a nested IEnumerator runs to its end, a Coroutine is waited for. Stops when the object is
		/// inactive or destroyed.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double waitUntil;
		internal Coroutine waitFor;
		internal int lastFrame = -1;
		internal bool done;
	}
}
