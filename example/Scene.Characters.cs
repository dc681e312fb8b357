using System;
using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	/// <summary>
	/// The family, the seats, the dock with its buttons, and the introduction that ties them.
	/// </summary>
	public static partial class Scene {

		public const int ReceiverLayer = 13;
		public const int DockButtonsCount = 10;

		public static Transform CharactersGroup;
		public static Character[] Characters;
		public static CaptureCharacter AdultSeat;
		public static CaptureCharacter KidSeat;
		public static DockSlider Slider;
		public static CharacterSelectionDock Dock;

		static readonly string[] characterNames = { "Father", "Mother", "Son", "Daughter", "Baby", "Dog", "Grandpa", "Grandma", "Cousin", "Aunt" };
		static readonly CharacterType[] characterTypes = {
			CharacterType.Adult_Male, CharacterType.Adult_Female, CharacterType.Kid_Male, CharacterType.Kid_Female, CharacterType.Baby,
			CharacterType.Dog, CharacterType.Adult_Male, CharacterType.Adult_Female, CharacterType.Kid_Male, CharacterType.Adult_Female
		};

		/// <summary>
		/// A draggable thing: the root carries the Interactable, its body and surface; "View" is what
		/// shows; "TouchDetector" takes the finger and drags it; the between-interactables collider
		/// and trigger keep things apart.
		/// </summary>
		public static Interactable MakeItem(string name, Transform parent, Vector3 localPosition, Vector3 size, params Type[] parts) {
			GameObject go = Make(name, parent, localPosition, typeof(Rigidbody));
			Interactable interactable = go.AddComponent<Interactable>();
			interactable.surfaceCollider = go.AddComponent<BoxCollider>();
			((BoxCollider)interactable.surfaceCollider).size = size;
			((BoxCollider)interactable.surfaceCollider).center = new Vector3(0, size.y / 2, 0);
			interactable.view = Make("View", go.transform, Vector3.zero);
			GameObject touch = TouchArea("TouchDetector", go.transform, new Vector3(0, size.y / 2, -size.z / 2 - 0.05f), new Vector2(Math.Max(size.x, 0.5f), Math.Max(size.y, 0.5f)), typeof(TransformGesture));
			interactable.touchDetector = touch.GetComponent<BoxCollider2D>();
			GameObject between = Make("BetweenInteractables", go.transform, Vector3.zero);
			interactable.betweenInteractablesCollider = Box(between, size);
			GameObject trigger = Make("Trigger", go.transform, Vector3.zero);
			Box(trigger, size * 1.1f).isTrigger = true;
			interactable.betweenInteractablesTrigger = trigger.AddComponent<BetweenInteractablesTrigger>();
			foreach (Type part in parts) {
				go.AddComponent(part);
			}
			touch.AddComponent<InteractableDragAndDrop>();
			return interactable;
		}

		static void BuildCharacters() {
			CharactersGroup = Make("Characters", null, new Vector3(0, 0, -8)).transform;
			Characters = new Character[characterNames.Length];
			for (int i = 0; i < characterNames.Length; i++) {
				Characters[i] = MakeCharacter(characterNames[i], characterTypes[i], (CharacterJob)i);
			}
			// Those with no starting room wait in the dock.
			Characters[2].GetComponent<CharacterStartingConditions>().startingRoom = Outdoor[3];
			Characters[3].GetComponent<CharacterStartingConditions>().startingRoom = Outdoor[3];

			AdultSeat = MakeSeat("AdultSeat", Outdoor[3].transform, new Vector3(-3, 0, -7), CharacterType.Adult_Male | CharacterType.Adult_Female);
			KidSeat = MakeSeat("KidSeat", Outdoor[3].transform, new Vector3(-1.5f, 0, -7), CharacterType.Kid_Male | CharacterType.Kid_Female);
		}

		/// <summary>
		/// A full character: poses and face in its view, its four wearable pivots, its four
		/// receivers on the receiver layer and its four wearable touch areas in front of it.
		/// </summary>
		static Character MakeCharacter(string name, CharacterType type, CharacterJob job) {
			bool small = type == CharacterType.Baby || type == CharacterType.Dog;
			float height = small ? 0.8f : (type & (CharacterType.Kid_Male | CharacterType.Kid_Female)) != CharacterType.None ? 1.3f : 1.7f;
			Interactable interactable = MakeItem(name, CharactersGroup, Vector3.zero, new Vector3(0.7f, height, 0.4f),
				typeof(Character), typeof(CharacterLook), typeof(CharacterAnimationsBase), typeof(CharacterStartingConditions));
			Transform root = interactable.transform;
			Character character = root.GetComponent<Character>();
			character.CharacterType = type;
			character.characterJob = job;
			Transform view = interactable.view.transform;
			// The dock puts a character at its room's origin, 17.2 from the camera, and hands it the
			// finger there (ForceTouchFocusOnPosition): its touch area moves 4 − distance toward the
			// camera in its parent's space and is scaled ×20. Under a pivot of half depth it moves
			// half as far and stays in front of the camera; on screen nothing changes.
			Transform touchPivot = Make("TouchPivot", root, Vector3.zero).transform;
			touchPivot.localScale = new Vector3(1, 1, 0.5f);
			interactable.touchDetector.transform.SetParent(touchPivot, true);

			CharacterAnimationsBase animations = root.GetComponent<CharacterAnimationsBase>();
			animations.idleView = Make("Idle", view, Vector3.zero);
			animations.walkView = Make("Walk", view, Vector3.zero);
			animations.sitDownView = Make("SitDown", view, Vector3.zero);
			animations.eyesNormal = Make("EyesNormal", view, new Vector3(0, height * 0.85f, -0.2f));
			animations.eyesSmile = Make("EyesSmile", view, new Vector3(0, height * 0.85f, -0.2f));
			animations.eyesSurprise = Make("EyesSurprise", view, new Vector3(0, height * 0.85f, -0.2f));
			animations.mouth = Make("Mouth", view, new Vector3(0, height * 0.78f, -0.2f));
			animations.thankYou = Make("ThankYou", view, new Vector3(0, height + 0.3f, 0));
			animations.walkView.SetActive(false);
			animations.sitDownView.SetActive(false);
			animations.eyesSmile.SetActive(false);
			animations.eyesSurprise.SetActive(false);
			animations.mouth.SetActive(false);
			animations.thankYou.SetActive(false);
			CharacterLook look = root.GetComponent<CharacterLook>();
			look.hair = Make("Hair", view, new Vector3(0, height, 0));
			look.head = Make("HeadTop", view, new Vector3(0, height, 0)).transform;

			character.HeadPivot = Make("HeadPivot", root, new Vector3(0, height, 0)).transform;
			character.LeftHandPivot = Make("LeftHandPivot", root, new Vector3(-0.45f, height * 0.5f, -0.1f)).transform;
			character.RightHandPivot = Make("RightHandPivot", root, new Vector3(0.45f, height * 0.5f, -0.1f)).transform;
			character.BodyPivot = Make("BodyPivot", root, new Vector3(0, height * 0.5f, 0)).transform;
			character.mouthPivot = Make("MouthPivot", root, new Vector3(0, height * 0.78f, -0.2f)).transform;

			// Receivers don't overlap on screen: head above, body in the middle, hands beside it. The
			// body one is as wide as the body and all are thin, so the slanting ray through an item held
			// over the body stays in one receiver (each receiver entered is a new entry for a cup or
			// the whistle).
			character.HeadReceiver = MakeReceiver("HeadReceiver", character, CharacterBodyPart.Head, new Vector3(0, height * 0.87f, 0), new Vector3(0.7f, height * 0.26f, 0.4f));
			character.BodyReceiver = MakeReceiver("BodyReceiver", character, CharacterBodyPart.WholeBody, new Vector3(0, height * 0.45f, 0), new Vector3(0.7f, height * 0.5f, 0.4f));
			character.LeftArmReceiver = MakeReceiver("LeftArmReceiver", character, CharacterBodyPart.LeftArm, new Vector3(-0.55f, height * 0.45f, 0), new Vector3(0.4f, height * 0.5f, 0.4f));
			character.RightArmReceiver = MakeReceiver("RightArmReceiver", character, CharacterBodyPart.RightArm, new Vector3(0.55f, height * 0.45f, 0), new Vector3(0.4f, height * 0.5f, 0.4f));

			character.HeadTouchDetector = MakeWearableTouch("HeadTouch", character, CharacterBodyPart.Head, character.HeadReceiver.transform.localPosition);
			character.BodyTouchDetector = MakeWearableTouch("BodyTouch", character, CharacterBodyPart.WholeBody, character.BodyReceiver.transform.localPosition);
			character.LeftHandTouchDetector = MakeWearableTouch("LeftHandTouch", character, CharacterBodyPart.LeftArm, character.LeftArmReceiver.transform.localPosition);
			character.RightHandTouchDetector = MakeWearableTouch("RightHandTouch", character, CharacterBodyPart.RightArm, character.RightArmReceiver.transform.localPosition);
			return character;
		}

		static BoxCollider MakeReceiver(string name, Character character, CharacterBodyPart part, Vector3 localPosition, Vector3 size) {
			GameObject go = Make(name, character.transform, localPosition);
			BoxCollider box = Box(go, size, ReceiverLayer);
			CharacterReceiver receiver = go.AddComponent<CharacterReceiver>();
			receiver.character = character;
			receiver.bodyPart = part;
			return box;
		}

		static BoxCollider2D MakeWearableTouch(string name, Character character, CharacterBodyPart part, Vector3 localPosition) {
			GameObject go = TouchArea(name, character.transform, localPosition + new Vector3(0, 0, -0.4f), new Vector2(0.4f, 0.4f), typeof(TransformGesture));
			ReleaseWearable release = go.AddComponent<ReleaseWearable>();
			release.Character = character;
			release.BodyPart = part;
			return go.GetComponent<BoxCollider2D>();
		}

		/// <summary>
		/// A seat: its own box on the receiver layer takes drops; its touch area, off while empty,
		/// releases the one seated.
		/// </summary>
		public static CaptureCharacter MakeSeat(string name, Transform parent, Vector3 localPosition, CharacterType type) {
			GameObject go = Make(name, parent, localPosition);
			Box(go, new Vector3(1, 1.2f, 1), ReceiverLayer).center = new Vector3(0, 0.6f, 0);
			CaptureCharacter seat = go.AddComponent<CaptureCharacter>();
			seat.characterType = type;
			seat.parentAnchorWhenCaptured = go.transform;
			seat.adultPositionWhenCaptured = new Vector3(0, 0.4f, 0);
			seat.kidPositionWhenCaptured = new Vector3(0, 0.4f, 0);
			seat.babyPositionWhenCaptured = new Vector3(0, 0.4f, 0);
			seat.dogPositionWhenCaptured = new Vector3(0, 0.4f, 0);
			TouchArea("TouchArea", go.transform, new Vector3(0, 0.9f, -0.6f), new Vector2(0.9f, 1.4f), typeof(TapGesture), typeof(TransformGesture))
				.AddComponent<CaptureCharacterTouch>();
			return seat;
		}

		/// <summary>
		/// The dock rides with the camera at 5.5 units: the slider opens it; each button mirrors a
		/// character and has a drop detector on each side.
		/// </summary>
		static void BuildDock() {
			Transform camera = MainCamera.transform;
			Transform bottomRightAnchor = Make("BottomRightAnchor", camera, Vector3.zero).transform;
			Transform bottomAnchor = Make("BottomAnchor", camera, new Vector3(0, 0, 5.5f)).transform;
			Transform dockTransform = Make("Dock", bottomAnchor, Vector3.zero).transform;
			GameObject sliderObject = TouchArea("DockSlider", dockTransform, Vector3.zero, new Vector2(0.6f, 0.6f), typeof(TapGesture), typeof(TransformGesture));
			sliderObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.25f);
			Slider = sliderObject.AddComponent<DockSlider>();
			Slider.dockTransform = dockTransform;
			Slider.dragger = Make("Dragger", sliderObject.transform, Vector3.zero).transform;
			// The drop detectors reach from the buttons up to where a dragged character's feet can go
			// (the drag box's near bottom), also while the dock is closed.
			GameObject dockDetector = Make("DockDetector", dockTransform, new Vector3(0, 1.05f, 0));
			BoxCollider characterDetector = Box(dockDetector, new Vector3(6, 1.5f, 0.5f), ReceiverLayer);
			dockDetector.AddComponent<CharacterSelectionDetector>();
			Transform buttonsGroup = Make("Buttons", dockTransform, new Vector3(0, -0.45f, 0)).transform;
			CharacterSelectionButton[] buttons = new CharacterSelectionButton[DockButtonsCount];
			for (int i = 0; i < DockButtonsCount; i++) {
				buttons[i] = MakeDockButton(Characters[i], buttonsGroup);
			}

			// The dock comes after its buttons, so their Start (which lowers them) has run when the
			// dock's Start hides those of the characters in the room.
			Dock = dockTransform.gameObject.AddComponent<CharacterSelectionDock>();
			Slider.selectionDock = Dock;
			Dock.slider = Slider;
			Dock.characters = Characters;
			Dock.charactersGroup = buttonsGroup;
			Dock.dockButton = sliderObject.transform;
			Dock.bottomRightAnchor = bottomRightAnchor;
			Dock.bottomAnchor = bottomAnchor;
			Dock.characterDetector = characterDetector;
			Dock.characterSelectionButtons = buttons;
			Dock.freeCharacterSelectionButtons = new CharacterSelectionButton[8];
			Array.Copy(buttons, Dock.freeCharacterSelectionButtons, 8);
			foreach (CharacterSelectionDetector detector in dockTransform.GetComponentsInChildren<CharacterSelectionDetector>(true)) {
				detector.dock = Dock;
			}
		}

		static CharacterSelectionButton MakeDockButton(Character character, Transform group) {
			GameObject go = Make("Button" + character.name, group, Vector3.zero);
			CharacterLook look = go.AddComponent<CharacterLook>();
			CharacterSelectionButton button = go.AddComponent<CharacterSelectionButton>();
			button.characterJob = character.characterJob;
			button.originalCharacter = character;
			button.posY = 0.4f;
			Transform view = Make("View", go.transform, Vector3.zero).transform;
			look.hair = Make("Hair", view, new Vector3(0, 0.3f, 0));
			look.head = Make("Head", view, new Vector3(0, 0.3f, 0)).transform;
			TouchArea("TouchDetector", go.transform, new Vector3(0, 0.4f, -0.1f), new Vector2(0.6f, 0.6f), typeof(TransformGesture));
			button.leftCollider = MakeDockDetector("LeftDetector", button, 0);
			button.rightCollider = MakeDockDetector("RightDetector", button, 1);
			return button;
		}

		static BoxCollider MakeDockDetector(string name, CharacterSelectionButton button, int positionDelta) {
			GameObject go = Make(name, button.transform, new Vector3(0, 1.75f, 0));
			CharacterSelectionDetector detector = go.AddComponent<CharacterSelectionDetector>();
			detector.button = button;
			detector.positionDelta = positionDelta;
			return Box(go, new Vector3(0.5f, 1.5f, 0.5f), ReceiverLayer);
		}

		static void BuildIntroduction() {
			GameObject delegateObject = Make("GameDelegate", null, Vector3.zero);
			Introduction introduction = delegateObject.AddComponent<Introduction>();
			introduction.charactersGroup = CharactersGroup;
			introduction.cameraTransform = MainCamera.transform;
			introduction.doorLeft = Outdoor[3].doors[0];
			introduction.doorRight = Outdoor[3].doors[1];
			introduction.malePedestrian = MakePedestrian("MalePedestrian", -1);
			introduction.femalePedestrian = MakePedestrian("FemalePedestrian", 1);
			introduction.dockSlider = Slider;
			introduction.maleAdult = Characters[0];
			introduction.femaleAdult = Characters[1];
			// Slot 0 is beside the adult seat; slot 1 is at the store's door, 4.5 behind where the
			// walk ends.
			introduction.characterStartingPosition = new[] { new Vector3(-3, 0, -7), new Vector3(1.4f, 0, -3.5f) };
			introduction.characterStartingRoom = new[] { Outdoor[3], Outdoor[3] };
			introduction.adultReceiver = AdultSeat;
			introduction.maleKid = Characters[2];
			introduction.femaleKid = Characters[3];
			introduction.kidStartingPosition = new Vector3(2.8f, 0, -8);
			introduction.kidReceiver = KidSeat;

			GameDelegate gameDelegate = delegateObject.AddComponent<GameDelegate>();
			gameDelegate.GameTitle = Find("GameTitle").GetComponent<GameTitleController>();
			gameDelegate.touchManager = Find("TouchManager").GetComponent<TouchScript.TouchManager>();
			gameDelegate.mainCamera = MainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
			gameDelegate.characterSelectionDock = Dock;
			Find("SceneController").GetComponent<SceneController>().characterSelectionDock = Dock;
			Find("GameUIManager").GetComponent<GameUIManager>().Introduction = introduction;
		}

		static PedestrianIntro MakePedestrian(string name, int side) {
			PedestrianIntro pedestrian = Make<PedestrianIntro>(name, Outdoor[3].transform, new Vector3(0, 0, -4.5f), typeof(PedestrianIntro));
			pedestrian.startPositionX = -8 * side;
			pedestrian.endPositionX = 8 * side;
			return pedestrian;
		}
	}
}
