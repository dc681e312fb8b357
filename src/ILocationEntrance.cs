/// <summary>
/// The entrance of a location, opened when the player goes in and closed when leaving.
/// </summary>
public interface ILocationEntrance {
	void OpenDoor();
	void CloseDoor();
}
