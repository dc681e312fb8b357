using UnityEngine;

/// <summary>
/// Base of items that react to a character they are dragged over or dropped on. The character's
/// receivers call these; by default nothing happens and a drop is not taken.
/// </summary>
public class InteractableWithCharacter : MonoBehaviour
{
	/// <summary>
	/// Returns true when the item took the drop itself.
	/// </summary>
	public virtual bool OnReleasedOnCharacter(Character character)
	{
		return false;
	}

	public virtual void OnDraggingOverCharacter(Character character)
	{
	}

	public virtual void OnDraggingExitCharacter(Character character)
	{
	}
}
