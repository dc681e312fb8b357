// Stand-in for the Unity engine (UnityEngine): the host that plays the engine's part (frames, lifecycle, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Entry points for the program that hosts the game: reset, frame steps and the log.</summary>
	public static class Host {
		static readonly List<string> lines = new List<string>();

		/// <summary>Raised at the end of Reset; other stand-ins clear their state here.</summary>
		public static event Action Resetting;
		/// <summary>Raised once a frame after Updates and coroutines, with the frame's delta time.</summary>
		public static event Action<float> Stepped;

		public static List<string> LogLines { get { return lines; } }

		public static void Log(string line) {
			Console.Out.WriteLine(line);
			lines.Add(line);
		}

		/// <summary>Destroys every object (without callbacks), sets the time to 0, re-seeds Random, clears the log.</summary>
		public static void Reset() {
			Engine.Clear();
			lines.Clear();
			if (Resetting != null) Resetting();
		}

		/// <summary>One frame: time, Starts, Updates, coroutines, Stepped, rigidbody motion, pending destroys.</summary>
		public static void Step(float deltaTime = 1f / 60f) {
			Engine.frame++;
			Engine.now += deltaTime;
			Engine.delta = deltaTime;
			MonoBehaviour[] all = Engine.behaviours.ToArray();
			foreach (MonoBehaviour b in all) {
				if (b.started || !b.live || b.destroyed) continue;
				b.started = true;
				IEnumerator routine = Engine.Call(b, Engine.Messages(b).Start) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			all = Engine.behaviours.ToArray();
			foreach (MonoBehaviour b in all) {
				if (b.started && b.live && !b.destroyed) Engine.Call(b, Engine.Messages(b).Update);
			}
			foreach (Coroutine c in Engine.coroutines.ToArray()) Engine.Advance(c);
			Engine.coroutines.RemoveAll(c => c.done);
			if (Stepped != null) {
				foreach (Delegate d in Stepped.GetInvocationList()) {
					try { ((Action<float>)d)(deltaTime); }
					catch (Exception e) { Engine.Report(e, "Host.Stepped"); }
				}
			}
			// Physics runs here after Update and coroutines, and no FixedUpdate message is sent,
			// whereas Unity runs its fixed steps with FixedUpdate before Update in each frame.
			Engine.physicsTime += deltaTime;
			while (Engine.physicsTime >= Time.fixedDeltaTime - 1e-6) {
				Engine.physicsTime -= Time.fixedDeltaTime;
				Rigidbody.SubStep(Time.fixedDeltaTime);
			}
			Engine.FlushDestroys();
		}

		/// <summary>Steps frames of 1/60 s for that many seconds.</summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-3);
			for (int i = 0; i < frames; i++) Step(1f / 60f);
		}
	}

	/// <summary>The engine's bookkeeping: live objects, behaviours, coroutines, the lifecycle messages.</summary>
	internal static class Engine {
		internal static double now, physicsTime;
		internal static float delta;
		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pending = new List<Object>();

		internal static void Clear() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.comps) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); bodies.Clear(); colliders.Clear(); cameras.Clear();
			coroutines.Clear(); pending.Clear();
			now = 0; physicsTime = 0; delta = 0; frame = 0;
			Random.InitState(Random.DefaultSeed);
		}

		// ---- lifecycle messages, found by reflection (private or public, most derived first) ----
		internal sealed class MessageSet {
			public MethodInfo Awake, Start, Update, OnEnable, OnDisable, OnDestroy;
		}
		static readonly Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();
		static readonly MessageSet none = new MessageSet();

		internal static MessageSet Messages(Component c) {
			if (!(c is MonoBehaviour)) return none;
			Type t = c.GetType();
			MessageSet m;
			if (!messageCache.TryGetValue(t, out m)) {
				m = new MessageSet {
					Awake = Find(t, "Awake"), Start = Find(t, "Start"), Update = Find(t, "Update"),
					OnEnable = Find(t, "OnEnable"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy")
				};
				messageCache[t] = m;
			}
			return m;
		}

		static MethodInfo Find(Type t, string name) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a message; an exception is logged and the frame goes on, as in the engine.</summary>
		internal static object Call(Component c, MethodInfo m) {
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, c.GetType().Name + "." + m.Name); }
			return null;
		}

		internal static void Report(Exception e, string where) {
			Host.Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}

		// ---- activation: Awake then OnEnable per component, parents before children ----
		internal static void UpdateHierarchy(GameObject root) {
			List<GameObject> changed = new List<GameObject>();
			Collect(root, changed);
			foreach (GameObject go in changed) {
				if (go.destroyed) continue;
				foreach (Component c in go.comps.ToArray()) {
					if (c.destroyed) continue;
					if (go.hierActive && !c.awoken) Wake(c);
					Behaviour b = c as Behaviour;
					if (b != null) b.Refresh();
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> changed) {
			Transform p = go.transform.parentT;
			bool now = go.activeSelfField && (p is null || p.go.hierActive);
			if (now == go.hierActive) return;
			go.hierActive = now;
			changed.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.go, changed);
		}

		internal static void Wake(Component c) {
			c.awoken = true;
			Call(c, Messages(c).Awake);
		}

		/// <summary>Brings a freshly added component to life when its object is already active.</summary>
		internal static void Added(Component c) {
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Rigidbody) bodies.Add((Rigidbody)c);
			if (c is Collider) colliders.Add((Collider)c);
			if (!c.go.hierActive) return;
			Wake(c);
			Behaviour b = c as Behaviour;
			if (b != null && !b.destroyed) b.Refresh();
		}

		// ---- destruction ----
		internal static void FlushDestroys() {
			while (pending.Count > 0) {
				Object o = pending[0];
				pending.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o) {
			if (o is null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				Transform p = go.transform.parentT;
				if (!(p is null)) Drop(p.children, go.transform);
				go.transform.parentT = null;
				DestroyTree(go);
				return;
			}
			Component c = (Component)o;
			if (c is Transform) { Host.Log("Error: a Transform cannot be destroyed (" + c.name + ")"); return; }
			Retire(c);
			Drop(c.go.comps, c);
		}

		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go);
			foreach (Component c in go.comps.ToArray()) Retire(c);
			go.destroyed = true;
			Drop(objects, go);
		}

		static void Retire(Component c) {
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null && b.live) {
				b.live = false;
				b.LiveChanged();
				Call(c, Messages(c).OnDisable);
			}
			if (c.awoken) Call(c, Messages(c).OnDestroy);
			c.destroyed = true;
			if (c is MonoBehaviour) Drop(behaviours, (MonoBehaviour)c);
			if (c is Rigidbody) Drop(bodies, (Rigidbody)c);
			if (c is Collider) Drop(colliders, (Collider)c);
			foreach (Coroutine r in coroutines) if (ReferenceEquals(r.owner, c)) r.done = true;
		}

		// Removes by reference (Object.Equals treats every destroyed object as equal to null).
		internal static void Drop<T>(List<T> list, T item) where T : class {
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (owner.destroyed || !owner.go.hierActive) {
				Host.Log("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Run(c);
			return c;
		}

		internal static void Advance(Coroutine c) {
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.go.hierActive) { c.done = true; return; }
			if (c.lastFrame == frame || c.waitUntil > now + 1e-6) return;
			if (c.waitFor != null && !c.waitFor.done) return;
			Run(c);
		}

		static void Run(Coroutine c) {
			c.lastFrame = frame;
			c.waitUntil = 0;
			c.waitFor = null;
			while (c.stack.Count > 0) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) { c.waitUntil = now + w.seconds; return; }
				Coroutine other = y as Coroutine;
				if (other != null) { c.waitFor = other; return; }
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { c.stack.Push(nested); continue; }
				return;
			}
			c.done = true;
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.delta; } }
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime defaults to 0.02 but
		/// can be assigned.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Screen {
		/// <summary>
		/// Always 1920 by 1080 here, while Unity reports the size of the current window or display.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Debug {
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The level is written into the text as a prefix, whereas Unity keeps the message
		/// unchanged and marks it with a log type instead.
		/// </summary>
		public static void LogWarning(object message) { Host.Log("Warning: " + message); }
		public static void LogError(object message) { Host.Log("Error: " + message); }
	}
}
