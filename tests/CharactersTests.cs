/*
 * Tests of the character dock, the adult seat, worn items, the cup and the whistle, each on a
 * fresh Game driven by text commands. Game.Do runs commands such as tap, drag, wait and call in
 * order and returns the log lines they produced, which the tests search for sound names. Other
 * checks read object activity, parents, local positions and screen x. The static helpers find
 * characters by their seated state and read the dock's button order, so their results change as a
 * test moves characters. Where a drag must go slowly, PointerHost is driven by hand and
 * Host.LogLines is read past a remembered count.
 */
using System.Linq;
using Example;
using TouchScript;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// The dock, seats, wearables, the cup and the whistle. Which adult and which kid sit
	/// at start is the intro's draw, so the tests ask who is seated instead of naming them.
	/// </summary>
	public class CharactersTests {

		/// <summary>
		/// Each name is resolved with Game.Get and Single throws unless exactly one of them has
		/// IsCaptured equal to seated, so a pair like Father and Mother must have one seated and
		/// one not.
		/// </summary>
		static Character Seated(bool seated, params string[] names) {
			return names.Select(Game.Get<Character>).Single(c => c.IsCaptured == seated);
		}

		/// <summary>
		/// Read anew each time, so after a test seats or frees someone these give a different name.
		/// </summary>
		static string StandingAdult { get { return Seated(false, "Father", "Mother").name; } }
		static string StandingKid { get { return Seated(false, "Son", "Daughter").name; } }

		/// <summary>The active dock buttons, left to right.</summary>
		static string[] DockOrder() {
			// Only active buttons are found, since includeInactive is left false; ordering by
			// local x makes the array read left to right, so a button at x 0.35 comes after one at
			// 0.1.
			return Scene.Dock.GetComponentsInChildren<CharacterSelectionButton>()
				.OrderBy(b => b.transform.localPosition.x).Select(b => b.name).ToArray();
		}

		/// <summary>
		/// Pixel x of the object's world position through the main camera; tests compare it with a
		/// window around the drop point, such as 1240 to 1360 around a drop at x 1300.
		/// </summary>
		static float ScreenX(GameObject go) {
			return Camera.main.WorldToScreenPoint(go.transform.position).x;
		}

		static GameObject Hat { get { return Game.Find("Hat"); } }

		[Fact]
		public void DockOpensAndClosesByTapAndByDrag() {
			Game game = new Game();
			string seated = Seated(true, "Father", "Mother").name;
			// The first tap opens the dock and is expected to log OpenWindow; the second tap below
			// closes it and logs ParentalGateWrongButton instead.
			Assert.Contains("Sound OpenWindow", game.Do("tap DockSlider", "wait 1"));
			Assert.True(Scene.Slider.dockOpened);
			Assert.Equal(new[] { "ButtonBaby", "ButtonDog", "ButtonGrandpa", "ButtonGrandma" }, DockOrder());
			// Each button's View sits at local y 0.4 with the dock open and at -1.3 once it is
			// closed.
			Assert.Equal(0.4f, Game.Find("ButtonBaby/View").transform.localPosition.y, 2);
			// The seated adult has no button, and Cousin's button stays hidden until the full
			// version is bought, as the purchase test shows.
			Assert.False(Scene.Find("Button" + seated).activeSelf);
			Assert.False(Scene.Find("ButtonCousin").activeSelf);

			Assert.Contains("Sound ParentalGateWrongButton", game.Do("tap DockSlider", "wait 1"));
			Assert.False(Scene.Slider.dockOpened);
			Assert.Equal(-1.3f, Game.Find("ButtonBaby/View").transform.localPosition.y, 2);

			// Dragging the slider up to screen y 400 opens the dock just as a tap does, and
			// dragging it to y 50 closes it; the dock's own local y reads 0.83 open and 0 closed.
			Assert.Contains("Sound OpenWindow", game.Do("drag DockSlider 1835,400", "wait 1"));
			Assert.True(Scene.Slider.dockOpened);
			Assert.Equal(0.83f, Scene.Dock.transform.localPosition.y, 2);
			game.Do("drag DockSlider 1835,50", "wait 1");
			Assert.False(Scene.Slider.dockOpened);
			Assert.Equal(0f, Scene.Dock.transform.localPosition.y, 2);
		}

		[Fact]
		public void CharacterTakenFromTheDockFollowsTheFingerWithItsHat() {
			Game game = new Game();
			string kid = StandingKid;
			// Order matters: the hat goes on first so the kid enters the dock wearing it, and the
			// dock is opened before the drop because a closed dock takes no one.
			game.Do("drag Hat " + kid + "/HeadReceiver", "tap DockSlider", "wait 1", "drag " + kid + " ButtonDog", "wait 1");
			Assert.False(Game.Find(kid).activeSelf);
			Assert.False(Hat.activeSelf);
			// Dropping onto ButtonDog puts the kid's button right after the dog, pushing Grandpa
			// and Grandma one slot right.
			Assert.Equal(new[] { "ButtonBaby", "ButtonDog", "Button" + kid, "ButtonGrandpa", "ButtonGrandma" }, DockOrder());
			// The button mirrors the look: the pooled copy of the stored hat on its head, no hair.
			Assert.Same(Game.Find("Button" + kid + "/View/Head").transform, Game.Find("ButtonHat").transform.parent);
			Assert.False(Game.Find("Button" + kid + "/View/Hair").activeSelf);

			// Dragging the button out to 1300,450 brings the kid back where it is dropped, in the
			// room the test is in, wearing the original hat rather than the button's copy.
			game.Do("drag Button" + kid + " 1300,450", "wait 1");
			Character character = Game.Get<Character>(kid);
			Assert.True(character.gameObject.activeSelf);
			Assert.Equal(3, character.ActualRoomNumber);
			Assert.InRange(ScreenX(character.gameObject), 1240, 1360);
			Assert.Same(Hat.GetComponent<InteractableWearable>(), character.HeadInteractable);
			Assert.Same(character.HeadPivot, Hat.transform.parent);
			Assert.False(Scene.Find("Button" + kid).activeSelf);
			Assert.Equal(new[] { "ButtonBaby", "ButtonDog", "ButtonGrandpa", "ButtonGrandma" }, DockOrder());
			// With the kid's button gone, Grandpa moves back into its earlier slot at local x
			// 0.35.
			Assert.Equal(0.35f, Game.Find("ButtonGrandpa").transform.localPosition.x, 2);
		}

		[Fact]
		public void CharacterDroppedOnTheOpenDockGoesInBesideTheButton() {
			Game game = new Game();
			string adult = StandingAdult;
			game.Do("drag " + adult + " ButtonDog", "wait 1");
			Assert.True(Game.Find(adult).activeSelf, "a closed dock takes no one");

			// Baby is taken out first so there is a character to put back; the half-second wait
			// lets it land before the next drag.
			game.Do("tap DockSlider", "wait 1", "drag ButtonBaby 500,450", "wait 0.5");
			Assert.True(Game.Find("Baby").activeSelf);
			Assert.Equal(new[] { "ButtonDog", "ButtonGrandpa", "ButtonGrandma" }, DockOrder());
			var lines = game.Do("drag Baby ButtonGrandpa", "wait 1");
			Assert.Contains("Sound CloseWindow", lines);
			Assert.False(Scene.Find("Baby").activeSelf);
			// Baby goes in just after the button it was dropped on, so positionInDock counts from
			// 0 and the third slot reads 2.
			Assert.Equal(new[] { "ButtonDog", "ButtonGrandpa", "ButtonBaby", "ButtonGrandma" }, DockOrder());
			Assert.Equal(2, Game.Get<CharacterSelectionButton>("ButtonBaby").positionInDock);
		}

		[Fact]
		public void SeatReleasesOnDragAndSeatsAnAdult() {
			Game game = new Game();
			Character seated = Seated(true, "Father", "Mother");
			Character other = Seated(false, "Father", "Mother");
			// The drag starts on the seat's TouchArea, not on the character, and still frees the
			// seated adult at the drop point x 900.
			game.Do("drag AdultSeat/TouchArea 900,450", "wait 1");
			Assert.False(seated.IsCaptured);
			Assert.False(Scene.AdultSeat.isSomeoneCaptured);
			Assert.InRange(ScreenX(seated.gameObject), 840, 960);
			Assert.True(seated.CharacterAnimation.idleView.activeSelf);

			Assert.Contains("Sound OnCharacterCaptured", game.Do("drag " + other.name + " AdultSeat", "wait 1"));
			Assert.True(other.IsCaptured);
			Assert.True(other.CharacterAnimation.sitDownView.activeSelf);
			// A seated character's body is kinematic, so the physics step leaves it still instead
			// of letting it fall from the seat.
			Assert.True(other.GetComponent<Rigidbody>().isKinematic);
			Assert.Same(Scene.AdultSeat.transform, other.transform.parent);
			// The seat holds the character exactly 0.4 above its own origin.
			Assert.Equal(new Vector3(0, 0.4f, 0), other.transform.localPosition);
		}

		[Fact]
		public void AdultSeatRefusesASecondAdultAndADog() {
			Game game = new Game();
			Character other = Seated(false, "Father", "Mother");
			// At start the seat already holds an adult, so this drop logs no capture sound.
			Assert.DoesNotContain("Sound OnCharacterCaptured", game.Do("drag " + other.name + " AdultSeat", "wait 1"));
			Assert.False(other.IsCaptured);

			// The seat is emptied and the dog brought out first, so the later refusal comes from
			// the dog itself and not from a full seat.
			game.Do("drag AdultSeat/TouchArea 1300,450", "wait 1", "tap DockSlider", "wait 1", "drag ButtonDog 500,450", "wait 1");
			Assert.DoesNotContain("Sound OnCharacterCaptured", game.Do("drag Dog AdultSeat", "wait 1"));
			Assert.False(Game.Get<Character>("Dog").IsCaptured);
			Assert.False(Scene.AdultSeat.isSomeoneCaptured);
		}

		[Fact]
		public void HatAndUmbrellaAreWornAndTheHatComesOffWithTheFinger() {
			Game game = new Game();
			Character adult = Game.Get<Character>(StandingAdult);
			InteractableWearable hat = Hat.GetComponent<InteractableWearable>();
			// On the head the hat sits at the HeadPivot's origin and the character's hair is
			// hidden.
			game.Do("drag Hat " + adult.name + "/HeadReceiver", "wait 0.5");
			Assert.Same(hat, adult.HeadInteractable);
			Assert.Same(adult.HeadPivot, hat.transform.parent);
			Assert.Equal(Vector3.zero, hat.transform.localPosition);
			Assert.False(adult.characterLook.hair.activeSelf);
			game.Do("drag Umbrella " + adult.name + "/RightArmReceiver", "wait 0.5");
			Assert.Same(adult.RightHandPivot, Game.Find("Umbrella").transform.parent);
			Assert.Same(Game.Get<InteractableWearable>("Umbrella"), adult.RightHandInteractable);

			// Dragging from HeadTouch takes the hat off: the log shows ReleasingWearable, the hair
			// comes back and the hat lands near the drop x of 700.
			Assert.Contains("ReleasingWearable", game.Do("drag " + adult.name + "/HeadTouch 700,500", "wait 0.5"));
			Assert.Null(adult.HeadInteractable);
			Assert.False(hat.IsWeared);
			Assert.True(adult.characterLook.hair.activeSelf);
			Assert.InRange(ScreenX(hat.gameObject), 600, 800);
		}

		[Fact]
		public void ASecondHatForcesOutTheFirstAndHatsGoOnlyOnTheHead() {
			Game game = new Game();
			string adult = StandingAdult;
			Character character = Game.Get<Character>(adult);
			InteractableWearable hat = Hat.GetComponent<InteractableWearable>();
			// A second hat, built under an inactive holder so that it wakes with all its parts.
			GameObject holder = Scene.Make("Caps", Game.Find("Outdoor3/Interactables").transform, Vector3.zero);
			holder.SetActive(false);
			Interactable cap = Scene.MakeItem("Cap", holder.transform, new Vector3(-1, 0, -9.5f), new Vector3(0.5f, 0.3f, 0.5f), typeof(InteractableWearable));
			// The flag is set while the holder is still inactive, so it is in place when the next
			// line wakes the cap.
			cap.GetComponent<InteractableWearable>().IsWearableOnHead = true;
			holder.SetActive(true);

			game.Do("drag Hat " + adult + "/HeadReceiver", "wait 0.5");
			Assert.Same(hat, character.HeadInteractable);
			game.Do("drag Cap " + adult + "/HeadReceiver", "wait 0.5");
			Assert.Same(cap.wearable, character.HeadInteractable);
			Assert.False(hat.IsWeared);
			// The displaced hat goes back under Outdoor3/Interactables rather than staying on the
			// character.
			Assert.Same(Game.Find("Outdoor3/Interactables").transform, hat.transform.parent);
			Assert.False(character.characterLook.hair.activeSelf);

			// An umbrella on the head and a hat in the right hand are both refused: the head keeps
			// the cap and the hand stays empty.
			game.Do("drag Umbrella " + adult + "/HeadReceiver", "wait 0.5", "drag Hat " + adult + "/RightArmReceiver", "wait 0.5");
			Assert.Same(cap.wearable, character.HeadInteractable);
			Assert.Null(character.RightHandInteractable);
		}

		[Fact]
		public void RefilledCupDrainsOverAnAdultButNotABaby() {
			Game game = new Game();
			string adult = StandingAdult;
			Transform content = Game.Find("Cup/View/Content").transform;
			// Baby is brought out before the cup is refilled through the call command, which sets
			// the content to full height 1.
			game.Do("tap DockSlider", "wait 1", "drag ButtonBaby 500,450", "wait 1", "call Cup InteractableDrinkable.Refill Tea", "wait 1");
			Assert.Equal(1f, content.localScale.y, 2);
			// Over the baby no drinking sound plays and the content stays at 1.
			Assert.DoesNotContain("Sound CharacterDrinking", game.Do("drag Cup Baby"));
			Assert.Equal(1f, content.localScale.y, 2);

			// Held over the adult: the mouth shows while the cup drains.
			Vector2 start = Commands.ScreenPoint(Game.Find("Cup/TouchDetector"));
			// The target is moved 6% of the screen height from the adult's screen point, 60 pixels
			// for a height of 1000.
			Vector2 end = Commands.ScreenPoint(Game.Find(adult)) - new Vector2(0, Screen.height * 0.06f);
			// Lines are counted now because this drag is made through PointerHost, not Game.Do, so
			// only lines past this count are searched.
			int logged = Host.LogLines.Count;
			PointerHost.Press(start);
			// Ten steps of a tenth of the way with 0.03 s between keep the cup held and moving
			// over time; step 10 ends exactly at the target.
			for (int i = 1; i <= 10; i++) {
				PointerHost.Move(start + (end - start) * (i / 10f));
				game.Do("wait 0.03");
			}
			game.Do("wait 0.3");
			Assert.Contains("Sound CharacterDrinking", Host.LogLines.Skip(logged));
			Assert.True(Game.Find(adult + "/View/Mouth").activeSelf);
			PointerHost.Release();
			game.Do("wait 0.1");
			// Released after a short hold, the cup is partly drained: its content is between 0.1
			// and 0.9, neither full nor empty.
			Assert.InRange(content.localScale.y, 0.1f, 0.9f);
		}

		[Fact]
		public void WhistleSoundsOnceOverAKidAndNotOverTheDog() {
			Game game = new Game();
			// The dock is opened and the dog brought out at x 1450 before the whistle is tried on
			// it.
			game.Do("tap DockSlider", "wait 1", "drag ButtonDog 1450,450", "wait 1");
			Assert.DoesNotContain("Sound gachaWhistle", game.Do("drag Whistle Dog"));
			// Assert.Single with a value demands exactly one whistle line, so the sound plays once
			// and is not repeated.
			Assert.Single(game.Do("drag Whistle " + StandingKid + "/RightArmReceiver"), "Sound gachaWhistle");
		}

		[Fact]
		public void PurchaseWithTheDockOpenClosesItAndAddsTheFullSet() {
			Game game = new Game();
			game.Do("tap DockSlider", "wait 1");
			// The purchase call is not a Do command, so the log count is remembered to read only
			// what the purchase and the wait add.
			int logged = Host.LogLines.Count;
			GameManager.instance.storeKit.SucceedPurchaseForTest(GameManager.instance.appDefinition.inAppId);
			game.Do("wait 1");
			// A purchase with the dock open is expected to log the same sound the dock logs when
			// closed by a tap.
			Assert.Contains("Sound ParentalGateWrongButton", Host.LogLines.Skip(logged));
			Assert.False(Scene.Slider.dockOpened);

			game.Do("tap DockSlider", "wait 1");
			Assert.Equal(new[] { "ButtonBaby", "ButtonDog", "ButtonGrandpa", "ButtonGrandma", "ButtonCousin", "ButtonAunt" }, DockOrder());
			game.Do("drag ButtonAunt 1000,450", "wait 1");
			Assert.True(Game.Find("Aunt").activeSelf);
			// Aunt, new with the full version, comes out into room 3 like any other stored
			// character.
			Assert.Equal(3, Game.Get<Character>("Aunt").ActualRoomNumber);
			Assert.Equal(new[] { "ButtonBaby", "ButtonDog", "ButtonGrandpa", "ButtonGrandma", "ButtonCousin" }, DockOrder());
		}
	}
}
