// Stand-in for the maker's kit (CalviLioKit): Singleton<T> and MessageKit.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalviLioKit {
	/// <summary>instance is the scene's component of type T (the first found, inactive objects included).</summary>
	public class Singleton<T> : MonoBehaviour {
		static T cached;

		static Singleton() {
			Host.Resetting += () => cached = default(T);
		}

		public static T instance {
			get {
				if ((cached as UnityEngine.Object) == null) {
					cached = default(T);
					T[] found = UnityEngine.Object.FindObjectsOfType<T>(true);
					if (found != null && found.Length > 0) cached = found[0];
				}
				return cached;
			}
		}
	}

	/// <summary>Messages by int id, delivered at once to every observer.</summary>
	public static class MessageKit {
		static readonly Dictionary<int, List<Action>> observers = new Dictionary<int, List<Action>>();

		static MessageKit() {
			Host.Resetting += () => observers.Clear();
		}

		public static void AddObserver(int messageType, Action handler) {
			List<Action> list;
			if (!observers.TryGetValue(messageType, out list)) observers[messageType] = list = new List<Action>();
			list.Add(handler);
		}

		public static void RemoveObserver(int messageType, Action handler) {
			List<Action> list;
			if (observers.TryGetValue(messageType, out list)) list.Remove(handler);
		}

		public static void Post(int messageType) {
			List<Action> list;
			if (!observers.TryGetValue(messageType, out list)) return;
			foreach (Action handler in list.ToArray()) handler();
		}
	}
}
