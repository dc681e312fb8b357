/*
 * Singleton that moves the camera along a row of outdoor rooms and their indoor counterparts,
 * indexed by room number and depth. ChangeRoom and ChangeDepth set isChangingLocation, log the
 * time spent in the location being left, enter the rooms that will be visible, and tween the
 * camera. When the tween completes, HideUnvisibleLocations exits rooms that are no longer visible
 * and clears the flag, so requests made during a transition are ignored. Room 3 uses a longer
 * depth step and its own door and music handling.
 */
using DG.Tweening;
using CalviLioKit;
using System.Collections.Generic;
using UnityEngine;

public class SceneController : Singleton<SceneController>
{
	public ClothesPool clothesPool { get; private set; }
	public ClothesPool buttonClothesPool { get; private set; }
	public ButtonHatsPool buttonHatsPool { get; private set; }
	public ClothesStoragePool clothesStoragePool { get; private set; }

	/// <summary>
	/// Eight slots each; ChangeRoom bounds room numbers by outdoorRooms' length.
	/// </summary>
	public RoomController[] outdoorRooms = new RoomController[8];
	public RoomController[] indoorRooms = new RoomController[8];

	public CharacterSelectionDock characterSelectionDock;

	[Header("Starting Location")]
	public int startingRoomNumber;
	public int startingRoomDepth;

	public int actualRoom { get; private set; }
	public int actualDepth { get; private set; }

	public RoomController[] activeStartingScenes;

	[Header("Starting Camera Position")]
	public Vector3 startingCameraPosition;
	public Vector3 startingCameraRotation;

	/// <summary>
	/// Camera X for room n is n * 14 - 42, so room 0 sits at -42 and room 3 at 0.
	/// </summary>
	public const float horizontalRoomDistance = 14f;
	public float depthRoomDistance = 7.5f;
	public const float firstLocationPosition = -42f;
	/// <summary>
	/// Camera Z is depth * depthRoomDistance - 17.2, so indoors sits 7.5 further in, or 8.7 for
	/// room 3.
	/// </summary>
	public const float defaultCameraDepth = -17.2f;

	private float lastPlayingTimestamp;
	public RoomController GetActualRoom()
	{
		return GetRoom(actualRoom, actualDepth);
	}

	public RoomController GetRoom(int roomNumber, int depth)
	{
		// Any nonzero depth selects the indoor array.
		if (depth == 0)
			return outdoorRooms[roomNumber];
		else
			return indoorRooms[roomNumber];
	}

	/// <summary>
	/// Set when a room or depth change begins. Cleared when the camera tween completes, or when
	/// ChangeRoom rejects a room index.
	/// </summary>
	private bool isChangingLocation;
	public void ChangeRoom(int roomDelta)
	{
		if (isChangingLocation)
			return;

		isChangingLocation = true;
		SavePlayingTimeAnalytics();

		// Example: from room 7, a delta of +1 gives 8, which is rejected, and the flag is cleared
		// so later changes still work.
		var newRoom = actualRoom + roomDelta;
		if (newRoom >= outdoorRooms.Length || newRoom < 0)
		{
			isChangingLocation = false;
			return;
		}

		actualRoom = newRoom;

		ShowVisibleLocations();

		depthRoomDistance = 7.5f;
		if (actualRoom == 3)
			depthRoomDistance = 8.7f;

		Camera.main.transform.DOLocalMoveX(newRoom * horizontalRoomDistance + firstLocationPosition, 1f)
		.SetEase(Ease.InOutQuad).OnComplete(HideUnvisibleLocations);

		// Z is re-tweened with the current depth because room 3 changes depthRoomDistance even
		// when staying at the same depth.
		Camera.main.transform.DOLocalMoveZ(actualDepth * depthRoomDistance + defaultCameraDepth, 1f)
		.SetEase(Ease.InOutQuad);

		characterSelectionDock.slider.CloseDock(false);
	}

