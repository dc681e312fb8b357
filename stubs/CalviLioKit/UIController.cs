// Stand-in for the maker's kit (CalviLioKit): UIController with the camera blur, the parental gate and the parental control.
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace CalviLioKit {
	public class UIController : Singleton<UIController> {
		public ParentalGate parentalGate;
		public ParentalControl parentalControl;
		BlurOptimized blur;

		void Awake() {
			if (parentalGate == null) parentalGate = gameObject.AddComponent<ParentalGate>();
			if (parentalControl == null) parentalControl = gameObject.AddComponent<ParentalControl>();
		}

		public void AddCameraBlur(BlurOptimized blur) {
			this.blur = blur;
		}

		public void ShowBlur() {
			if (blur != null) blur.enabled = true;
			Host.Log("Blur on");
		}

		public void HideBlur(bool animated) {
			if (blur != null) blur.enabled = false;
			Host.Log("Blur off");
		}
	}

	/// <summary>Asks a small sum; calls back only on the right answer.</summary>
	public class ParentalGate : MonoBehaviour {
		int answer;
		Action onSuccess;

		public bool IsShown { get; private set; }
		public string Question { get; private set; }

		public void Show(string title, Action onSuccess) {
			int a = UnityEngine.Random.Range(2, 10);
			int b = UnityEngine.Random.Range(2, 10);
			answer = a + b;
			Question = a + " + " + b;
			this.onSuccess = onSuccess;
			IsShown = true;
			Host.Log("Parental gate: " + title + " " + Question + " = ?");
		}

		public void Answer(int n) {
			if (!IsShown) {
				Host.Log("Parental gate: not shown");
				return;
			}
			Action callback = onSuccess;
			IsShown = false;
			onSuccess = null;
			if (n != answer) {
				Host.Log("Parental gate: " + n + " is wrong");
				return;
			}
			Host.Log("Parental gate: " + n + " is right");
			if (callback != null) callback();
		}
	}

	public class ParentalControl : MonoBehaviour {
		public bool IsShown { get; private set; }

		public void Show() {
			IsShown = true;
			Host.Log("Parental control shown");
		}
	}
}
