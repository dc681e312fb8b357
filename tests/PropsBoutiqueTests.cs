/*
 * Tests the boutique props by sending the scene's own text commands. Each test builds a fresh Game
 * and walks to the props: Boutique enters room 2, and the vending machine tests walk two rooms
 * left to outdoor room 1. The tests then tap, drag and wait, and check which objects are active,
 * how they are parented, how many members each cluster holds, and the "Sound …" and "Particles …"
 * lines that Game.Do gathers. Results depend on the waits being long enough for animations, so
 * shortening a wait can change an outcome.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>
	/// The bag, the clothes rack, the vending machine, the ATM and the cash register, in
	/// the boutique inside room 2 and outside room 1.
	/// </summary>
	public class PropsBoutiqueTests {

		/// <summary>
		/// The constructor has already pressed play and waited out the intro in room 3 outdoors, so
		/// one "press left" reaches room 2 and its depth button goes inside; the waits let each
		/// camera move finish.
		/// </summary>
		static Game Boutique() {
			Game game = new Game();
			game.Do("press left", "wait 1.5", "tap Outdoor2/DepthButton", "wait 2");
			return game;
		}

		/// <summary>
		/// Prefixing Indoor2/ resolves the boutique's object rather than a same-named one
		/// elsewhere; Game.Find asserts the object exists, but GetComponent can still give null.
		/// </summary>
		static T In<T>(string name) {
			return Game.Get<T>("Indoor2/" + name);
		}

		/// <summary>
		/// Loose items of the room hang here; comparing an item's parent against it tells a free
		/// item from one held by a rack or bag.
		/// </summary>
		static Transform RoomItems {
			get { return Game.Find("Indoor2/Interactables").transform; }
		}

		/// <summary>
		/// The item was dropped over the rack (and lies at its foot).
		/// </summary>
		static void Below(ReceiverCluster rack, InteractableCluster item) {
			// Only x is checked, within 0.3 either side: a rack at x = 2 accepts an item anywhere
			// from 1.7 to 2.3, whatever its y and z.
			Assert.InRange(item.transform.position.x, rack.transform.position.x - 0.3f, rack.transform.position.x + 0.3f);
		}

		[Fact]
		public void BagSwallowsThreeCollectablesAndSpillsThemWhenTapped() {
			Game game = Boutique();
			InteractableCluster bag = In<InteractableCluster>("Bag");
			// The bag is taken off its rack first; the two asserts below confirm it left the
			// cluster and is active before anything is dropped on it.
			game.Do("drag Indoor2/BagRack/RackTouch 850,330");
			ReceiverCollector collector = bag.GetComponentInChildren<ReceiverCollector>();
			Assert.False(bag.IsInCluster);
			Assert.True(bag.gameObject.activeSelf);
			GameObject[] items = new[] { "Scarf", "Sunglasses", "Purse" }.Select(name => Game.Find("Indoor2/" + name)).ToArray();
			// Every item gives the store sound, but only the third (i == 2) adds the bag-full
			// sound, so the bag fills at three.
			for (int i = 0; i < items.Length; i++) {
				var lines = game.Do("drag Indoor2/" + items[i].name + " Indoor2/Bag", "wait 2");
				Assert.Contains("Sound onStoreOnBag", lines);
				Assert.Equal(i == 2, lines.Contains("Sound onBagFull"));
				Assert.False(items[i].activeSelf, items[i].name + " vanishes in the bag");
			}
			Assert.True(collector.fullView.activeSelf);
			Assert.False(collector.emptyView.activeSelf);

			// Spilling the full bag puts out smoke, reactivates each item under RoomItems, and
			// sends the bag back to its rack hidden, leaving the rack one member.
			var spill = game.Do("tap Indoor2/Bag", "wait 0.5");
			Assert.Contains(spill, line => line.StartsWith("Particles smoke"));
			Assert.Contains("Sound onOpenBag", spill);
			foreach (GameObject item in items) {
				Assert.True(item.activeSelf, item.name + " is back");
				Assert.Equal(RoomItems, item.transform.parent);
			}
			Assert.True(bag.IsInCluster);
			Assert.False(bag.gameObject.activeSelf);
			Assert.Equal(1, Game.Get<ReceiverCluster>("Indoor2/BagRack/Rack").ActualClusterMembers);
			Assert.True(collector.emptyView.activeSelf);

			// A bag placed in the room with no rack, tapped empty, goes without a fault.
			GameObject holder = new GameObject("Holder");
			// The holder stays inactive while the bag's parts are added, so its components wake
			// only after the tap gesture and both views exist.
			holder.SetActive(false);
			holder.transform.SetParent(RoomItems, false);
			Interactable roomBag = Scene.MakeItem("RoomBag", holder.transform, new Vector3(0.4f, 0, -9.3f), new Vector3(0.6f, 0.6f, 0.35f));
			roomBag.touchDetector.gameObject.AddComponent<TouchScript.Gestures.TapGesture>();
			ReceiverCollector roomCollector = roomBag.gameObject.AddComponent<ReceiverCollector>();
			roomCollector.emptyView = new GameObject("RoomBagEmpty");
			roomCollector.fullView = new GameObject("RoomBagFull");
			holder.SetActive(true);
			// The wait gives the new objects a frame first; the bag has no rack, and Do also fails
			// on any logged Exception line.
			Assert.Contains(game.Do("wait 0.1", "tap RoomBag", "wait 0.5"), line => line.StartsWith("Particles smoke"));
		}

		[Fact]
		public void BagRefusesOtherItemsAndAFourthCollectable() {
			Game game = Boutique();
			// A fourth collectable, built like the scene's three (its parts before it wakes).
			GameObject holder = new GameObject("Holder");
			holder.SetActive(false);
			holder.transform.SetParent(RoomItems, false);
			// The belt is built with the collectable type, like the scene's three, so it is
			// refused for fullness and not for its kind.
			Interactable belt = Scene.MakeItem("Belt", holder.transform, new Vector3(0.4f, 0, -9.3f), new Vector3(0.35f, 0.3f, 0.3f), typeof(InteractableCollectable));
			holder.SetActive(true);
			// Opening the door lets one item off the clothes rack, and the bag comes off its own
			// rack, so both are loose before the drops.
			game.Do("wait 0.1", "tap Indoor2/RackDoor", "wait 0.6", "drag Indoor2/ClothesRack/RackTouch 1100,330",
				"drag Indoor2/BagRack/RackTouch 850,330");
			// The bag's view is the parent an item would sit under if it were stored, so each
			// refusal checks that it did not end up there.
			Transform bagView = In<Interactable>("Bag").view.transform;

			// The dress is not a collectable: the drop gives only the plain drop sound and leaves
			// the dress active.
			var lines = game.Do("drag Indoor2/Dress Indoor2/Bag", "wait 1");
			Assert.Contains("Sound OnDrop", lines);
			Assert.DoesNotContain("Sound onStoreOnBag", lines);
			Assert.True(Game.Find("Indoor2/Dress").activeSelf);
			Assert.NotEqual(bagView, Game.Find("Indoor2/Dress").transform.parent);

			foreach (string item in new[] { "Scarf", "Sunglasses", "Purse" }) {
				game.Do("drag Indoor2/" + item + " Indoor2/Bag", "wait 2");
			}
			// The three collectables fill the bag first, so the belt is refused only because the
			// bag is full.
			lines = game.Do("drag Belt Indoor2/Bag", "wait 2");
			Assert.Contains("Sound OnDrop", lines);
			Assert.DoesNotContain("Sound onStoreOnBag", lines);
			Assert.True(belt.gameObject.activeSelf, "a full bag takes nothing more");
			Assert.NotEqual(bagView, belt.transform.parent);
		}

		[Fact]
		public void ClothesRackGivesOneItemAtATimeOnlyWithItsDoorOpen() {
			Game game = Boutique();
			ClothesRack rack = In<ClothesRack>("ClothesRack/Rack");
			InteractableCluster dress = In<InteractableCluster>("Dress");
			InteractableCluster shirt = In<InteractableCluster>("Shirt");
			// With the door shut a drag on the rack logs nothing at all, and the rack keeps all 3
			// members.
			Assert.Empty(game.Do("drag Indoor2/ClothesRack/RackTouch 850,330"));
			Assert.True(dress.IsInCluster);
			Assert.Equal(3, rack.ActualClusterMembers);

			Assert.Contains("Sound OpenDoor", game.Do("tap Indoor2/RackDoor", "wait 0.6"));
			Vector3 hanging = dress.transform.position;
			// One drag frees only the dress, carries it more than 1 unit from where it hung, and
			// drops the count from 3 to 2.
			Assert.Contains("Sound OnDrag", game.Do("drag Indoor2/ClothesRack/RackTouch 850,330"));
			Assert.False(dress.IsInCluster);
			Assert.True(shirt.IsInCluster, "one item per drag");
			Assert.Equal(RoomItems, dress.transform.parent);
			Assert.True(Vector3.Distance(hanging, dress.transform.position) > 1, "the dress follows the finger");
			Assert.Equal(2, rack.ActualClusterMembers);
			// A second drag at another point takes the shirt, leaving 1.
			game.Do("drag Indoor2/ClothesRack/RackTouch 850,400");
			Assert.False(shirt.IsInCluster);
			Assert.Equal(1, rack.ActualClusterMembers);

			// Dropping the dress back reparents it to the ClusterGroup and raises the count to 2.
			game.Do("drag Indoor2/Dress Indoor2/ClothesRack/Rack", "wait 0.5");
			Assert.True(dress.IsInCluster);
			Assert.Equal(rack.ClusterGroup, dress.transform.parent);
			Assert.Equal(2, rack.ActualClusterMembers);
		}

		[Fact]
		public void RacksTakeBackOnlyTheirOwnItemsAndNotBehindAClosedDoor() {
			Game game = Boutique();
			ClothesRack rack = In<ClothesRack>("ClothesRack/Rack");
			ReceiverCluster bagRack = In<ReceiverCluster>("BagRack/Rack");
			InteractableCluster dress = In<InteractableCluster>("Dress");
			InteractableCluster bag = In<InteractableCluster>("Bag");
			game.Do("tap Indoor2/RackDoor", "wait 0.6", "drag Indoor2/ClothesRack/RackTouch 1100,330",
				"drag Indoor2/BagRack/RackTouch 850,330");
			Assert.Equal(0, bagRack.ActualClusterMembers);

			// The door is closed again after one item has left, so the rack holds 2 when the next
			// drop arrives.
			Assert.Contains("Sound CloseDoor", game.Do("tap Indoor2/RackDoor", "wait 0.5"));
			game.Do("drag Indoor2/Dress Indoor2/ClothesRack/Rack", "wait 0.5");
			Assert.False(dress.IsInCluster, "a closed door refuses the drop");
			Below(rack, dress);
			// Behind the shut door the rack neither takes the dress back nor gives an item out.
			Assert.Empty(game.Do("drag Indoor2/ClothesRack/RackTouch 850,400"));
			Assert.Equal(2, rack.ActualClusterMembers);

			// With the door open again, each rack still refuses the other's item, and the bag goes
			// back only onto the bag rack, which hides it.
			game.Do("tap Indoor2/RackDoor", "wait 0.6", "drag Indoor2/Dress Indoor2/BagRack/Rack", "wait 0.5");
			Assert.False(dress.IsInCluster, "the dress is not the bag rack's");
			Below(bagRack, dress);
			game.Do("drag Indoor2/Bag Indoor2/ClothesRack/Rack", "wait 0.5");
			Assert.False(bag.IsInCluster, "the bag is not the clothes rack's");
			Below(rack, bag);
			Assert.Equal(2, rack.ActualClusterMembers);
			game.Do("drag Indoor2/Bag Indoor2/BagRack/Rack", "wait 0.5");
			Assert.True(bag.IsInCluster);
			Assert.False(bag.gameObject.activeSelf, "the bag rack hides its members");
			Assert.Equal(1, bagRack.ActualClusterMembers);
		}

		[Fact]
		public void VendingMachineDropsABottleOnTapThatOneDragTakesOut() {
			Game game = new Game();
			game.Do("press left", "wait 1.5", "press left", "wait 1.5");
			InteractableCluster bottle0 = Game.Get<InteractableCluster>("Bottle0");
			GameObject rotated = Game.Find("RotatedBottle");
			// Before any tap, nothing is waiting in the machine, so a drag logs nothing.
			Assert.Empty(game.Do("drag Outdoor1/VendingMachine 700,300"));
			Assert.True(bottle0.IsInCluster);

			// The hit sound comes at once, but the drop sound only within the next half second,
			// when RotatedBottle appears.
			var lines = game.Do("tap Outdoor1/VendingMachine");
			Assert.Contains("Sound vendingMachineHit", lines);
			Assert.DoesNotContain("Sound vendingMachineDrop", lines);
			Assert.Contains("Sound vendingMachineDrop", game.Do("wait 0.5"));
			Assert.True(rotated.activeSelf);
			// A second tap while a bottle is waiting logs nothing.
			Assert.Empty(game.Do("wait 0.5", "tap Outdoor1/VendingMachine", "wait 0.7"));

			// One drag takes Bottle0 out and hides RotatedBottle; a second drag finds nothing, so
			// Bottle1 stays.
			Assert.Contains("Sound OnDrag", game.Do("drag Outdoor1/VendingMachine 700,300"));
			Assert.False(bottle0.IsInCluster);
			Assert.True(bottle0.gameObject.activeSelf);
			Assert.False(rotated.activeSelf);
			Assert.Empty(game.Do("drag Outdoor1/VendingMachine 700,350"));
			Assert.True(Game.Get<InteractableCluster>("Bottle1").IsInCluster, "one bottle per tap");
		}

		[Fact]
		public void VendingMachineDisplayCountsDownAndRunsDry() {
			Game game = new Game();
			game.Do("press left", "wait 1.5", "press left", "wait 1.5");
			GameObject[] display = Enumerable.Range(0, 3).Select(i => Game.Find("DisplayBottle" + i)).ToArray();
			Assert.All(display, bottle => Assert.True(bottle.activeSelf));
			// After the taken-th tap, the display bottles with an index below taken are off: for
			// taken = 2, bottles 0 and 1 are off and bottle 2 is on.
			for (int taken = 1; taken <= 3; taken++) {
				game.Do("tap Outdoor1/VendingMachine", "wait 1");
				for (int i = 0; i < 3; i++) {
					Assert.Equal(i >= taken, display[i].activeSelf);
				}
				// Each bottle is dragged to x = 500 + 150 × taken, that is 650, 800 and 950, so
				// the three land apart.
				game.Do("drag Outdoor1/VendingMachine " + (500 + 150 * taken) + ",300");
			}
			// After three bottles the receiver is empty, and a tap neither logs anything nor shows
			// a bottle.
			Assert.Equal(0, Game.Get<ReceiverCluster>("Outdoor1/VendingMachine/Receiver").ActualClusterMembers);
			Assert.Empty(game.Do("tap Outdoor1/VendingMachine", "wait 1"));
			Assert.False(Game.Find("RotatedBottle").activeSelf);
		}

		[Fact]
		public void BillFromTheAtmPaysAtTheRegisterAndTheCashierThanks() {
			Game game = Boutique();
			Character grandpa = Game.Get<Character>("Grandpa");
			GameObject bill = Game.Find("Indoor2/ATM/Bills/Bill2");
			Transform drawer = Game.Find("Indoor2/CashRegister/Drawer").transform;
			// Grandpa is brought from the dock onto the register and captured there before any
			// payment.
			Assert.Contains("Sound OnCharacterCaptured", game.Do("tap DockSlider", "wait 1", "drag ButtonGrandpa Indoor2/CashRegister", "wait 0.5"));
			Assert.True(grandpa.IsCaptured);

			// The ATM puts out Bill2; a tap 0.2 s later logs nothing and leaves Bill1 hidden.
			Assert.Contains("Sound onTapOnAtm", game.Do("tap Indoor2/ATM", "wait 0.7"));
			Assert.True(bill.activeSelf);
			Assert.Empty(game.Do("tap Indoor2/ATM", "wait 0.2"));
			Assert.False(Game.Find("Indoor2/ATM/Bills/Bill1").activeSelf, "one bill at a time");

			// Only lines naming CashRegister or ending in OnSuccess are kept, and they must be
			// exactly success, open and close, in that order.
			var lines = game.Do("drag Indoor2/ATM/Bills/Bill2 Indoor2/CashRegister", "wait 1");
			Assert.Equal(new[] { "Sound OnSuccess", "Sound openCashRegister", "Sound closeCashRegister" },
				lines.Where(l => l.Contains("CashRegister") || l.EndsWith("OnSuccess")));
			Assert.True(grandpa.CharacterAnimation.thankYou.activeSelf);
			// The paid bill returns under the ATM's Bills, hidden, so it can be given out again.
			Assert.Equal(Game.Find("Indoor2/ATM/Bills").transform, bill.transform.parent);
			Assert.False(bill.activeSelf);

			// While grandpa is captured the drawer does not answer a tap; once he is dragged out
			// it opens to z −0.5 and closes to −0.05, each to two decimals.
			Assert.Empty(game.Do("tap Indoor2/CashRegister/DrawerTouch", "wait 0.5"));
			game.Do("drag Indoor2/CashRegister/CaptureTouch 900,450", "wait 0.5");
			Assert.False(grandpa.IsCaptured);
			Assert.Contains("Sound openCashRegister", game.Do("tap Indoor2/CashRegister/DrawerTouch", "wait 0.5"));
			Assert.Equal(-0.5f, drawer.localPosition.z, 2);
			Assert.Contains("Sound closeCashRegister", game.Do("tap Indoor2/CashRegister/DrawerTouch", "wait 0.5"));
			Assert.Equal(-0.05f, drawer.localPosition.z, 2);
		}

		[Fact]
		public void AtmShowsEmptyWhenNoBillIsLeftAndRegisterTakesOnlyMoney() {
			Game game = Boutique();
			GameObject empty = Game.Find("Indoor2/ATM/EmptyView");
			Assert.False(empty.activeSelf);
			// Bill2 is taken first; EmptyView shows only after Bill1, the last bill, is taken, and
			// then a tap logs nothing.
			game.Do("tap Indoor2/ATM", "wait 0.7", "drag Indoor2/ATM/Bills/Bill2 700,300");
			Assert.False(empty.activeSelf);
			Assert.Contains("Sound onTapOnAtm", game.Do("tap Indoor2/ATM", "wait 0.7"));
			game.Do("drag Indoor2/ATM/Bills/Bill1 1100,300");
			Assert.True(empty.activeSelf);
			Assert.Empty(game.Do("tap Indoor2/ATM", "wait 0.7"));

			// The register refuses a scarf with a plain drop; paying Bill1 restores the ATM, which
			// hides EmptyView and answers taps again.
			var lines = game.Do("drag Indoor2/Scarf Indoor2/CashRegister", "wait 0.5");
			Assert.Contains("Sound OnDrop", lines);
			Assert.DoesNotContain("Sound OnSuccess", lines);
			Assert.Contains("Sound OnSuccess", game.Do("drag Bill1 Indoor2/CashRegister", "wait 1"));
			Assert.False(empty.activeSelf);
			Assert.Contains("Sound onTapOnAtm", game.Do("tap Indoor2/ATM", "wait 0.7"));
		}
	}
}
