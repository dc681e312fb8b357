using UnityEngine;

namespace Example {

	public static partial class Scene {

		static void BuildProps() {
		}
	}
}
