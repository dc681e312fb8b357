using UnityEngine;

/// <summary>
/// The toy store counter, which remembers whether a gift stands on it.
/// </summary>
public class GiftCounterReceiver : MonoBehaviour
{
	public bool isGiftOnCounter;
}
