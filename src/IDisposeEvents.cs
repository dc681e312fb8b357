/// <summary>
/// Components on a disposable interactable told when it is disposed.
/// </summary>
public interface IDisposeEvents {
	void OnDispose();
}
