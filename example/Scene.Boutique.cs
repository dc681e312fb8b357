using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	public static partial class Scene {

		static void BuildBoutique() {
		}
	}
}
