// Stand-in for the Unity engine (UnityEngine): audio clips and sources; playing a clip writes "Sound <name>" to the log.
namespace UnityEngine {
	public sealed class AudioClip : Object {
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
		/// <summary>Seconds; a source that is not looping stops playing after this long.</summary>
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour {
		double startedAt;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return playing && live && clip != null && (loop || Engine.now - startedAt < clip.length); } }

		public void Play() {
			if (clip == null) return;
			if (!live) { Host.Log("Warning: Can not play a disabled audio source (" + name + ")"); return; }
			playing = true;
			startedAt = Engine.now;
			Host.Log("Sound " + clip.name);
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			if (clip == null) return;
			if (!live) { Host.Log("Warning: Can not play a disabled audio source (" + name + ")"); return; }
			Host.Log("Sound " + clip.name);
		}

		internal override void LiveChanged() { if (!live) playing = false; }
	}
}
