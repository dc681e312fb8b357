using UnityEngine;

/// <summary>
/// A toy store gift, which knows the counter it stands on.
/// </summary>
public class ToyStoreGift : MonoBehaviour
{
	public GiftCounterReceiver giftCounterReceiver;
}