	public void ChangeDepth(int newDepth)
	{
		if (isChangingLocation)
			return;

		isChangingLocation = true;
		SavePlayingTimeAnalytics();

		var oldDepth = actualDepth;
		actualDepth = newDepth;

		depthRoomDistance = 7.5f;

		// Going indoors, room 3 plays the wooden door; other rooms play the store entrance sound.
		if (newDepth == 1)
		{
			if (actualRoom == 3)
			{
				depthRoomDistance = 8.7f;
				GameManager.instance.soundKit.PlayClip(SceneSound.instance.openWoodenDoor);
			}
			else
			{
				GameManager.instance.soundKit.PlayClip(SceneSound.instance.enterStore);
			}

			if (outdoorRooms[actualRoom].locationEntrance != null)
				outdoorRooms[actualRoom].locationEntrance.OpenDoor();
		}
		else
		{
			if (actualRoom == 3)
				depthRoomDistance = 8.7f;
			else
				GameManager.instance.soundKit.PlayClip(SceneSound.instance.closeStoreDoor);

			if (outdoorRooms[actualRoom].locationEntrance != null)
				outdoorRooms[actualRoom].locationEntrance.CloseDoor();
		}

		ShowVisibleLocations();

		// Notifies the outdoor room of this number, whichever depth is entered.
		GetRoom(actualRoom, 0).OnChangeDepth(newDepth);

		Camera.main.transform.DOLocalMoveZ(newDepth * depthRoomDistance + defaultCameraDepth, 1f)
		.SetEase(Ease.InOutQuad).OnComplete(HideUnvisibleLocations)
			.SetDelay(.33f);

		characterSelectionDock.slider.CloseDock(false);

		SetBackgroundMusicVolume(oldDepth, newDepth);
	}

	public void StartCountingTime()
	{
		lastPlayingTimestamp = Time.time;
	}

	void SetBackgroundMusicVolume(int oldDepth, int newDepth)
	{
		// Room 3 keeps its volumes. Elsewhere, going outdoors fades music to 0.5 and ambiance to
		// 0.3, and going indoors fades music to full and ambiance to silence, each over 2 seconds.
		if (oldDepth != newDepth && actualRoom != 3)
		{
			if (newDepth == 0)
			{
				SceneSound.instance.musicSource.DOFade(0.5f, 2);
				SceneSound.instance.ambianceSource.DOFade(0.3f, 2);
			}
			else if (newDepth == 1)
			{
				SceneSound.instance.musicSource.DOFade(1f, 2);
				SceneSound.instance.ambianceSource.DOFade(0f, 2);
			}
		}
	}

	/// <summary>
	/// Runs before actualRoom or actualDepth change, so the seconds since the last timestamp are
	/// posted under the location being left, such as "2-Outdoor". The timer then restarts.
	/// StartCountingTime sets the first timestamp.
	/// </summary>
	void SavePlayingTimeAnalytics()
	{
		float timeSpent = Time.time - lastPlayingTimestamp;
		lastPlayingTimestamp = Time.time;

		var location = actualRoom + "-Indoor";
		if (actualDepth == 0)
			location = actualRoom + "-Outdoor";

		GameManager.instance.analyticsKit.Post("TimeSpentInRoom", new Dictionary<string, object>() {
			{"Location", location },
			{"TimeSpent", timeSpent }
		});
	}

	/// <summary>
	/// Rooms 0 and 7 skip the missing neighbour to stay in range. Outdoor rooms 2–4 also enter
	/// indoor room 3. kMessageLocationChanged listeners run after the rooms are entered.
	/// </summary>
	void ShowVisibleLocations()
	{
		if (actualDepth == 0)
		{
			if (actualRoom >= 2 && actualRoom <= 4)
				indoorRooms[3].OnRoomEntered();

			if (actualRoom == 0)
			{
				outdoorRooms[actualRoom].OnRoomEntered();
				outdoorRooms[actualRoom + 1].OnRoomEntered();
			}
			else if (actualRoom == 7)
			{
				outdoorRooms[actualRoom - 1].OnRoomEntered();
				outdoorRooms[actualRoom].OnRoomEntered();
			}
			else
			{
				outdoorRooms[actualRoom - 1].OnRoomEntered();
				outdoorRooms[actualRoom].OnRoomEntered();
				outdoorRooms[actualRoom + 1].OnRoomEntered();
			}
		}
		else
		{
			if (actualRoom == 3)
			{
				indoorRooms[actualRoom].OnRoomEntered();
			}
			else
			{
				indoorRooms[actualRoom].OnRoomEntered();
			}
		}

		MessageKit.Post(GameDelegate.kMessageLocationChanged);
	}

