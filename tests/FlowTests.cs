/*
 * Tests of the game's flow on a fresh Game each: the title screen, the first play's introduction,
 * going home and back, moving between rooms, entering and leaving locations, the full-version
 * offer, the purchase and the parental gate. A Game built with play: false stays on the title
 * screen; the default one is already playing. Steps go through Game.Do, whose returned log lines
 * are searched for sounds and analytics, and the tests then read GameState, SceneController's room
 * and depth, the camera's position and music volumes.
 */
using System.Linq;
using CalviLioKit;
using Example;
using TouchScript;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {

	/// <summary>
	/// Game flow and navigation.
	/// </summary>
	public class FlowTests {

		[Fact]
		public void TitleAtStartTakesNoTouch() {
			Game game = new Game(play: false);
			Assert.Equal(GameState.GameTitle, Game.State);
			Assert.True(Game.Find("GameTitle").activeInHierarchy);
			Assert.False(Game.Find("MenuButton").activeInHierarchy);
			Assert.False(Game.Get<Image>("LeftArrow").enabled);
			Assert.False(Game.Get<Image>("RightArrow").enabled);
			// On the title a tap on a depth button logs nothing and the depth stays 0.
			Assert.Empty(game.Do("tap Outdoor3/DepthButton", "wait 2"));
			Assert.Equal(0, SceneController.instance.actualDepth);
		}

		[Fact]
		public void FirstPlayRunsTheIntroduction() {
			Game game = new Game(play: false);
			// From the title, press play starts the introduction: the button and enterStore
			// sounds, and state Intro.
			var lines = game.Do("press play");
			Assert.Contains("Sound GenericButton", lines);
			Assert.Contains("Sound enterStore", lines);
			Assert.Equal(GameState.Intro, Game.State);
			Assert.True(Game.Find("GameIntro").activeInHierarchy);
			// During the intro one adult walks in while a kid is already seated.
			Character walker = new[] { "Father", "Mother" }.Select(Game.Get<Character>).Single(c => !c.IsCaptured);
			Assert.True(walker.CharacterAnimation.walkView.activeSelf);
			Assert.Contains(new[] { "Son", "Daughter" }, name => Game.Get<Character>(name).IsCaptured);
			// After 7 seconds the intro is over: the camera rests at (0, 5, -17), the walker
			// stands idle at z -8, and music and ambiance play at 0.5 and 0.3.
			game.Do("wait 7");
			Assert.Equal(new Vector3(0, 5, -17), Camera.main.transform.position);
			Assert.True(walker.CharacterAnimation.idleView.activeSelf);
			Assert.Equal(-8, walker.transform.position.z, 2);
			Assert.Equal(GameState.Playing, Game.State);
			Assert.False(Game.Find("GameIntro").activeInHierarchy);
			Assert.True(Game.Find("TouchManager").activeInHierarchy);
			Assert.True(Game.Get<Image>("LeftArrow").enabled);
			Assert.True(Game.Find("Outdoor3/DepthButton/Arrow").activeSelf, "the title and the intro both hid it");
			Assert.Equal(0.5f, SceneSound.instance.musicSource.volume, 2);
			Assert.Equal(0.3f, SceneSound.instance.ambianceSource.volume, 2);
			Assert.NotEqual(40f, Game.Find("Train").transform.position.x);
		}

		[Fact]
		public void HomeThenPlayGoesStraightToPlaying() {
			Game game = new Game();
			Character walker = new[] { "Father", "Mother" }.Select(Game.Get<Character>).Single(c => !c.IsCaptured);
			InteractableDragAndDrop drag = walker.GetComponentInChildren<InteractableDragAndDrop>();
			Vector2 start = Commands.ScreenPoint(drag.gameObject);
			PointerHost.Press(start);
			// A 40 pixel move held for 0.2 s is expected to start a drag, so the home press below
			// has one to cancel.
			PointerHost.Move(start + new Vector2(0, 40));
			game.Do("wait 0.2");
			Assert.True(drag.IsDragging);
			// Going home cancels the drag before the finger lifts and shuts off TouchManager.
			Assert.Contains("Sound CloseWindow", game.Do("press home"));
			Assert.False(drag.IsDragging);
			PointerHost.Release();
			Assert.Equal(GameState.GameTitle, Game.State);
			Assert.True(Game.Find("GameTitle").activeInHierarchy);
			Assert.False(Game.Find("MenuButton").activeInHierarchy);
			Assert.False(Game.Find("TouchManager").activeInHierarchy);
			// Unlike the first play, this one lands straight in Playing with no intro shown.
			game.Do("press play");
			Assert.Equal(GameState.Playing, Game.State);
			Assert.False(Game.Find("GameIntro").activeInHierarchy);
		}

		[Fact]
		public void ChangeRoomMovesTheCameraAndEntersNeighbours() {
			Game game = new Game();
			// Two quick presses give one ChangeRoom sound and end one room on, in room 4, so the
			// second press, made while the first move runs, adds no move.
			var lines = game.Do("press right", "press right", "wait 1.2");
			Assert.Single(lines, "Sound ChangeRoom");
			Assert.Contains(lines, line => line.StartsWith("Analytics TimeSpentInRoom Location=3-Outdoor TimeSpent="));
			Assert.Equal(4, SceneController.instance.actualRoom);
			// The camera's x is room times 14 minus 42: room 4 gives 14, room 0 gives -42.
			Assert.Equal(4 * 14 - 42, Camera.main.transform.position.x, 3);
			// Rooms 3 and 5 beside room 4 are active; room 2, two away, is not.
			Assert.True(Game.Find("Outdoor5").activeSelf);
			Assert.True(Game.Find("Outdoor3").activeSelf);
			Assert.False(Game.Find("Outdoor2").activeSelf);
		}

		[Fact]
		public void RoomsStopAtBothEnds() {
			Game game = new Game();
			// Four moves right reach room 7, the last, whose right arrow is disabled.
			for (int i = 0; i < 4; i++) {
				game.Do("press right", "wait 1.1");
			}
			Assert.Equal(7, SceneController.instance.actualRoom);
			Assert.False(Game.Get<Image>("RightArrow").enabled);
			Assert.True(Game.Find("Outdoor6").activeSelf);
			// Calling the handler with 1 directly, past the disabled arrow, still leaves the room
			// at 7.
			game.Do("call GameUIManager GameUIManager.OnTapChangeRoomButton 1", "wait 1.1");
			Assert.Equal(7, SceneController.instance.actualRoom);
			// Seven moves left end at room 0, where the left arrow is disabled and only Outdoor1
			// of the two is active.
			for (int i = 0; i < 7; i++) {
				game.Do("press left", "wait 1.1");
			}
			Assert.Equal(0, SceneController.instance.actualRoom);
			Assert.False(Game.Get<Image>("LeftArrow").enabled);
			Assert.Equal(-42, Camera.main.transform.position.x, 3);
			Assert.True(Game.Find("Outdoor1").activeSelf);
			Assert.False(Game.Find("Outdoor2").activeSelf);
		}

		[Fact]
		public void EnterAndLeaveALocation() {
			Game game = new Game();
			game.Do("press right", "wait 1.2");
			// Inside room 4 the depth is 1, the camera moves in to z -9.7, the facade rises to
			// local y 4.7 and music goes to 1 with ambiance silent.
			var lines = game.Do("tap Outdoor4/DepthButton", "wait 2");
			Assert.Contains("Sound enterStore", lines);
			Assert.Equal(1, SceneController.instance.actualDepth);
			Assert.Equal(-9.7f, Camera.main.transform.position.z, 3);
			Assert.Equal(4.7f, Game.Find("Outdoor4/Facade").transform.localPosition.y, 3);
			Assert.Equal(1f, SceneSound.instance.musicSource.volume, 2);
			Assert.Equal(0f, SceneSound.instance.ambianceSource.volume, 2);
			// Leaving logs closeStoreDoor and puts the camera back at z -17.2, not the -17 it had
			// after the intro.
			Assert.Contains("Sound closeStoreDoor", game.Do("tap Indoor4/DepthButton", "wait 2"));
			Assert.Equal(-17.2f, Camera.main.transform.position.z, 3);
			Assert.Equal(0.5f, SceneSound.instance.musicSource.volume, 2);
			// A destroyed button no longer hears state changes and location messages.
			GameObject arrow = Game.Find("Outdoor4/DepthButton/Arrow");
			Assert.True(arrow.activeSelf);
			// Destroy takes effect at the end of the frame, so the short wait lets it happen
			// before home; the arrow then stays shown through home, which otherwise hides it, and
			// through the room change.
			Object.Destroy(Game.Get<DepthButton>("Outdoor4/DepthButton"));
			game.Do("wait 0.1", "press home");
			Assert.True(arrow.activeSelf);
			game.Do("press play", "press right", "wait 1.2");
			Assert.True(arrow.activeSelf);
		}

		[Fact]
		public void RoomThreeHasItsWoodenDoorAndKeepsTheMusic() {
			Game game = new Game();
			// Room 3 plays the wooden door instead of enterStore, stops the camera at z -8.5 and
			// keeps music at 0.5; leaving it plays no closeStoreDoor.
			var lines = game.Do("tap Outdoor3/DepthButton", "wait 2");
			Assert.Contains("Sound openWoodenDoor", lines);
			Assert.DoesNotContain("Sound enterStore", lines);
			Assert.Equal(-8.5f, Camera.main.transform.position.z, 3);
			Assert.Equal(0.5f, SceneSound.instance.musicSource.volume, 2);
			Assert.DoesNotContain("Sound closeStoreDoor", game.Do("tap Indoor3/DepthButton", "wait 2"));
		}

		[Fact]
		public void FreeVersionOfferShowsInsideOtherShops() {
			Game game = new Game();
			// Inside room 4 the offer stays hidden even after 2.5 s, while inside room 5 it shows,
			// pauses the game, turns blur on and shows the price 2.99 over a half-transparent
			// background.
			game.Do("press right", "wait 1.2", "tap Outdoor4/DepthButton", "wait 2.5");
			Assert.False(Game.Find("BuyFullVersion").activeSelf);
			game.Do("tap Indoor4/DepthButton", "wait 2", "press right", "wait 1.2");
			var lines = game.Do("tap Outdoor5/DepthButton", "wait 2.5");
			Assert.True(Game.Find("BuyFullVersion").activeSelf);
			Assert.Equal("2.99", Game.Get<Text>("BuyButtonText").text);
			Assert.Equal(GameState.Paused, Game.State);
			Assert.Contains("Blur on", lines);
			Assert.Equal(0.5f, Game.Get<Image>("BuyBackground").color.a, 2);
			// Leaving room 5 hides the offer and resumes play.
			game.Do("tap Indoor5/DepthButton", "wait 2");
			Assert.False(Game.Find("BuyFullVersion").activeSelf);
			Assert.Equal(GameState.Playing, Game.State);
		}

		[Fact]
		public void BuyingIsAnsweredUnpaid() {
			Game game = new Game();
			game.GoInsideRoom5();
			// Pressing buy alone logs no Store line until the gate is answered; a wrong answer
			// logs a line ending in is wrong.
			Assert.DoesNotContain(game.Do("press buy"), line => line.StartsWith("Store"));
			Assert.Contains(game.AnswerGate(right: false), line => line.EndsWith("is wrong"));
			game.Do("press buy");
			// A right answer ends with the purchase answered unpaid, so the full version stays
			// locked and the offer stays up.
			Assert.Contains(game.AnswerGate(right: true), line => line.EndsWith("answered unpaid"));
			Assert.False(GameManager.instance.appDefinition.isFullVersion);
			Assert.True(Game.Find("BuyFullVersion").activeSelf);
			Assert.False(Game.Find("ButtonCousin").activeSelf);
		}

		[Fact]
		public void TestPurchaseUnlocksTheFullVersion() {
			Game game = new Game();
			game.GoInsideRoom5();
			// A test purchase made from inside room 5 unlocks the full version; after 1.5 s the
			// offer is gone and the dock shows Cousin and Aunt.
			GameManager.instance.storeKit.SucceedPurchaseForTest(GameManager.instance.appDefinition.inAppId);
			game.Do("wait 1.5", "tap DockSlider", "wait 1");
			Assert.True(GameManager.instance.appDefinition.isFullVersion);
			Assert.False(Game.Find("BuyFullVersion").activeSelf);
			Assert.True(Game.Find("ButtonCousin").activeSelf);
			Assert.True(Game.Find("ButtonAunt").activeSelf);
		}

		[Fact]
		public void ParentalControlOpensOnlyOnTheRightAnswer() {
			Game game = new Game(play: false);
			game.Do("press parental");
			// A wrong answer leaves the parental control hidden; only the right answer on the
			// second try shows it.
			game.AnswerGate(right: false);
			Assert.False(UIController.instance.parentalControl.IsShown);
			game.Do("press parental");
			game.AnswerGate(right: true);
			Assert.True(UIController.instance.parentalControl.IsShown);
		}
	}
}
