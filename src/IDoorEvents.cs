/// <summary>
/// Components beside a Door told when it opens or closes.
/// </summary>
public interface IDoorEvents {
	void OnDoorChanged(bool isDoorOpen);
}
