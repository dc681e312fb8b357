// Stand-in for the TouchScript 8.x touch library (TouchScript): the manager, the pointer and its routing.
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.InputSources;
using UnityEngine;

namespace TouchScript {
	/// <summary>A plain component: input is taken only while one is active in the hierarchy and enabled.</summary>
	public sealed class TouchManager : MonoBehaviour {
	}

	/// <summary>The finger. The game reaches it through Gesture.ActiveTouches.</summary>
	public sealed class TouchPoint {
		public IInputSource InputSource { get; internal set; }
		public Vector2 Position { get; internal set; }
		public Vector2 PreviousPosition { get; internal set; }
	}

	/// <summary>
	/// Host entry points: one pointer, driven by the caller. A press goes to the gestures on the nearest
	/// object (with an enabled gesture) whose enabled BoxCollider/BoxCollider2D the camera ray hits.
	/// </summary>
	public static class PointerHost {
		sealed class Source : IInputSource {
			public void CancelTouch(TouchPoint touch, bool @return) {
				PointerHost.CancelTouch(touch, @return);
			}
		}

		static readonly Source source = new Source();
		static TouchPoint current;
		static readonly List<Gesture> holders = new List<Gesture>();
		static readonly HashSet<Gesture> excluded = new HashSet<Gesture>();

		static PointerHost() {
			Host.Resetting += () => {
				current = null;
				holders.Clear();
				excluded.Clear();
			};
			Host.Stepped += dt => Prune();
		}

		/// <summary>True while the finger is down.</summary>
		public static bool IsPressed { get { return current != null; } }

		public static void Press(Vector2 screenPosition) {
			if (current != null) Release();
			Prune();
			if (!InputEnabled()) return;
			current = new TouchPoint { InputSource = source, Position = screenPosition, PreviousPosition = screenPosition };
			excluded.Clear();
			Route(current, true);
		}

		public static void Move(Vector2 screenPosition) {
			Prune();
			if (current == null) return;
			TouchPoint touch = current;
			touch.PreviousPosition = touch.Position;
			touch.Position = screenPosition;
			foreach (Gesture g in holders.ToArray()) {
				if (touch == current && g != null && g.pointer == touch) g.PointerMoved();
			}
		}

		public static void Release() {
			Prune();
			if (current == null) return;
			TouchPoint touch = current;
			current = null;
			Gesture[] list = holders.ToArray();
			holders.Clear();
			excluded.Clear();
			foreach (Gesture g in list) {
				if (g != null && g.pointer == touch) {
					g.pointer = null;
					g.PointerReleased();
				}
			}
		}

		static bool InputEnabled() {
			foreach (TouchManager m in Object.FindObjectsOfType<TouchManager>(true)) {
				if (m != null && m.enabled && m.gameObject.activeInHierarchy) return true;
			}
			return false;
		}

		/// <summary>Drops destroyed holders, cancels those whose object went inactive, and cancels all without a TouchManager.</summary>
		static void Prune() {
			if (holders.Count == 0) return;
			bool enabled = InputEnabled();
			foreach (Gesture g in holders.ToArray()) {
				if (g == null) holders.Remove(g);
				else if (!enabled || !g.enabled || !g.gameObject.activeInHierarchy) g.Cancel();
			}
		}

		/// <summary>Called by Gesture.Cancel: the gesture lets go and may not take this pointer again.</summary>
		internal static void Drop(Gesture g) {
			holders.Remove(g);
			excluded.Add(g);
		}

		static void CancelTouch(TouchPoint touch, bool @return) {
			if (touch == null || touch != current) return;
			foreach (Gesture g in holders.ToArray()) {
				if (g != null && g.pointer == touch) g.Cancel();
			}
			holders.RemoveAll(g => g == null);
			if (@return && current == touch) Route(touch, false);
		}

		/// <summary>Gives the pointer to every eligible gesture on the nearest hit object.</summary>
		static void Route(TouchPoint touch, bool pressed) {
			Camera cam = Camera.main;
			if (cam == null) return;
			Ray ray = cam.ScreenPointToRay(touch.Position);
			GameObject best = null;
			float bestDistance = float.MaxValue;
			HashSet<GameObject> seen = new HashSet<GameObject>();
			foreach (Gesture g in Object.FindObjectsOfType<Gesture>(true)) {
				if (!Eligible(g)) continue;
				GameObject go = g.gameObject;
				if (!seen.Add(go)) continue;
				float d;
				if (HitDistance(go, ray, out d) && d < bestDistance) {
					best = go;
					bestDistance = d;
				}
			}
			if (best == null) return;
			List<Gesture> taken = new List<Gesture>();
			foreach (Gesture g in best.GetComponents<Gesture>()) {
				if (!Eligible(g)) continue;
				g.pointer = touch;
				holders.Add(g);
				taken.Add(g);
			}
			foreach (Gesture g in taken) {
				if (g != null && g.pointer == touch) g.PointerTaken(pressed);
			}
		}

		static bool Eligible(Gesture g) {
			return g != null && g.enabled && g.gameObject.activeInHierarchy && g.pointer == null && !excluded.Contains(g);
		}

		static bool HitDistance(GameObject go, Ray ray, out float best) {
			best = float.MaxValue;
			bool hit = false;
			float d;
			foreach (BoxCollider c in go.GetComponents<BoxCollider>()) {
				if (c.enabled && c.IntersectRay(ray, out d) && d < best) { best = d; hit = true; }
			}
			foreach (BoxCollider2D c in go.GetComponents<BoxCollider2D>()) {
				if (c.enabled && c.IntersectRay(ray, out d) && d < best) { best = d; hit = true; }
			}
			return hit;
		}
	}
}

namespace TouchScript.InputSources {
	public interface IInputSource {
		/// <summary>Cancels the gestures holding the touch; with @return the same touch goes to whatever is hit under it now.</summary>
		void CancelTouch(TouchScript.TouchPoint touch, bool @return);
	}
}

// The game has `using` lines for these two; an empty namespace is not visible from another assembly,
// so each holds one internal marker type.
namespace TouchScript.Hit {
	internal static class NamespaceMarker {
	}
}

namespace TouchScript.Pointers {
	internal static class NamespaceMarker {
	}
}
