using UnityEngine;
using CalviLioKit;

/// <summary>
/// Plays the tap and smoke particles at the world point under a screen position.
/// </summary>
public class EffectsController : Singleton<EffectsController> {

	public GameObject tapParticles;
	public GameObject smokeParticles;
	/// <summary>
	/// Distance from the camera at which the particles play.
	/// </summary>
	const float particlesDepth = 10f;

	public void ShowTapParticles(Vector3 screenPosition) {
		PlayParticles(tapParticles, "tap", screenPosition);
	}

	public void ShowSmokeParticles(Vector3 screenPosition) {
		PlayParticles(smokeParticles, "smoke", screenPosition);
	}

	void PlayParticles(GameObject particles, string particlesName, Vector3 screenPosition) {
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, particlesDepth));
		if (particles != null) {
			particles.transform.position = position;
		}
		Debug.Log("Particles " + particlesName + " at " + position);
	}
}
