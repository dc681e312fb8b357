/// <summary>
/// Special kinds of interactables that some receivers restrict to.
/// </summary>
public enum InteractableType {
	Default,
	CashRegisterMoney
}
