/*
 * Tests the street and park props, and some indoor ones, through the same text commands. Each test
 * starts in outdoor room 3 with the intro over, and moves with press left and right. A few tests
 * move the pointer directly through PointerHost and read Host.LogLines themselves, because Game.Do
 * only collects lines logged during its own commands. Busy windows, fade lengths and the train's
 * speed are all judged from positions and volumes measured after known waits.
 */
using System.Linq;
using Example;
using TouchScript;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// Broom, gachapon, balloons and sign, fitting room, mannequin, ambience.
	/// </summary>
	public class PropsParkTests {

		/// <summary>
		/// Counts only lines that are exactly equal to the given text; a line with extra text does
		/// not count.
		/// </summary>
		static int Count(System.Collections.Generic.List<string> lines, string line) {
			return lines.Count(l => l == line);
		}

		/// <summary>
		/// The loop starts at 3, the room Game starts in: for room 6 it presses right three times
		/// (i = 3, 4, 5) and then enters Outdoor6; for room 3 or lower it only taps that room's
		/// depth button.
		/// </summary>
		static void InsideRoom(Game game, int room) {
			for (int i = 3; i < room; i++) {
				game.Do("press right", "wait 1.2");
			}
			game.Do("tap Outdoor" + room + "/DepthButton", "wait 2.5");
		}

		[Fact]
		public void BalloonsAndSignSpinOnTapAndAreBusyForASecond() {
			Game game = new Game();
			game.Do("press left", "wait 1.5");
			Transform view = Game.Find("Balloons/View").transform;
			// One tap gives exactly one sound, tap particles, and a spin of more than 30°.
			var lines = game.Do("tap Balloons");
			Assert.Equal(1, Count(lines, "Sound onTapBallonsAndSign"));
			Assert.Contains(lines, line => line.StartsWith("Particles tap"));
			Assert.True(Quaternion.Angle(view.localRotation, Quaternion.identity) > 30, "the balloons spin");
			// A tap 0.3 s later is ignored, but one 1.1 s after the first tap answers, so the busy
			// time ends somewhere in between.
			Assert.Empty(game.Do("wait 0.3", "tap Balloons"));
			Assert.Contains("Sound onTapBallonsAndSign", game.Do("wait 0.8", "tap Balloons"));

			// The sign behaves the same way: two taps 0.3 s apart give a single sound and a single
			// burst of particles.
			lines = game.Do("tap ParkSign", "wait 0.3", "tap ParkSign");
			Assert.Equal(1, Count(lines, "Sound onTapBallonsAndSign"));
			Assert.Single(lines, line => line.StartsWith("Particles tap"));
			Assert.Contains("Sound onTapBallonsAndSign", game.Do("wait 1", "tap ParkSign"));
		}

		[Fact]
		public void BroomSwingsWithDustWhileDraggedAndStopsOnDrop() {
			Game game = new Game();
			game.Do("press right", "wait 1.2", "tap Outdoor4/DepthButton", "wait 2");
			GameObject dust = Game.Find("Dust");
			Transform broomObj = Game.Find("BroomObj").transform;
			Assert.False(dust.activeSelf);

			// The drag is done by hand so the finger stays down: ten steps, each a tenth of the
			// way to (960,500) and 0.03 s apart (step 5 is halfway), then a 0.6 s hold.
			Vector2 start = Commands.ScreenPoint(Game.Find("Broom/TouchDetector"));
			// The log count is taken before Press, because Do would miss the lines logged by the
			// pointer calls.
			int logged = Host.LogLines.Count;
			PointerHost.Press(start);
			game.Do("wait 0.05");
			for (int i = 1; i <= 10; i++) {
				PointerHost.Move(start + (new Vector2(960, 500) - start) * (i / 10f));
				game.Do("wait 0.03");
			}
			game.Do("wait 0.6");
			var lines = Host.LogLines.Skip(logged).ToList();
			Assert.Contains("Sound OnDrag", lines);
			Assert.True(dust.activeSelf, "dust shows while dragging");
			// At least two swing sounds are logged while dragging.
			Assert.True(Count(lines, "Sound DusterBroom") >= 2, "a sound each half-swing");
			Assert.True(Quaternion.Angle(broomObj.localRotation, Quaternion.identity) > 1, "the broom swings");

			logged = Host.LogLines.Count;
			// After release the broom logs a drop, the dust hides, no swing sound comes in 1.5 s,
			// and the rotation is exactly identity.
			PointerHost.Release();
			game.Do("wait 0.1");
			Assert.Contains("Sound OnDrop", Host.LogLines.Skip(logged));
			Assert.False(dust.activeSelf);
			Assert.Equal(0, Count(game.Do("wait 1.5"), "Sound DusterBroom"));
			Assert.Equal(Quaternion.identity, broomObj.localRotation);
		}

		[Fact]
		public void GachaponDropsBallsThatPopTheirToyUntilEmpty() {
			Game game = new Game();
			game.GoInsideRoom5();
			Transform balls = Game.Find("Gachapon/Balls").transform;
			Transform room = Game.Find("Indoor5/Interactables").transform;
			Assert.False(Game.Find("GachaToy").activeInHierarchy);

			// A tap puts GachaBall2 under the room with its view hidden, and leaves 2 balls in the
			// machine.
			Assert.Contains("Sound GenericButton", game.Do("tap Gachapon"));
			GameObject ball = Game.Find("GachaBall2");
			Assert.Same(room, ball.transform.parent);
			Assert.True(ball.activeSelf);
			Assert.False(Game.Find("BallView2").activeSelf);
			Assert.Equal(2, balls.childCount);

			// After 1.5 s, tapping the ball gives smoke, hides the ball, and shows GachaToy under
			// the room.
			var lines = game.Do("wait 1.5", "tap GachaBall2", "wait 1");
			Assert.Contains(lines, line => line.StartsWith("Particles smoke"));
			Assert.Contains("Sound OnSmoke", lines);
			Assert.False(ball.activeSelf);
			GameObject toy = Game.Find("GachaToy");
			Assert.True(toy.activeInHierarchy);
			Assert.Same(room, toy.transform.parent);

			// Two more taps empty the machine, after which a tap logs nothing.
			game.Do("tap Gachapon", "wait 1", "tap Gachapon", "wait 1");
			Assert.Equal(0, balls.childCount);
			Assert.Empty(game.Do("tap Gachapon"));
			// Tapping GachaBall1 gives no smoke, and exactly one of the two later balls is still
			// active in the hierarchy.
			lines = game.Do("tap GachaBall1", "wait 0.5");
			Assert.DoesNotContain("Sound OnSmoke", lines);
			Assert.Single(new[] { "GachaBall0", "GachaBall1" }, name => Game.Find(name).activeInHierarchy);
		}

		[Fact]
		public void FittingRoomTakesCharactersOnlyWhileTheCurtainIsOpen() {
			Game game = new Game();
			InsideRoom(game, 6);
			Transform curtain = Game.Find("Curtain").transform;
			Assert.Contains("Sound openCloseCurtain", game.Do("tap FittingRoom/TapDetector", "wait 0.5"));
			// At full width (x scale 1) the curtain refuses Grandpa; after the next tap, at 0.2,
			// Grandma is captured and reparented to FittingRoom.
			Assert.Equal(1f, curtain.localScale.x, 2);

			game.Do("tap DockSlider", "wait 1");
			var lines = game.Do("drag ButtonGrandpa FittingRoom");
			Assert.DoesNotContain("Sound OnCharacterCaptured", lines);
			Assert.False(Game.Get<Character>("Grandpa").IsCaptured);

			Assert.Contains("Sound openCloseCurtain", game.Do("tap FittingRoom/TapDetector", "wait 0.5"));
			Assert.Equal(0.2f, curtain.localScale.x, 2);
			lines = game.Do("drag ButtonGrandma FittingRoom");
			Assert.Contains("Sound OnCharacterCaptured", lines);
			Assert.True(Game.Get<Character>("Grandma").IsCaptured);
			Assert.Same(Game.Find("FittingRoom").transform, Game.Find("Grandma").transform.parent);
		}

		[Fact]
		public void MannequinShowsOneOutfitInOneView() {
			Game game = new Game();
			InsideRoom(game, 6);
			Transform[] views = { Game.Find("Mannequin/ViewFront").transform, Game.Find("Mannequin/ViewSide").transform };
			// Exactly one view is on, and in each of its groups exactly one part is on.
			Transform shown = Assert.Single(views, v => v.gameObject.activeSelf);
			char[] worn = shown.Cast<Transform>()
				.Select(group => Assert.Single(group.Cast<Transform>(), part => part.gameObject.activeSelf).name.Last())
				.Distinct().ToArray();
			// The last characters of the active parts' names must all match, for example every
			// group showing a part ending in '2'.
			Assert.Single(worn);
		}

		[Fact]
		public void TrainPassesAndBarCircles() {
			Game title = new Game(play: false);
			title.Do("wait 1");
			// On the title screen, without play, the train still sits at x = 40 after a second.
			Assert.Equal(40f, Game.Find("Train").transform.position.x);

			Game game = new Game();
			Transform train = Game.Find("Train").transform;
			Transform bar = Game.Find("Bar").transform;
			float x = train.position.x;
			Vector3 before = bar.localPosition;
			game.Do("wait 2");
			// In 2 s of play the train moves 2 × 106 / 22 ≈ 9.64 units toward lower x, checked to
			// one decimal.
			Assert.Equal(x - 2 * 106f / 22, train.position.x, 1);
			Assert.NotEqual(before, bar.localPosition);
			// The bar ends up 0.2 from (0, 0.4, 0), so it moves on a circle of radius 0.2.
			Assert.Equal(0.2f, (bar.localPosition - new Vector3(0, 0.4f, 0)).magnitude, 3);
		}

		[Fact]
		public void ArrowsBobAndTheBalloonTagStaysUpright() {
			Game game = new Game();
			Transform up = Game.Find("ParkArrow").transform;
			Transform side = Game.Find("ParkArrowSide").transform;
			Transform depth = Game.Find("Outdoor3/DepthButton/Arrow").transform;
			Vector3 up0 = up.localPosition, side0 = side.localPosition, depth0 = depth.localPosition;
			// The balloons are turned 90° about y so the tag's upright world rotation is tested
			// against a turned parent.
			Game.Find("Balloons").transform.rotation = Quaternion.Euler(0, 90, 0);
			game.Do("wait 0.13");
			// Each arrow must have moved, but along one axis only and within a band: up around y =
			// 2.5 ± 0.2, side around x = 1.5 ± 0.2, depth around z = 0 ± 0.1.
			Assert.True(Mathf.Abs(up.localPosition.y - up0.y) > 0.05f && Mathf.Abs(up.localPosition.y - 2.5f) <= 0.2f);
			Assert.Equal(up0.x, up.localPosition.x);
			Assert.True(Mathf.Abs(side.localPosition.x - side0.x) > 0.05f && Mathf.Abs(side.localPosition.x - 1.5f) <= 0.2f);
			Assert.Equal(side0.y, side.localPosition.y);
			Assert.True(Mathf.Abs(depth.localPosition.z - depth0.z) > 0.02f && Mathf.Abs(depth.localPosition.z) <= 0.1f);
			Assert.True(Quaternion.Angle(Game.Find("BalloonsTag").transform.rotation, Quaternion.identity) < 1, "the tag keeps upright");
		}

		[Fact]
		public void GachaponBoxIsOnOnlyWhileIndoor5IsCurrent() {
			Game game = new Game();
			game.GoInsideRoom5();
			BoxCollider box = Game.Get<BoxCollider>("Gachapon");
			Assert.True(box.enabled);
			// Leaving the room turns the gachapon's box off, so a tap logs nothing and all 3 balls
			// stay.
			game.Do("tap Indoor5/DepthButton");
			Assert.False(box.enabled);
			Assert.Empty(game.Do("tap Gachapon"));
			Assert.Equal(3, Game.Find("Gachapon/Balls").transform.childCount);
			// Once its watcher is destroyed, the box is left as it is.
			Object.Destroy(Game.Get<DeactivateCollidersOnLocationChange>("Indoor5"));
			// With the watcher destroyed, going back inside leaves the box off.
			game.Do("wait 2", "tap Outdoor5/DepthButton", "wait 2.5");
			Assert.False(box.enabled);
		}

		[Fact]
		public void RoomAudioFadesOutOnExitAndInOnEnter() {
			Game game = new Game();
			AudioSource fountain = Game.Get<AudioSource>("FountainAudio");
			Assert.Equal(1f, fountain.volume, 2);
			game.Do("press right", "wait 1.2", "press right");
			// The loop polls every 0.05 s, at most 40 times (2 s), until the volume leaves 1, so
			// the next check catches it partway through the fade.
			for (int i = 0; i < 40 && fountain.volume == 1f; i++) {
				game.Do("wait 0.05");
			}
			Assert.InRange(fountain.volume, 0.01f, 0.99f);
			game.Do("wait 0.6");
			Assert.Equal(0f, fountain.volume, 2);
			// Within 1.2 s of returning, the volume is back at 1.
			game.Do("press left", "wait 1.2");
			Assert.Equal(1f, fountain.volume, 2);
		}
	}
}
