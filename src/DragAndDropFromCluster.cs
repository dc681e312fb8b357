using UnityEngine;
using DG.Tweening;
using System;
using TouchScript.Gestures;

/// <summary>
/// While enabled, a drag on this object's TransformGesture releases one member of the
/// ReceiverCluster beside it (under the same parent) and hands it the gesture.
/// </summary>
public class DragAndDropFromCluster : MonoBehaviour
{
	private ReceiverCluster cluster;
	private BoxCollider2D touchCollider;
	private TransformGesture transformGesture;

	/// <summary>
	/// The touch area is switched off first, so the gesture handed over lands on the released
	/// member under the finger. Only the collider is switched off, not the object, which may carry
	/// the machine's view and tap. The sequence turns it back on 0.3 s later, so one drag releases
	/// at most one member.
	/// </summary>
	private void OnTouchStarted(object obj, EventArgs ev)
	{
		touchCollider.enabled = false;

		cluster.ReleaseInteractableCluster(obj as Gesture);

		var sequence = DOTween.Sequence();
		sequence.AppendInterval(0.3f);
		sequence.AppendCallback(() =>
		{
			touchCollider.enabled = true;
		});
	}

	private void Awake()
	{
		transformGesture = GetComponent<TransformGesture>();
		touchCollider = GetComponent<BoxCollider2D>();
		cluster = transform.parent.GetComponentInChildren<ReceiverCluster>();
	}

	private void OnEnable()
	{
		transformGesture.Transformed += OnTouchStarted;
	}

	private void OnDisable()
	{
		transformGesture.Transformed -= OnTouchStarted;
	}
}
