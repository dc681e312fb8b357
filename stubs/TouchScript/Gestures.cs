// Stand-in for TouchScript 8.x gestures (TouchScript.Gestures): tap, transform (drag) and meta (raw touch) gestures.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures {
	/// <summary>A gesture gets the pointer from TouchScript.PointerHost while its object is hit.</summary>
	public abstract class Gesture : MonoBehaviour {
		internal TouchPoint pointer;
		internal bool fromPress;
		internal Vector2 startPosition;

		public Vector2 ScreenPosition { get; private set; }
		public Vector2 PreviousScreenPosition { get; private set; }

		/// <summary>The touches this gesture holds now (none or one).</summary>
		public IList<TouchPoint> ActiveTouches {
			get { return pointer != null ? new List<TouchPoint> { pointer } : new List<TouchPoint>(); }
		}

		public event EventHandler<EventArgs> Cancelled;

		/// <summary>Lets go of the pointer and raises Cancelled; does nothing if the gesture holds no pointer.</summary>
		public void Cancel() {
			if (pointer == null) return;
			pointer = null;
			PointerHost.Drop(this);
			Raise(Cancelled, "Cancelled");
		}

		internal void PointerTaken(bool pressed) {
			fromPress = pressed;
			startPosition = pointer.Position;
			ScreenPosition = PreviousScreenPosition = pointer.Position;
			Began();
		}

		internal void PointerMoved() {
			PreviousScreenPosition = ScreenPosition;
			ScreenPosition = pointer.Position;
			Moved();
		}

		internal void PointerReleased() {
			Ended();
		}

		protected virtual void Began() {
		}

		protected virtual void Moved() {
		}

		protected virtual void Ended() {
		}

		/// <summary>Calls each handler; an exception is logged and the others still run, as in the engine.</summary>
		protected void Raise(EventHandler<EventArgs> handler, string name) {
			if (handler == null) return;
			foreach (Delegate d in handler.GetInvocationList()) {
				try { ((EventHandler<EventArgs>)d)(this, EventArgs.Empty); }
				catch (Exception e) {
					Host.Log("Exception in " + GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
					Console.Error.WriteLine(e);
				}
			}
		}
	}

	/// <summary>Tapped on a release of a pointer pressed here that never moved more than a few pixels.</summary>
	public class TapGesture : Gesture {
		public const float DistanceLimit = 5f;
		bool possible;

		public event EventHandler<EventArgs> Tapped;

		protected override void Began() {
			possible = fromPress;
		}

		protected override void Moved() {
			if ((ScreenPosition - startPosition).magnitude > DistanceLimit) possible = false;
		}

		protected override void Ended() {
			if (possible) Raise(Tapped, "Tapped");
			possible = false;
		}
	}

	/// <summary>
	/// Drag: TransformStarted on the first movement, then Transformed on each movement with DeltaPosition in
	/// world units on the plane through this object facing the camera, then TransformCompleted on release.
	/// </summary>
	public class TransformGesture : Gesture {
		bool started;

		public Vector3 DeltaPosition { get; private set; }

		public event EventHandler<EventArgs> TransformStarted;
		public event EventHandler<EventArgs> Transformed;
		public event EventHandler<EventArgs> TransformCompleted;

		protected override void Began() {
			started = false;
			DeltaPosition = Vector3.zero;
		}

		protected override void Moved() {
			DeltaPosition = WorldDelta(PreviousScreenPosition, ScreenPosition);
			if (!started) {
				started = true;
				Raise(TransformStarted, "TransformStarted");
				if (pointer == null) return;
			}
			Raise(Transformed, "Transformed");
		}

		protected override void Ended() {
			if (started) {
				started = false;
				Raise(TransformCompleted, "TransformCompleted");
			}
		}

		Vector3 WorldDelta(Vector2 from, Vector2 to) {
			Camera cam = Camera.main;
			if (cam == null) return Vector3.zero;
			float depth = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
			return cam.ScreenToWorldPoint(new Vector3(to.x, to.y, depth)) - cam.ScreenToWorldPoint(new Vector3(from.x, from.y, depth));
		}
	}

	/// <summary>Raw touch events: TouchBegan when the pointer arrives, TouchMoved on each move, TouchEnded on release.</summary>
	public sealed class MetaGesture : Gesture {
		public event EventHandler<EventArgs> TouchBegan;
		public event EventHandler<EventArgs> TouchMoved;
		public event EventHandler<EventArgs> TouchEnded;

		protected override void Began() {
			Raise(TouchBegan, "TouchBegan");
		}

		protected override void Moved() {
			Raise(TouchMoved, "TouchMoved");
		}

		protected override void Ended() {
			Raise(TouchEnded, "TouchEnded");
		}
	}
}
