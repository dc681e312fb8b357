/// <summary>
/// Components beside a CaptureCharacter told about what happens on the seat.
/// </summary>
public interface ICaptureCharacterEvents {
	void OnDragCharacterOver(Interactable interactable);
	void OnDragCharacterExit(Interactable interactable);
	void OnDragWithoutCapturedCharacter(Interactable interactable);
	void OnCharacterCaptured(Interactable interactable);
	void OnCharacterReleased(Interactable interactable);
	bool OnOtherInteractableCaptured(Interactable interactable);
	void OnTouchDetectorTap(Interactable interactable);
}
