using UnityEngine;
using DG.Tweening;
using TouchScript.Gestures;

/// <summary>
/// An item that belongs to a row of a ReceiverCluster (a rack, a machine). While in the row it is
/// held with physics and its own touch off, so drags reach the row instead; released, it comes out
/// into the room under the finger.
/// </summary>
public class InteractableCluster : MonoBehaviour
{
	/// <summary>
	/// The first receiver that collects this item claims it.
	/// </summary>
	public ReceiverCluster ParentCluster;

	/// <summary>
	/// Hidden once collected back into its row (not at startup).
	/// </summary>
	public bool HideAfterCollected;

	public bool IsInCluster { get; private set; }

	private Interactable interactable;

	/// <summary>
	/// Parents the item to its cluster's group at that local pose: at once at startup (or when it
	/// is hidden anyway), tweened otherwise.
	/// </summary>
	public void CollectInCluster(Vector3 localPosition, Vector3 localRotation, bool isStart)
	{
		IsInCluster = true;
		SetPhysics(false);
		// Members already under the group (collected at startup) keep their sibling order.
		if (transform.parent != ParentCluster.ClusterGroup)
		{
			transform.SetParent(ParentCluster.ClusterGroup);
		}

		if (isStart || HideAfterCollected)
		{
			transform.localPosition = localPosition;
			transform.localRotation = Quaternion.Euler(localRotation);
		}
		else
		{
			transform.DOLocalMove(localPosition, 0.3f).SetEase(Ease.OutQuint);
			transform.DOLocalRotate(localRotation, 0.3f, RotateMode.Fast).SetEase(Ease.OutQuint);
		}

		if (HideAfterCollected && !isStart)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Takes the item out into the current room with physics, then hands it the gesture that
	/// pulled it out, so the same finger drags it on.
	/// </summary>
	public void ReleaseFromCluster(Gesture gesture)
	{
		IsInCluster = false;
		DOTween.Kill(transform);
		transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);
		transform.localRotation = Quaternion.identity;
		SetPhysics(true);

		interactable.dragAndDrop.ForceTouchFocusOnPosition(gesture);
	}

	public void AddInteractableToCluster()
	{
		ParentCluster.CollectInteractableCluster(this);
	}

	private void SetPhysics(bool isOn)
	{
		interactable.rigidbody.velocity = Vector3.zero;
		interactable.rigidbody.isKinematic = !isOn;
		interactable.rigidbody.useGravity = isOn && interactable.useGravityOnStart;
		interactable.betweenInteractablesCollider.enabled = isOn;
		interactable.betweenInteractablesTrigger.enabled = isOn;
		interactable.touchDetector.enabled = isOn;
	}

	private void Awake()
	{
		interactable = GetComponent<Interactable>();
	}
}
