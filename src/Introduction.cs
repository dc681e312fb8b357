/*
 * Runs the opening scene. Awake randomly decides which adult starts in which room and position,
 * and which adult and which kid get a starting captor. The other adult walks in during the intro.
 * Start sets the camera's starting pose, starts one pedestrian, freezes the walker's physics,
 * hides the dock and starts looping music. ShowIntroduction then moves the camera, swings the
 * doors, walks the character in and fades in ambiance. When the camera move completes,
 * EndIntroduction removes the intro bars, shows the dock and lowers the music.
 */
using UnityEngine;
using CalviLioKit;
using DG.Tweening;

public class Introduction : MonoBehaviour {

	public Transform charactersGroup;
	public Transform cameraTransform;
	public Transform doorLeft;
	public Transform doorRight;

	public PedestrianIntro malePedestrian;
	public PedestrianIntro femalePedestrian;
	[Header("Dock")]
	public DockSlider dockSlider;
	[Header("Adult Character Starting Conditions")]
	public Character maleAdult;
	public Character femaleAdult;
	public Vector3[] characterStartingPosition;
	public RoomController[] characterStartingRoom;
	public CaptureCharacter adultReceiver;
	[Header("Kids Characters Starting Conditions")]
	public Character maleKid;
	public Character femaleKid;
	public Vector3 kidStartingPosition;
	public CaptureCharacter kidReceiver;

	/// <summary>
	/// Awake sets this to the adult that did not receive adultReceiver, and Start and
	/// ShowIntroduction dereference it afterwards.
	/// </summary>
	private Character randomCharacter;

	//-----------------------------

	public void ShowIntroduction () {

		GameUIManager.instance.ShowGameIntroBars();
		
		// Only the move tween ends the intro; the rotate tween has the same six-second length, so
		// both finish together.
		cameraTransform.DOMove(new Vector3(0,5,-17),6).SetEase(Ease.InOutQuad).OnComplete(EndIntroduction);
		cameraTransform.DORotate(new Vector3(22,0,0),6).SetEase(Ease.InOutQuad);	
		
		doorLeft.DORotate(new Vector3(0,-120,0), 1).SetEase(Ease.InOutQuad);
		doorRight.DORotate(new Vector3(0,120,0), 1).SetEase(Ease.InOutQuad);
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.enterStore);
		// The one-second delay matches the opening tweens, so the doors swing open and then close
		// over the next two seconds.
		doorLeft.DORotate(new Vector3(0,0,0), 2).SetEase(Ease.InOutQuad).SetDelay(1);
		doorRight.DORotate(new Vector3(0,0,0), 2).SetEase(Ease.InOutQuad).SetDelay(1);
		randomCharacter.CharacterAnimation.ShowAnimation(CharacterAnimation.WALK);
		// SetRelative makes -4.5 an offset from the current local z, so the character moves 4.5
		// units toward negative z in three seconds.
		randomCharacter.transform.DOLocalMoveZ(-4.5f,3).SetEase(Ease.Linear).SetRelative().OnComplete(RandomCharacterEnd);

		SceneSound.instance.ambianceSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.backgroundAmbiance,SoundKitChannel.MUSIC_CHANNEL);
		SceneSound.instance.ambianceSource.loop = true;
		SceneSound.instance.ambianceSource.volume = 0;
		SceneSound.instance.ambianceSource.DOFade(0.3f,2);
	

	}

	public void AnimPedestrian () {
		if(Random.Range(0,2) == 1) {
			femalePedestrian.StartAnimation();
		} else {
			malePedestrian.StartAnimation();
		}

	}

	private void RandomCharacterEnd () {
		// A zero-duration tween snaps local x to 1.4 once the walk ends.
		randomCharacter.transform.DOLocalMoveX(1.4f,0);
		randomCharacter.CharacterAnimation.ShowAnimation(CharacterAnimation.IDLE);
		// This restores physics after the kinematic setup in Start, so the character falls and
		// collides normally after walking in.
		randomCharacter.GetComponent<Rigidbody>().useGravity = true;
		randomCharacter.GetComponent<Rigidbody>().isKinematic = false;

	}

	private void EndIntroduction () {

		GameUIManager.instance.HideGameIntroBars();
		dockSlider.ShowDockAfterIntroduction();

		SceneSound.instance.musicSource.DOFade(0.5f,0.5f);

	}

	void Awake () {
		// Random.Range(1,3) returns 1 or 2, so each layout has an even chance.
		if(Random.Range(1,3) == 1) {
			maleAdult.GetComponent<CharacterStartingConditions>().startingRoom = characterStartingRoom[0];
			maleAdult.transform.position = characterStartingPosition[0];

			femaleAdult.GetComponent<CharacterStartingConditions>().startingRoom = characterStartingRoom[1];
			femaleAdult.transform.position = characterStartingPosition[1];

			maleAdult.GetComponent<CharacterStartingConditions>().startingCaptor = adultReceiver;
			randomCharacter = femaleAdult;
		} else {
			maleAdult.GetComponent<CharacterStartingConditions>().startingRoom = characterStartingRoom[1];
			maleAdult.transform.position = characterStartingPosition[1];
			
			femaleAdult.GetComponent<CharacterStartingConditions>().startingRoom = characterStartingRoom[0];
			femaleAdult.transform.position = characterStartingPosition[0];

			femaleAdult.GetComponent<CharacterStartingConditions>().startingCaptor = adultReceiver;
			randomCharacter = maleAdult;
		}

		if(Random.Range(1,3) == 1) {
			maleKid.transform.position = kidStartingPosition;
			femaleKid.GetComponent<CharacterStartingConditions>().startingCaptor = kidReceiver;
		} else {
			femaleKid.transform.position = kidStartingPosition;
			maleKid.GetComponent<CharacterStartingConditions>().startingCaptor = kidReceiver;
		}
	}

	void Start () {

		cameraTransform.position = SceneController.instance.startingCameraPosition;
		cameraTransform.rotation = Quaternion.Euler(SceneController.instance.startingCameraRotation);

		malePedestrian.gameObject.SetActive(false);
		femalePedestrian.gameObject.SetActive(false);
		AnimPedestrian();

	    // Being kinematic and without gravity lets the walk-in tween move the character unaffected
	    // by physics until RandomCharacterEnd.
	    randomCharacter.GetComponent<Rigidbody>().useGravity = false;
		randomCharacter.GetComponent<Rigidbody>().isKinematic = true;

		dockSlider.HideDockForIntroduction();

		// The source is stored on SceneSound so that EndIntroduction can fade it later.
		SceneSound.instance.musicSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.backgroundMusic,SoundKitChannel.MUSIC_CHANNEL);
		SceneSound.instance.musicSource.loop = true;
		SceneSound.instance.musicSource.volume = 1;

		
	}
}
