// Stand-in for the DOTween tween library (DG.Tweening): DOTween, settings, control and the DO* shortcuts the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public static class DOTween {
		/// <summary>
		/// DOTween's Sequence also has public Append, Join, Insert and Prepend for adding tweens.
		/// Here a sequence can only be given intervals and callbacks, through AppendInterval and
		/// AppendCallback. So the only sequence that holds a tween is the one DOJump or DOLocalJump
		/// builds.
		/// </summary>
		public static Sequence Sequence() {
			return new Sequence(null);
		}

		/// <summary>
		/// Only tweens whose target is this same object are killed. DOTween also matches tweens
		/// whose id equals the argument, so a call passing an id kills nothing here and returns 0.
		/// </summary>
		public static int Kill(object targetOrId, bool complete = false) {
			return TweenManager.Kill(targetOrId, complete);
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = Math.Max(0f, delay);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
			t.loops = loops < 0 ? -1 : Math.Max(1, loops);
			t.loopType = loopType;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween {
			t.relative = true;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween {
			t.onStart = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onStepComplete = action;
			return t;
		}

		public static Sequence AppendInterval(this Sequence s, float interval) {
			s.AddInterval(interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) {
			s.AddCallback(callback);
			return s;
		}
	}

	public static class TweenExtensions {
		public static void Kill(this Tween t, bool complete = false) {
			t.Kill(complete);
		}
	}

	public static class ShortcutExtensions {
		internal static float Lerp(float a, float b, float t) {
			return a + (b - a) * t;
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		static float Add(float a, float b) {
			return a + b;
		}

		static Vector3 Add(Vector3 a, Vector3 b) {
			return a + b;
		}

		static Vector3 Snap(Vector3 v, bool snapping) {
			return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
		}

		static float Snap(float v, bool snapping) {
			return snapping ? (float)Math.Round(v) : v;
		}

		// Spherical interpolation the shortest way round; t may leave 0..1 (OutBack overshoots).
		static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa = 1f - t, wb = t;
			if (dot < 0.9995f) {
				double th = Math.Acos(Math.Min(1f, dot)), s = Math.Sin(th);
				wa = (float)(Math.Sin((1 - t) * th) / s);
				wb = (float)(Math.Sin(t * th) / s);
			}
			float x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return n > 0f ? new Quaternion(x / n, y / n, z / n, w / n) : b;
		}

		static Tweener Float(Transform target, Func<float> get, Action<float> set, float endValue, float duration) {
			return new TweenerCore<float>(target, get, set, endValue, duration, Lerp, Add);
		}

		static Tweener Vector(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration) {
			return new TweenerCore<Vector3>(target, get, set, endValue, duration, Lerp, Add);
		}

		// Fast: the shortest way to the end rotation; FastBeyond360: the full euler difference.
		static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode) {
			Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
			Action<Quaternion> set = q => {
				if (local) {
					target.localRotation = q;
				} else {
					target.rotation = q;
				}
			};
			if (mode == RotateMode.FastBeyond360) {
				return Vector(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration);
			}
			return new TweenerCore<Quaternion>(target, get, set, Quaternion.Euler(endValue), duration, Slerp,
				(a, b) => Quaternion.Euler(a.eulerAngles + endValue));
		}

		static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration) {
			Sequence s = new Sequence(target);
			s.AddTween(new JumpTween(get, set, endValue, jumpPower, numJumps, duration), false);
			return s;
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return Vector(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return Vector(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
			return Float(target, () => target.localPosition.x, v => {
				Vector3 p = target.localPosition;
				p.x = Snap(v, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
			return Float(target, () => target.localPosition.y, v => {
				Vector3 p = target.localPosition;
				p.y = Snap(v, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) {
			return Float(target, () => target.localPosition.z, v => {
				Vector3 p = target.localPosition;
				p.z = Snap(v, snapping);
				target.localPosition = p;
			}, endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			return Rotate(target, false, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			return Rotate(target, true, endValue, duration, mode);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration) {
			return Float(target, () => target.localScale.x, v => {
				Vector3 s = target.localScale;
				s.x = v;
				target.localScale = s;
			}, endValue, duration);
		}

		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) {
			return Jump(target, () => target.position, v => target.position = Snap(v, snapping), endValue, jumpPower, numJumps, duration);
		}

		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) {
			return Jump(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, jumpPower, numJumps, duration);
		}

		public static int DOKill(this Component target, bool complete = false) {
			return TweenManager.Kill(target, complete);
		}
	}

	public static class DOTweenModuleAudio {
		public static Tweener DOFade(this AudioSource target, float endValue, float duration) {
			return new TweenerCore<float>(target, () => target.volume, v => target.volume = v, endValue, duration,
				ShortcutExtensions.Lerp, (a, b) => a + b);
		}
	}

	public static class DOTweenModuleUI {
		static Color Lerp(Color a, Color b, float t) {
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration) {
			return new TweenerCore<float>(target, () => target.color.a, v => {
				Color c = target.color;
				c.a = v;
				target.color = c;
			}, endValue, duration, ShortcutExtensions.Lerp, (a, b) => a + b);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration) {
			return new TweenerCore<Color>(target, () => target.color, v => target.color = v, endValue, duration, Lerp,
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) {
			return new TweenerCore<float>(target, () => target.anchoredPosition.x, v => {
				Vector2 p = target.anchoredPosition;
				p.x = snapping ? (float)Math.Round(v) : v;
				target.anchoredPosition = p;
			}, endValue, duration, ShortcutExtensions.Lerp, (a, b) => a + b);
		}
	}
}
