using UnityEngine;
using DG.Tweening;

/// <summary>
/// An item that can be served. When it is sent back home, its serving transition (a tween on this
/// object) is cancelled.
/// </summary>
public class InteractableServing : MonoBehaviour
{
	public void CancelServingTransition()
	{
		transform.DOKill();
	}
}
