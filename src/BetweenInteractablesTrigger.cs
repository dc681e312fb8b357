using UnityEngine;

/// <summary>
/// Trigger box around an interactable that tells whether it overlaps the trigger box of another
/// interactable, so a dropped item can be nudged away. Needs a BoxCollider on the same object.
/// </summary>
public class BetweenInteractablesTrigger : MonoBehaviour
{
	private BoxCollider box;
	private Interactable owner;

	/// <summary>
	/// Compares world-space bounding boxes with every other enabled trigger on an active object.
	/// Triggers of the same interactable are skipped.
	/// </summary>
	public bool IsTouchingOtherInteractableTrigger
	{
		get
		{
			if (!IsUsable())
			{
				return false;
			}

			Vector3 min, max, otherMin, otherMax;
			GetWorldBounds(out min, out max);

			BetweenInteractablesTrigger[] triggers = FindObjectsOfType<BetweenInteractablesTrigger>();
			for (int i = 0; i < triggers.Length; i++)
			{
				if (triggers[i] == this || triggers[i].owner == owner || !triggers[i].IsUsable())
				{
					continue;
				}

				triggers[i].GetWorldBounds(out otherMin, out otherMax);
				if (min.x <= otherMax.x && max.x >= otherMin.x
					&& min.y <= otherMax.y && max.y >= otherMin.y
					&& min.z <= otherMax.z && max.z >= otherMin.z)
				{
					return true;
				}
			}
			return false;
		}
	}

	private bool IsUsable()
	{
		return enabled && gameObject.activeInHierarchy && box != null && box.enabled;
	}

	/// <summary>
	/// The box's eight corners are taken to world space, so rotation and lossy scale count.
	/// </summary>
	private void GetWorldBounds(out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		for (int i = 0; i < 8; i++)
		{
			Vector3 corner = box.center + new Vector3(
				box.size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
				box.size.y * ((i & 2) == 0 ? -0.5f : 0.5f),
				box.size.z * ((i & 4) == 0 ? -0.5f : 0.5f));
			corner = transform.TransformPoint(corner);

			min = new Vector3(System.Math.Min(min.x, corner.x), System.Math.Min(min.y, corner.y), System.Math.Min(min.z, corner.z));
			max = new Vector3(System.Math.Max(max.x, corner.x), System.Math.Max(max.y, corner.y), System.Math.Max(max.z, corner.z));
		}
	}

	private void Awake()
	{
		box = GetComponent<BoxCollider>();
		owner = GetComponentInParent<Interactable>();
	}
}