	/// <summary>
	/// Exits every room that ShowVisibleLocations left out for the same state. Outdoors, the
	/// current room and its neighbours stay, plus indoor room 3 when the current room is 2 to 4.
	/// Indoors, only the current indoor room stays. Clearing isChangingLocation at the end releases
	/// the transition lock.
	/// </summary>
	void HideUnvisibleLocations()
	{
		if (actualDepth == 0)
		{
			if (actualRoom == 0)
			{
				for (int i = 2; i < outdoorRooms.Length; i++)
					outdoorRooms[i].OnRoomExited();
				for (int i = 0; i < indoorRooms.Length; i++)
					indoorRooms[i].OnRoomExited();
			}
			else if (actualRoom >= 2 && actualRoom <= 4)
			{
				for (int i = 0; i < outdoorRooms.Length; i++)
					if (i != actualRoom && i != actualRoom - 1 && i != actualRoom + 1)
						outdoorRooms[i].OnRoomExited();

				for (int i = 0; i < indoorRooms.Length; i++)
					if (i != 3)
						indoorRooms[i].OnRoomExited();
			}
			else if (actualRoom == 7)
			{
				for (int i = 0; i < outdoorRooms.Length - 2; i++)
					outdoorRooms[i].OnRoomExited();
				for (int i = 0; i < indoorRooms.Length; i++)
					indoorRooms[i].OnRoomExited();
			}
			else
			{
				for (int i = 0; i < outdoorRooms.Length; i++)
					if (i != actualRoom && i != actualRoom - 1 && i != actualRoom + 1)
						outdoorRooms[i].OnRoomExited();

				for (int i = 0; i < indoorRooms.Length; i++)
					indoorRooms[i].OnRoomExited();
			}
		}
		else
		{
			if (actualRoom == 3)
			{
				for (int i = 0; i < indoorRooms.Length; i++)
					if (i != actualRoom)
						indoorRooms[i].OnRoomExited();

				for (int i = 0; i < outdoorRooms.Length; i++)
					outdoorRooms[i].OnRoomExited();
			}
			else
			{
				for (int i = 0; i < indoorRooms.Length; i++)
					if (i != actualRoom)
						indoorRooms[i].OnRoomExited();

				for (int i = 0; i < outdoorRooms.Length; i++)
					outdoorRooms[i].OnRoomExited();
			}
		}

		MessageKit.Post(GameDelegate.kMessageLocationFinishedTransition);
		isChangingLocation = false;
	}

	void Awake()
	{
		// Pools are found by child name or type in Awake, which Unity runs before any Start.
		clothesPool = transform.Find("ClothesPool").GetComponent<ClothesPool>();
		buttonClothesPool = transform.Find("ButtonClothesPool").GetComponent<ClothesPool>();
		buttonHatsPool = GetComponentInChildren<ButtonHatsPool>();
		clothesStoragePool = GetComponentInChildren<ClothesStoragePool>();
	}

	/// <summary>
	/// The starting location is entered and hidden at once, with no camera tween, which also clears
	/// isChangingLocation. The extra starting scenes are then entered as well.
	/// </summary>
	void Start()
	{
		actualRoom = startingRoomNumber;
		actualDepth = startingRoomDepth;

		ShowVisibleLocations();
		HideUnvisibleLocations();

		for (int i = 0; i < activeStartingScenes.Length; i++)
			activeStartingScenes[i].OnRoomEntered();
	}
}
