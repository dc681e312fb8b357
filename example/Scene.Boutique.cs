using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	/// <summary>
	/// The boutique inside room 2 (the clothes rack behind its door, the bag rack with the bag and
	/// three collectables, the ATM with two bills and the cash register) and the vending machine
	/// outside room 1.
	/// </summary>
	public static partial class Scene {

		static void BuildBoutique() {
			Transform boutique = Indoor[2].transform;
			Transform items = boutique.Find("Interactables");

			// The clothes rack: drags on the hanging clothes take one out; drops on its box put the
			// item back into its row while the door is open. The closed door's tap area covers the
			// rack; open, it moves aside.
			GameObject wardrobe = Make("ClothesRack", boutique, new Vector3(-3.2f, 0, -7.5f));
			ClothesRack rack = Make<ClothesRack>("Rack", wardrobe.transform, Vector3.zero, typeof(ClothesRack));
			Box(rack.gameObject, new Vector3(1.6f, 2, 0.6f), ReceiverLayer).center = new Vector3(0, 1, 0);
			rack.ClusterGroup = Make("Clothes", rack.transform, Vector3.zero).transform;
			rack.MaxClusterMembers = 3;
			rack.FirstMemberLocalPosition = new Vector3(-0.5f, 1.1f, 0);
			rack.SeparationBetweenMembersInX = 0.5f;
			string[] clothes = { "Dress", "Shirt", "Skirt" };
			for (int i = 0; i < clothes.Length; i++) {
				MakeItem(clothes[i], rack.ClusterGroup, Vector3.zero, new Vector3(0.4f, 0.8f, 0.2f), typeof(InteractableCluster));
			}
			TouchArea("RackTouch", wardrobe.transform, new Vector3(0, 1.55f, -0.4f), new Vector2(1.5f, 0.9f), typeof(TransformGesture))
				.AddComponent<DragAndDropFromDressRack>().clothesRack = rack;
			Door door = TouchArea("RackDoor", wardrobe.transform, Vector3.zero, new Vector2(1.6f, 1.8f), typeof(TapGesture)).AddComponent<Door>();
			door.DoorTransform = Make("DoorView", wardrobe.transform, new Vector3(-0.8f, 0, -0.35f)).transform;
			door.DoorOpenedAngle = new Vector3(0, -100, 0);
			door.DetectorsActivatedWhenOpened = new GameObject[0];
			door.ColliderPositionClosed = new Vector3(0, 1.2f, -0.5f);
			door.ColliderScaleClosed = Vector3.one;
			door.ColliderPositionOpen = new Vector3(-0.95f, 1.2f, -0.5f);
			door.ColliderScaleOpen = new Vector3(0.2f, 1, 1);
			rack.ownerDoors = new[] { door };

			// The bag rack holds one bag, hidden (the rack shows its own bags); a drag on it takes
			// the bag out. The bag swallows three collectables and spills them when tapped.
			GameObject bagRack = Make("BagRack", boutique, new Vector3(-1.5f, 0, -7.5f));
			ReceiverCluster bags = Make<ReceiverCluster>("Rack", bagRack.transform, Vector3.zero, typeof(ReceiverCluster));
			Box(bags.gameObject, new Vector3(1, 1.6f, 0.5f), ReceiverLayer).center = new Vector3(0, 0.8f, 0);
			bags.ClusterGroup = Make("Bags", bags.transform, Vector3.zero).transform;
			bags.SpawnPoint = Make("BagSpawn", bagRack.transform, new Vector3(0, 0.6f, -0.6f)).transform;
			bags.MaxClusterMembers = 1;
			bags.FirstMemberLocalPosition = new Vector3(0, 0.8f, 0);
			bags.HideMembers = true;
			bags.ownerDoors = new Door[0];
			TouchArea("RackTouch", bagRack.transform, new Vector3(0, 1, -0.35f), new Vector2(0.9f, 1.2f), typeof(TransformGesture))
				.AddComponent<DragAndDropFromCluster>();
			Interactable bag = MakeItem("Bag", bags.ClusterGroup, Vector3.zero, new Vector3(0.6f, 0.6f, 0.35f), typeof(InteractableCluster));
			bag.touchDetector.gameObject.AddComponent<TapGesture>();
			GameObject bagReceiver = Make("BagReceiver", bag.transform, Vector3.zero);
			Box(bagReceiver, new Vector3(0.7f, 0.8f, 0.5f), ReceiverLayer).center = new Vector3(0, 0.4f, 0);
			ReceiverCollector collector = bagReceiver.AddComponent<ReceiverCollector>();
			collector.emptyView = Make("EmptyView", bag.view.transform, Vector3.zero);
			collector.fullView = Make("FullView", bag.view.transform, Vector3.zero);
			string[] collectables = { "Scarf", "Sunglasses", "Purse" };
			for (int i = 0; i < collectables.Length; i++) {
				MakeItem(collectables[i], items, new Vector3(-3.6f + 0.8f * i, 0, -9.3f), new Vector3(0.35f, 0.3f, 0.3f), typeof(InteractableCollectable));
			}
			items.Find("Scarf").gameObject.AddComponent<ChangeTransformOnDrag>().RotationOnEndDrag = new Vector3(0, 30, 0);

			// The ATM: a tap slides out its last hidden bill; the bill goes back in from the register.
			ATM atm = Make<ATM>("ATM", boutique, new Vector3(1.8f, 0, -7.5f), typeof(ATM));
			TouchArea("TouchArea", atm.transform, new Vector3(0, 1.6f, -0.45f), new Vector2(0.8f, 0.6f), typeof(TapGesture));
			atm.emptyATMView = Make("EmptyView", atm.transform, Vector3.zero);
			atm.billGroup = Make("Bills", atm.transform, new Vector3(0, 1, -0.4f)).transform;
			for (int i = 1; i <= 2; i++) {
				Interactable bill = MakeItem("Bill" + i, atm.billGroup, Vector3.zero, new Vector3(0.4f, 0.05f, 0.2f), typeof(ATM_Money));
				bill.InteractableType = InteractableType.CashRegisterMoney;
				bill.GetComponent<ATM_Money>().atm = atm;
			}

			// The cash register: a seat for the cashier behind it, the drop box for money, and the
			// drawer's tap area (off while someone stands there). The seat's touch area comes
			// first, as CaptureCharacter takes the first 2D box below it.
			GameObject register = Make("CashRegister", boutique, new Vector3(3.5f, 0, -7.8f));
			Box(register, new Vector3(0.9f, 1.2f, 0.7f), ReceiverLayer).center = new Vector3(0, 0.6f, 0);
			TouchArea("CaptureTouch", register.transform, new Vector3(0, 1.6f, 0.3f), new Vector2(0.8f, 0.9f), typeof(TapGesture), typeof(TransformGesture))
				.AddComponent<CaptureCharacterTouch>();
			CashRegister cashRegister = register.AddComponent<CashRegister>();
			cashRegister.cashRegisterDrawer = Make("Drawer", register.transform, new Vector3(0, 0.5f, -0.05f)).transform;
			cashRegister.cashRegisterDrawerTouchDetector = TouchArea("DrawerTouch", cashRegister.cashRegisterDrawer, new Vector3(0, 0, -0.35f), new Vector2(0.8f, 0.3f), typeof(TapGesture))
				.AddComponent<CashRegisterDrawer>();
			cashRegister.cashRegisterDrawerTouchDetector.register = cashRegister;
			CaptureCharacter cashier = register.AddComponent<CaptureCharacter>();
			cashier.characterType = CharacterType.Adult_Male | CharacterType.Adult_Female | CharacterType.Kid_Male | CharacterType.Kid_Female;
			cashier.parentAnchorWhenCaptured = Make("CashierSpot", register.transform, new Vector3(0, 0, 0.8f)).transform;
			cashier.adultAnimationWhenCaptured = cashier.kidAnimationWhenCaptured = CharacterAnimation.IDLE;

			BuildVendingMachine();
		}

		/// <summary>
		/// Outside room 1: a tap drops a bottle (shown rotated in the tray) and lets one drag take it
		/// out; the bottles inside are hidden, the display bottles show how many are left.
		/// </summary>
		static void BuildVendingMachine() {
			GameObject machine = Make("VendingMachine", Outdoor[1].transform, new Vector3(2.5f, 0, -8));
			Transform view = Make("View", machine.transform, Vector3.zero).transform;
			GameObject tap = TouchArea("Tap", machine.transform, new Vector3(0, 1.1f, -0.9f), new Vector2(1.3f, 2), typeof(TapGesture), typeof(TransformGesture));
			tap.AddComponent<DragAndDropFromCluster>();
			tap.AddComponent<VendingMachineTap>().vendingView = view;

			GameObject receiverObject = Make("Receiver", machine.transform, Vector3.zero, typeof(ReceiverCluster));
			Box(receiverObject, new Vector3(1.4f, 2.2f, 1.6f), ReceiverLayer).center = new Vector3(0, 1.1f, 0);
			ReceiverCluster cluster = receiverObject.GetComponent<ReceiverCluster>();
			cluster.ClusterGroup = Make("Bottles", receiverObject.transform, new Vector3(0, 1, 0)).transform;
			cluster.SpawnPoint = Make("BottleSpawn", machine.transform, new Vector3(0.293f, 0.436f, -0.861f)).transform;
			cluster.MaxClusterMembers = 3;
			cluster.HideMembers = true;
			cluster.ownerDoors = new Door[0];
			VendingMachineReceiver receiver = receiverObject.AddComponent<VendingMachineReceiver>();
			receiver.clusterMembers = new Transform[3];
			for (int i = 0; i < 3; i++) {
				receiver.clusterMembers[i] = Make("DisplayBottle" + i, view, new Vector3(0.3f * i - 0.3f, 1.5f, -0.75f)).transform;
				MakeItem("Bottle" + i, cluster.ClusterGroup, Vector3.zero, new Vector3(0.25f, 0.5f, 0.25f), typeof(InteractableCluster));
			}
			receiver.rotatedWaterBottle = Make("RotatedBottle", machine.transform, Vector3.zero).transform;
			receiver.dragAndDropFromClusterGesture = tap.GetComponent<TransformGesture>();
		}
	}
}
