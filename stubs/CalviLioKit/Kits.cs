// Stand-in for the maker's kit (CalviLioKit): sound, analytics and the billing stand-in.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CalviLioKit {
	public enum SoundKitChannel {
		MUSIC_CHANNEL,
		SFX_CHANNEL,
		VOICE_CHANNEL
	}

	/// <summary>Plays clips on AudioSources of its GameObject: one reused source for the voice, a free or new one for each music or sound effect.</summary>
	public class SoundKit : MonoBehaviour {
		readonly List<AudioSource> music = new List<AudioSource>();
		AudioSource voice;
		readonly List<AudioSource> effects = new List<AudioSource>();

		public AudioSource PlayClip(AudioClip clip, SoundKitChannel channel = SoundKitChannel.SFX_CHANNEL) {
			AudioSource source;
			if (channel == SoundKitChannel.VOICE_CHANNEL) source = voice = Reuse(voice);
			else source = Free(channel == SoundKitChannel.MUSIC_CHANNEL ? music : effects);
			source.clip = clip;
			source.Play();
			return source;
		}

		/// <summary>
		/// A source of the channel that is not playing, or a new one: music and ambiance loop side
		/// by side on the music channel.
		/// </summary>
		AudioSource Free(List<AudioSource> sources) {
			sources.RemoveAll(s => s == null);
			AudioSource source = sources.Find(s => !s.isPlaying);
			if (source == null) {
				source = gameObject.AddComponent<AudioSource>();
				sources.Add(source);
			}
			source.loop = false;
			source.pitch = 1f;
			source.volume = 1f;
			return source;
		}

		AudioSource Reuse(AudioSource source) {
			if (source == null) source = gameObject.AddComponent<AudioSource>();
			else source.Stop();
			return source;
		}
	}

	/// <summary>Writes each event and its values to the log.</summary>
	public class AnalyticsKit : MonoBehaviour {
		public void Post(string eventName, Dictionary<string, object> parameters) {
			StringBuilder line = new StringBuilder("Analytics " + eventName);
			if (parameters != null) {
				foreach (KeyValuePair<string, object> p in parameters) line.Append(" " + p.Key + "=" + p.Value);
			}
			Host.Log(line.ToString());
		}
	}

	/// <summary>A billing stand-in: it gives the price and answers every purchase unpaid. Nothing in the game can make one succeed.</summary>
	public class StoreKit : MonoBehaviour {
		public string price = "2.99";

		public event Action onStorePurchaseSuccess;

		public string GetProductPrice(string productId) {
			return price;
		}

		public void AskToBuy() {
			Host.Log("Store: purchase asked, answered unpaid");
		}

		public void BuyProductID(string productId) {
			Host.Log("Store: purchase of " + productId + " answered unpaid");
		}

		/// <summary>Test hook: only a test's own call may use it. The one path that raises onStorePurchaseSuccess.</summary>
		public void SucceedPurchaseForTest(string productId) {
			Host.Log("Store: purchase of " + productId + " succeeded (test)");
			if (onStorePurchaseSuccess != null) onStorePurchaseSuccess();
		}
	}
}
