// Stand-in for the Unity engine's UI (UnityEngine.UI) and the standard assets' blur image effect.
namespace UnityEngine.UI {
	/// <summary>Adding a Graphic gives its object a RectTransform.</summary>
	public class Graphic : MonoBehaviour {
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic { }

	public class Text : Graphic {
		public virtual string text { get; set; } = "";
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
