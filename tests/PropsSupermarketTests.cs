/*
 * Tests the supermarket goods and fittings through the scene commands. Supermarket walks two rooms
 * left and enters room 1; the litter test instead goes back and forth between outdoor rooms 3 and
 * 4. Helpers read world positions (At), compare them within a tolerance (Near), and fetch an
 * InteractableStorable (Good). The tests check slot positions, stored flags, door leaf angles, and
 * the Sound lines that drags and drops log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// Drag and drop, doors, shelves, scale, barcode reader, freezer and
	/// litter, in the supermarket inside room 1 and outside room 4.
	/// </summary>
	public class PropsSupermarketTests {

		/// <summary>
		/// From room 3 outdoors to the inside of room 1 (the offer shows there; touch still works).
		/// </summary>
		static Game Supermarket() {
			Game game = new Game();
			// The waits let each room change and the entry into room 1 finish before the test
			// sends its first command.
			game.Do("press left", "wait 1.2", "press left", "wait 1.2", "tap Outdoor1/DepthButton", "wait 2");
			return game;
		}

		static Vector3 At(string name) {
			return Game.Find(name).transform.position;
		}

		/// <summary>
		/// Distance must be strictly below the tolerance, which is 0.05 by default; the message
		/// prints both vectors.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) {
			Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);
		}

		static InteractableStorable Good(string name) {
			return Game.Get<InteractableStorable>(name);
		}

		[Fact]
		public void DraggedItemFollowsTheFingerInsideTheBoxAndGoesHome() {
			Game game = Supermarket();
			float cameraX = Camera.main.transform.position.x;
			// A drag to the screen's corner gives just a drag and a drop, and leaves the melon
			// within the play box: x at camera x − 4.5 ± 0.1, y between 3.3 and 3.6.
			var lines = game.Do("drag Melon 0,1080");
			Assert.Equal(new[] { "Sound OnDrag", "Sound OnDrop" }, lines.Where(l => l.StartsWith("Sound")));
			Assert.InRange(At("Melon").x, cameraX - 4.6f, cameraX - 4.4f);
			Assert.InRange(At("Melon").y, 3.3f, 3.6f);
			Vector3 home = At("Apple");
			// A dropped apple stays more than 1 unit from home at first, then is back within 0.05
			// of it after 0.5 s.
			game.Do("drag Apple 960,300");
			Assert.True(Vector3.Distance(home, At("Apple")) > 1);
			game.Do("wait 0.5");
			Near(home, At("Apple"));
		}

		[Fact]
		public void DoorOpensItsShelfAndClosesIt() {
			Game game = Supermarket();
			Assert.False(Game.Find("CupboardShelf").activeSelf);
			Assert.Contains("Sound OpenDoor", game.Do("tap CupboardDoor", "wait 0.5"));
			Assert.True(Game.Get<Door>("CupboardDoor").isDoorOpen);
			Assert.True(Game.Find("CupboardShelf").activeSelf);
			// The hinged leaf sits at 100° open and 0° closed, compared to whole degrees.
			Assert.Equal(100, Game.Find("CupboardLeaf").transform.localEulerAngles.y, 0);
			Assert.Contains("Sound CloseDoor", game.Do("tap CupboardDoor", "wait 0.5"));
			Assert.False(Game.Find("CupboardShelf").activeSelf);
			Assert.Equal(0, Game.Find("CupboardLeaf").transform.localEulerAngles.y, 0);
			float closed = Game.Find("FridgeLeftPanel").transform.localPosition.x;
			game.Do("tap FridgeLeftDoor", "wait 0.5");
			// The sliding panel moves +0.9 in local x to open.
			Assert.Equal(closed + 0.9f, Game.Find("FridgeLeftPanel").transform.localPosition.x, 2);
			Assert.True(Game.Find("FridgeLeftShelf").activeSelf);
			// Forced shut, the sliding panel goes back too.
			game.Do("call FridgeLeftDoor SlidingDoor.ForceCloseDoor", "wait 0.5");
			Assert.Equal(closed, Game.Find("FridgeLeftPanel").transform.localPosition.x, 2);
			Assert.False(Game.Find("FridgeLeftShelf").activeSelf);
		}

		[Fact]
		public void GoodsBehindAClosedDoorCannotBeDragged() {
			Game game = Supermarket();
			Vector3 cereal = At("Cereal");
			// The cereal, behind the shut cupboard, logs no drag, keeps its exact position, and
			// stays stored.
			Assert.DoesNotContain("Sound OnDrag", game.Do("drag Cereal 960,300"));
			Assert.Equal(cereal, At("Cereal"));
			Assert.True(Good("Cereal").IsStored);
			// The fridge's halves: one open only while the other is shut.
			game.Do("tap FridgeLeftDoor", "tap FridgeRightDoor", "wait 0.5");
			Assert.DoesNotContain("Sound OnDrag", game.Do("drag Milk 960,300"));
			Assert.True(Good("Milk").IsStored);
			game.Do("tap FridgeRightDoor", "wait 0.5");
			Assert.Contains("Sound OnDrag", game.Do("drag Milk 960,300"));
			Assert.False(Good("Milk").IsStored);
		}

		[Fact]
		public void ShelfStoresGoodsInFreeSlotsOfTheirSize() {
			Game game = Supermarket();
			// Soup and Beans already fill Small0 and Small1, so the dropped Tuna takes Small2, the
			// next free slot.
			Assert.Equal(Game.Get<ReceiverStorable>("Shelf"), Good("Soup").receiverOwner);
			Near(At("Shelf/Small0"), At("Soup"));
			Near(At("Shelf/Small1"), At("Beans"));
			Assert.True(Good("Yogurt").IsStored);
			game.Do("drag Tuna Shelf", "wait 0.5");
			Assert.True(Good("Tuna").IsStored);
			Near(At("Shelf/Small2"), At("Tuna"));
		}

		[Fact]
		public void ShelfRefusesOtherSizesAndWhenFullAndTakingOneOutFreesItsSlot() {
			Game game = Supermarket();
			Vector3 rice = At("Rice");
			// Taking Soup out frees Small0.
			game.Do("drag Soup 960,300");
			Assert.False(Good("Soup").IsStored);
			// Beans is still there: a medium item doesn't mix with small ones.
			game.Do("drag Rice Shelf", "wait 0.6");
			Assert.False(Good("Rice").IsStored);
			Near(rice, At("Rice"));
			// The freed Small0 takes Peas, and Tuna goes to Small2; with all three small slots
			// full, Soup is then refused.
			game.Do("drag Peas Shelf", "drag Tuna Shelf", "wait 0.5");
			Near(At("Shelf/Small0"), At("Peas"));
			Near(At("Shelf/Small2"), At("Tuna"));
			game.Do("drag Soup Shelf", "wait 0.5");
			Assert.False(Good("Soup").IsStored);
		}

		[Fact]
		public void ScaleTurnsItsNeedleByWeightAndBack() {
			Game game = Supermarket();
			Transform needle = Game.Find("Scale/ScaleNeedle").transform;
			Quaternion empty = needle.localRotation;
			var lines = game.Do("tap CupboardDoor", "drag Cereal Scale", "wait 0.8");
			Assert.Contains("Sound onScale", lines);
			Assert.True(Good("Cereal").IsStored);
			// Cereal turns the needle by 180 × 0.4 = 72° about z from the empty position, within
			// 1°, and lowers the tray to −0.07.
			Assert.True(Quaternion.Angle(empty * Quaternion.Euler(0, 0, 180 * 0.4f), needle.localRotation) < 1);
			Assert.Equal(-0.07f, Game.Find("Scale/ScaleTray").transform.localPosition.y, 2);
			// Taking the cereal off returns both the needle and the tray.
			game.Do("drag Cereal 960,300", "wait 1");
			Assert.True(Quaternion.Angle(empty, needle.localRotation) < 1);
			Assert.Equal(0, Game.Find("Scale/ScaleTray").transform.localPosition.y, 2);
		}

		[Fact]
		public void BarcodeReaderShowsAnotherPriceForEachWeightedItem() {
			Game game = Supermarket();
			string[] tags = { "BarcodeReader/PriceTag1", "BarcodeReader/PriceTag2", "BarcodeReader/PriceTag3" };
			string shown = null;
			foreach (string good in new[] { "Tuna", "Peas", "Rice" }) {
				// Each weighed good must log the reader sound exactly once and show exactly one
				// tag, different from the tag before; the apple logs no reader sound.
				Assert.Single(game.Do("drag " + good + " BarcodeReader"), "Sound barcodeReader");
				string tag = Assert.Single(tags, t => Game.Find(t).activeSelf);
				Assert.NotEqual(shown, tag);
				shown = tag;
			}
			Assert.DoesNotContain("Sound barcodeReader", game.Do("drag Apple BarcodeReader"));
		}

		[Fact]
		public void FreezerPushesDroppedItemsAway() {
			Game game = Supermarket();
			game.Do("drag Melon Freezer");
			Vector3 dropped = At("Melon");
			game.Do("wait 1");
			// One second after the drop, the melon must lie at least 1 unit lower in z.
			Assert.True(At("Melon").z < dropped.z - 1, "Melon at " + At("Melon") + " after its drop at " + dropped);
		}

		[Fact]
		public void LitterComesBackAfterDisposalAndFreesItsSpot() {
			Game game = new Game();
			string[] pieces = { "Litter", "Wrapper" };
			Vector3[] starts = pieces.Select(At).ToArray();
			Vector3[] spots = { At("LitterSpot1"), At("LitterSpot2") };
			string spawned = null;
			// Back and forth between rooms 3 and 4 until litter lies on a spot in room 4 (1 in 4).
			System.Action trips = () => {
				// The trips stop at 8 round trips, or earlier once an active piece lies within 0.1
				// of a spot.
				for (int i = 0; i < 8 && spawned == null; i++) {
					game.Do("press left", "wait 1.2", "press right", "wait 1.2");
					spawned = pieces.FirstOrDefault(p => Game.Find(p).activeSelf && spots.Any(s => Vector3.Distance(s, At(p)) < 0.1f));
				}
			};
			game.Do("press right", "wait 1.2");
			trips();
			Assert.NotNull(spawned);
			string piece = spawned;
			Vector3 lying = At(piece);
			// One piece at a time: while it lies there, room changes put no other.
			for (int i = 0; i < 3; i++) {
				game.Do("press left", "wait 1.2", "press right", "wait 1.2");
			}
			// While the piece lies on its spot, three more trips neither move it nor show the
			// other piece.
			Assert.Equal(lying, At(piece));
			Assert.Single(pieces, p => Game.Find(p).activeSelf);
			game.Do("call " + piece + " InteractableDisposable.Dispose");
			Assert.False(Game.Find(piece).activeSelf);
			// Disposed, the piece hides, then reappears after 1.5 s near its own start position.
			game.Do("wait 1.5");
			Assert.True(Game.Find(piece).activeSelf);
			Near(starts[System.Array.IndexOf(pieces, piece)], At(piece));
			spawned = null;
			trips();
			Assert.NotNull(spawned);
			// A destroyed dispatcher puts no more litter out.
			game.Do("call " + spawned + " InteractableDisposable.Dispose", "wait 1.5");
			Object.Destroy(Game.Get<LocationGarbageDispatcher>("LitterDispatcher"));
			spawned = null;
			trips();
			// With the dispatcher destroyed, 8 trips show no litter on a spot.
			Assert.Null(spawned);
		}
	}
}
