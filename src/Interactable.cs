using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hub of every draggable thing, props and characters alike. It holds the view, the colliders and
/// the rigidbody, and the optional parts that give the object its role.
/// </summary>
public class Interactable : MonoBehaviour
{
	/// <summary>
	/// The layer a view is moved to while it is dragged, so it shows above the scene.
	/// </summary>
	private const int layerOnTop = 8;

	public GameObject view;
	public BoxCollider2D touchDetector;
	public Collider surfaceCollider;
	public Collider betweenInteractablesCollider;
	public BetweenInteractablesTrigger betweenInteractablesTrigger;
	public InteractableType InteractableType;
	public new Rigidbody rigidbody;

	public bool useGravityOnStart { get; private set; }

	public Character character { get; private set; }
	public InteractableWearable wearable { get; private set; }
	public InteractableStorable storable { get; private set; }
	public InteractableCluster cluster { get; private set; }
	public InteractableCollectable collectable { get; private set; }
	public InteractableServing serving { get; private set; }
	public InteractableDragAndDrop dragAndDrop { get; private set; }

	private bool isBusy;
	private Dictionary<Transform, int> originalLayers = new Dictionary<Transform, int>();

	public bool GetBusy()
	{
		return isBusy;
	}

	public void SetBusy(bool busy)
	{
		isBusy = busy;
	}

	public void SetViewLayerOnTop(GameObject view)
	{
		SetLayer(view.transform, true);
	}

	public void SetViewLayerOriginal(GameObject view)
	{
		SetLayer(view.transform, false);
		originalLayers.Clear();
	}

	/// <summary>
	/// A layer is remembered only the first time, so a second call while on top keeps the real
	/// original. Objects not remembered are left as they are when restoring.
	/// </summary>
	private void SetLayer(Transform target, bool onTop)
	{
		if (onTop)
		{
			if (!originalLayers.ContainsKey(target))
			{
				originalLayers[target] = target.gameObject.layer;
			}
			target.gameObject.layer = layerOnTop;
		}
		else if (originalLayers.ContainsKey(target))
		{
			target.gameObject.layer = originalLayers[target];
		}

		for (int i = 0; i < target.childCount; i++)
		{
			SetLayer(target.GetChild(i), onTop);
		}
	}

	/// <summary>
	/// Parts on a nested interactable (e.g. the toy inside a gachapon ball) belong to that one.
	/// </summary>
	private T FindPart<T>() where T : Component
	{
		T[] parts = GetComponentsInChildren<T>();
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i].GetComponentInParent<Interactable>() == this)
			{
				return parts[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Fills what the scene left unset: the rigidbody and surface collider beside this component,
	/// the touch detector beside the drag and drop, the trigger among its own children.
	/// </summary>
	private void Awake()
	{
		if (rigidbody == null)
		{
			rigidbody = GetComponent<Rigidbody>();
		}
		useGravityOnStart = rigidbody.useGravity;

		character = FindPart<Character>();
		wearable = FindPart<InteractableWearable>();
		storable = FindPart<InteractableStorable>();
		cluster = FindPart<InteractableCluster>();
		collectable = FindPart<InteractableCollectable>();
		serving = FindPart<InteractableServing>();
		dragAndDrop = FindPart<InteractableDragAndDrop>();

		if (touchDetector == null)
		{
			touchDetector = dragAndDrop != null ? dragAndDrop.GetComponent<BoxCollider2D>() : GetComponentInChildren<BoxCollider2D>();
		}
		if (surfaceCollider == null)
		{
			surfaceCollider = GetComponent<Collider>();
		}
		if (betweenInteractablesTrigger == null)
		{
			betweenInteractablesTrigger = FindPart<BetweenInteractablesTrigger>();
		}
	}
}
