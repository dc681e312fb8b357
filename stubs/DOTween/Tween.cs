// Stand-in for the DOTween tween library (DG.Tweening): tweens, tweeners, sequences, eases and the frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// Only nine of DOTween's eases exist here; DOTween has many more, such as InQuad, OutSine and
	/// Flash. OutQuad, the default, has no case of its own in Easing.Evaluate and is computed by
	/// its default branch.
	/// </summary>
	public enum Ease { Linear, InOutQuad, InOutQuint, OutBack, OutBounce, OutElastic, OutExpo, OutQuad, OutQuint }

	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// Only two rotate modes exist here; DOTween's RotateMode also has WorldAxisAdd and
	/// LocalAxisAdd.
	/// </summary>
	public enum RotateMode { Fast, FastBeyond360 }

	// A timed animation. Its clock starts when the manager first advances it; the delay runs first,
	// then the start values are read (Startup) and the loops play.
	public abstract class Tween {
		internal object target;
		internal float delay, duration;
		internal double elapsed; // double, so that n frames of 1/60 s reach n/60 s
		internal int loops = 1, completedLoops;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, started, active = true;
		internal TweenCallback onStart, onComplete, onStepComplete;

		internal Tween(object target, float duration, bool managed) {
			this.target = target;
			this.duration = Math.Max(0f, duration);
			if (managed) {
				TweenManager.Add(this);
			}
		}

		// Reads the start values (at the end of the delay).
		internal abstract void Startup();

		// Puts the target where it belongs at the raw position pos (0..1) of the current loop.
		internal abstract void Goto(float pos);

		internal virtual void OnLoopRestart() { }

		internal bool TargetGone() {
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}

		internal void Step(float dt) {
			if (!active) {
				return;
			}
			if (TargetGone()) {
				active = false;
				return;
			}
			elapsed += dt;
			if (!started) {
				if (elapsed < delay - 1e-6) {
					return;
				}
				started = true;
				Startup();
				if (onStart != null) {
					onStart();
				}
				if (!active) {
					return;
				}
			}
			double t = elapsed - delay + 1e-6;
			while (loops < 0 || completedLoops < loops) {
				if (duration > 0f && t < (completedLoops + 1) * (double)duration) {
					break;
				}
				completedLoops++;
				Goto(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0f : 1f);
				if (!active) {
					return;
				}
				if (onStepComplete != null) {
					onStepComplete();
				}
				if (!active) {
					return;
				}
				if (loops >= 0 && completedLoops >= loops) {
					active = false;
					if (onComplete != null) {
						onComplete();
					}
					return;
				}
				OnLoopRestart();
				if (duration <= 0f) {
					return;
				}
			}
			float local = (float)((t - completedLoops * (double)duration) / duration);
			Goto(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1f - local : local);
		}

		internal void Kill(bool complete) {
			if (!active) {
				return;
			}
			if (complete) {
				if (!started) {
					started = true;
					Startup();
				}
				Goto(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
				if (active) {
					active = false;
					if (onComplete != null) {
						onComplete();
					}
				}
			}
			active = false;
		}
	}

	public abstract class Tweener : Tween {
		internal Tweener(object target, float duration, bool managed) : base(target, duration, managed) { }
	}

	// A tweener over one value of type T, read with get and written with set.
	internal sealed class TweenerCore<T> : Tweener {
		readonly Func<T> get;
		readonly Action<T> set;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		readonly T endValue;
		T from, to;

		internal TweenerCore(object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
			: base(target, duration, true) {
			this.get = get;
			this.set = set;
			this.endValue = endValue;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Startup() {
			from = get();
			to = relative ? add(from, endValue) : endValue;
		}

		internal override void Goto(float pos) {
			set(lerp(from, to, Easing.Evaluate(ease, pos)));
		}
	}

	// The position part of DOJump / DOLocalJump: x/z straight to the end, y along numJumps arcs.
	internal sealed class JumpTween : Tween {
		readonly Func<Vector3> get;
		readonly Action<Vector3> set;
		readonly Vector3 endValue;
		readonly float power;
		readonly int jumps;
		Vector3 from;

		internal JumpTween(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float power, int jumps, float duration)
			: base(null, duration, false) {
			this.get = get;
			this.set = set;
			this.endValue = endValue;
			this.power = power;
			this.jumps = Math.Max(1, jumps);
			ease = Ease.Linear;
		}

		internal override void Startup() {
			from = get();
		}

		internal override void Goto(float pos) {
			float p = Math.Min(1f, Math.Max(0f, Easing.Evaluate(ease, pos)));
			Vector3 v = from + (endValue - from) * p;
			float f = p * jumps - (float)Math.Floor(p * jumps);
			v.y += power * 4f * f * (1f - f);
			set(v);
		}
	}

	public sealed class Sequence : Tween {
		sealed class Item {
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		float lastStart, prev = -1f;

		internal Sequence(object target) : base(target, 0f, true) {
			ease = Ease.Linear;
		}

		internal void AddInterval(float interval) {
			duration += Math.Max(0f, interval);
		}

		internal void AddCallback(TweenCallback callback) {
			items.Add(new Item { at = duration, callback = callback });
		}

		internal void AddTween(Tween tween, bool join) {
			float at = join ? lastStart : duration;
			lastStart = at;
			items.Add(new Item { at = at, tween = tween });
			duration = Math.Max(duration, at + tween.duration);
		}

		internal override void Startup() { }

		internal override void OnLoopRestart() {
			prev = -1f;
		}

		internal override void Goto(float pos) {
			float now = Easing.Evaluate(ease, pos) * duration;
			for (int i = 0; i < items.Count && active; i++) {
				Item item = items[i];
				if (item.callback != null) {
					if (prev < item.at && item.at <= now) {
						item.callback();
					}
					continue;
				}
				Tween tw = item.tween;
				if (now < item.at || (prev >= item.at + tw.duration && tw.started)) {
					continue;
				}
				if (!tw.started) {
					tw.started = true;
					tw.Startup();
				}
				tw.Goto(tw.duration > 0f ? Math.Min(1f, (now - item.at) / tw.duration) : 1f);
			}
			prev = now;
		}
	}

	// The usual easing curves; t is clamped to 0..1 and the curve ends exactly at 0 and 1.
	internal static class Easing {
		internal static float Evaluate(Ease ease, float t) {
			if (t <= 0f) {
				return 0f;
			}
			if (t >= 1f) {
				return 1f;
			}
			double x = t;
			switch (ease) {
				case Ease.Linear:
					return t;
				case Ease.InOutQuad:
					return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
				case Ease.InOutQuint:
					return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
				case Ease.OutBack:
					const double c1 = 1.70158;
					return (float)(1 + (c1 + 1) * Math.Pow(x - 1, 3) + c1 * Math.Pow(x - 1, 2));
				case Ease.OutBounce:
					return (float)Bounce(x);
				case Ease.OutElastic:
					return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
				case Ease.OutExpo:
					return (float)(1 - Math.Pow(2, -10 * x));
				case Ease.OutQuint:
					return (float)(1 - Math.Pow(1 - x, 5));
				default:
					return (float)(1 - (1 - x) * (1 - x));
			}
		}

		static double Bounce(double x) {
			const double n = 7.5625, d = 2.75;
			if (x < 1 / d) {
				return n * x * x;
			}
			if (x < 2 / d) {
				x -= 1.5 / d;
				return n * x * x + 0.75;
			}
			if (x < 2.5 / d) {
				x -= 2.25 / d;
				return n * x * x + 0.9375;
			}
			x -= 2.625 / d;
			return n * x * x + 0.984375;
		}
	}

	// Keeps the running tweens and advances them once a frame on Host.Stepped.
	internal static class TweenManager {
		static readonly List<Tween> running = new List<Tween>();
		static readonly List<Tween> incoming = new List<Tween>();
		static bool updating;

		static TweenManager() {
			Host.Stepped += Advance;
			Host.Resetting += Clear;
		}

		internal static void Add(Tween tween) {
			(updating ? incoming : running).Add(tween);
		}

		/// <summary>
		/// Tweens advance only when the host raises Stepped, by the dt it passes. DOTween instead
		/// advances them from a Unity Update using Time.deltaTime, so here nothing moves between
		/// host steps.
		/// </summary>
		static void Advance(float dt) {
			updating = true;
			try {
				for (int i = 0; i < running.Count; i++) {
					Tween tween = running[i];
					try {
						tween.Step(dt);
					} catch (Exception e) {
						tween.active = false;
						Host.Log("Exception in tween: " + e.GetType().Name + ": " + e.Message);
						Console.Error.WriteLine(e);
					}
				}
			} finally {
				updating = false;
				running.RemoveAll(t => !t.active);
				running.AddRange(incoming);
				incoming.Clear();
			}
		}

		static void Clear() {
			foreach (Tween t in running) {
				t.active = false;
			}
			foreach (Tween t in incoming) {
				t.active = false;
			}
			running.Clear();
			incoming.Clear();
		}

		internal static int Kill(object target, bool complete) {
			List<Tween> found = new List<Tween>();
			foreach (Tween t in running) {
				if (t.active && target != null && ReferenceEquals(t.target, target)) {
					found.Add(t);
				}
			}
			foreach (Tween t in incoming) {
				if (t.active && target != null && ReferenceEquals(t.target, target)) {
					found.Add(t);
				}
			}
			foreach (Tween t in found) {
				t.Kill(complete);
			}
			return found.Count;
		}
	}
}
