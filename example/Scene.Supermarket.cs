using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	/// <summary>
	/// The supermarket inside room 1: a cupboard with a hinged door, a fridge with a pair of sliding
	/// doors, an open shelf for small or medium goods, a scale, a barcode reader at the checkout, a
	/// freezer whose lid pushes things away, and goods to drag. Litter and its dispatcher outside
	/// room 4.
	/// </summary>
	public static partial class Scene {

		static void BuildSupermarket() {
			Transform room = Indoor[1].transform;
			Transform items = room.Find("Interactables");

			// Receivers first: a door's Start switches its shelf off, which would delay the shelf's Start.
			ReceiverStorable cupboard = MakeShelf("CupboardShelf", room, new Vector3(-3.6f, 1, -6.4f), new Vector3(1.1f, 0.8f, 0.6f),
				new float[0], new[] { -0.25f, 0.25f });
			ReceiverStorable shelf = MakeShelf("Shelf", room, new Vector3(-1.3f, 1.2f, -6.5f), new Vector3(1.8f, 0.9f, 0.6f),
				new[] { -0.5f, 0, 0.5f }, new[] { -0.4f, 0.3f });
			ReceiverStorable fridgeLeft = MakeShelf("FridgeLeftShelf", room, new Vector3(2.7f, 1.3f, -6.4f), new Vector3(0.9f, 0.6f, 0.6f),
				new[] { -0.2f, 0.2f }, new float[0]);
			ReceiverStorable fridgeRight = MakeShelf("FridgeRightShelf", room, new Vector3(3.7f, 1.3f, -6.4f), new Vector3(0.9f, 0.6f, 0.6f),
				new[] { -0.2f, 0.2f }, new float[0]);
			ReceiverStorable scale = MakeShelf("Scale", room, new Vector3(-3.2f, 0, -8.5f), new Vector3(0.9f, 0.6f, 0.7f),
				new[] { 0f }, new[] { 0f });
			scale.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);

			// Goods stored at start stand in their slots; the others wait on the floor and go home when refused.
			cupboard.interactablesStoredOnStart = new[] { Good("Cereal", items, new Vector3(-3.85f, 1, -6.4f), StorableSize.MEDIUM, 0.4f, false) };
			shelf.interactablesStoredOnStart = new[] {
				Good("Soup", items, new Vector3(-1.8f, 1.2f, -6.5f), StorableSize.SMALL, 0.3f, false),
				Good("Beans", items, new Vector3(-1.3f, 1.2f, -6.5f), StorableSize.SMALL, 0.35f, false)
			};
			fridgeLeft.interactablesStoredOnStart = new[] { Good("Milk", items, new Vector3(2.5f, 1.3f, -6.4f), StorableSize.SMALL, 0.5f, false) };
			fridgeRight.interactablesStoredOnStart = new[] { Good("Yogurt", items, new Vector3(3.5f, 1.3f, -6.4f), StorableSize.SMALL, 0.2f, false) };
			Good("Tuna", items, new Vector3(-2.2f, 0, -8.5f), StorableSize.SMALL, 0.25f, true);
			Good("Peas", items, new Vector3(-1.6f, 0, -8.5f), StorableSize.SMALL, 0.3f, true);
			Good("Rice", items, new Vector3(1.4f, 0, -8.5f), StorableSize.MEDIUM, 0.7f, true);
			Good("Melon", items, new Vector3(4.1f, 0, -8.7f), StorableSize.MEDIUM, 0.9f, false);
			// The apple weighs nothing: the barcode reader gives it no price.
			Interactable apple = MakeItem("Apple", items, new Vector3(3.4f, 0, -8.7f), new Vector3(0.3f, 0.3f, 0.3f));
			apple.GetComponentInChildren<InteractableDragAndDrop>(true).BackToStartingPositionWhenReleased = true;

			Scale scaleView = scale.gameObject.AddComponent<Scale>();
			scaleView.scaleHand = Make("ScaleNeedle", scale.transform, new Vector3(0, 0.5f, -0.36f)).transform;
			scaleView.scaleTray = Make("ScaleTray", scale.transform, Vector3.zero).transform;

			// The cupboard's door swings toward the viewer; its tap area is the handle, then the open leaf.
			Transform leaf = Make("CupboardLeaf", room, new Vector3(-4.2f, 0.4f, -6.9f)).transform;
			Door door = MakeDoor<Door>("CupboardDoor", room, leaf, new Vector3(-3.15f, 1.1f, -7), new Vector3(-4.3f, 1.1f, -8), cupboard);
			door.DoorOpenedAngle = new Vector3(0, 100, 0);

			// The fridge's panels slide over each other; a half is open while its own panel is open and the other shut.
			SlidingDoor left = MakeDoor<SlidingDoor>("FridgeLeftDoor", room, Make("FridgeLeftPanel", room, new Vector3(2.7f, 1.2f, -6.95f)).transform,
				new Vector3(2.35f, 0.8f, -7), new Vector3(3.25f, 0.8f, -7), fridgeLeft);
			SlidingDoor right = MakeDoor<SlidingDoor>("FridgeRightDoor", room, Make("FridgeRightPanel", room, new Vector3(3.7f, 1.2f, -6.85f)).transform,
				new Vector3(4.05f, 1.1f, -7), new Vector3(3.15f, 1.1f, -7), fridgeRight);
			left.otherDoor = right;
			right.otherDoor = left;
			foreach (SlidingDoor panel in new[] { left, right }) {
				panel.IsDrawer = true;
				panel.DoorOpenedAngle = Vector3.zero;
				panel.DrawerPositionClosed = panel.DoorTransform.localPosition;
				panel.DrawerPositionOpened = panel.DoorTransform.localPosition + new Vector3(panel == left ? 0.9f : -0.9f, 0, 0);
			}

			// The checkout's barcode reader with its three price tags.
			GameObject reader = Make("BarcodeReader", room, new Vector3(2.6f, 0.7f, -8.5f));
			Box(reader, new Vector3(0.8f, 0.4f, 0.6f), ReceiverLayer);
			BarcodeReader barcode = reader.AddComponent<BarcodeReader>();
			barcode.priceObjects = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				barcode.priceObjects[i] = Make("PriceTag" + (i + 1), reader.transform, new Vector3(0.3f * i - 0.3f, 0.6f, 0));
			}

			// The freezer's closed lid takes nothing: what is dropped there is pushed toward the viewer.
			GameObject freezer = Make("Freezer", room, new Vector3(1, 0.8f, -6.8f));
			Box(freezer, new Vector3(1, 0.3f, 0.8f), ReceiverLayer);
			RejectInteractable reject = freezer.AddComponent<RejectInteractable>();
			reject.rejectionDirection = new Vector3(0, 0.6f, -1);
			reject.rejectionForce = 250;

			BuildLitter();
		}

		/// <summary>
		/// Two pieces of litter outside room 4 (made before their dispatcher, which hides them at its
		/// Start) and the dispatcher that puts one back on a spawn point now and then.
		/// </summary>
		static void BuildLitter() {
			Transform room = Outdoor[4].transform;
			Transform items = room.Find("Interactables");
			Interactable[] litter = {
				MakeItem("Litter", items, new Vector3(2.5f, 0, -8), new Vector3(0.3f, 0.2f, 0.3f), typeof(InteractableDisposable), typeof(Garbage)),
				MakeItem("Wrapper", items, new Vector3(3.5f, 0, -8), new Vector3(0.3f, 0.1f, 0.3f), typeof(InteractableDisposable), typeof(Garbage))
			};
			LocationGarbageDispatcher dispatcher = Make<LocationGarbageDispatcher>("LitterDispatcher", room, Vector3.zero, typeof(LocationGarbageDispatcher));
			dispatcher.location = Outdoor[4];
			dispatcher.garbageObjects = litter;
			foreach (Interactable piece in litter) {
				piece.GetComponent<Garbage>().locationGarbageDispatcher = dispatcher;
			}
			dispatcher.spawnPoints = new[] {
				Make("LitterSpot1", room, new Vector3(-2.5f, 0, -8.5f)).transform,
				Make("LitterSpot2", room, new Vector3(1.8f, 0, -7.5f)).transform
			};
		}

		static InteractableStorable Good(string name, Transform parent, Vector3 localPosition, StorableSize size, float weight, bool home) {
			Vector3 box = size == StorableSize.SMALL ? new Vector3(0.3f, 0.4f, 0.3f) : new Vector3(0.5f, 0.6f, 0.3f);
			Interactable good = MakeItem(name, parent, localPosition, box, typeof(InteractableStorable), typeof(InteractableWeight));
			good.GetComponent<InteractableStorable>().Size = size;
			good.GetComponent<InteractableWeight>().weight = weight;
			good.GetComponentInChildren<InteractableDragAndDrop>(true).BackToStartingPositionWhenReleased = home;
			return good.GetComponent<InteractableStorable>();
		}

		/// <summary>
		/// A storage receiver with its box on the receiver layer and slots along x, small and medium.
		/// </summary>
		static ReceiverStorable MakeShelf(string name, Transform parent, Vector3 localPosition, Vector3 size, float[] small, float[] medium) {
			GameObject go = Make(name, parent, localPosition);
			Box(go, size, ReceiverLayer).center = new Vector3(0, size.y / 2 - 0.1f, 0);
			ReceiverStorable receiver = go.AddComponent<ReceiverStorable>();
			receiver.destinationsBooks = new Transform[0];
			receiver.destinationsBig = new Transform[0];
			receiver.destinationsSmall = new Transform[small.Length];
			receiver.destinationsMedium = new Transform[medium.Length];
			for (int i = 0; i < small.Length; i++) {
				receiver.destinationsSmall[i] = Make("Small" + i, go.transform, new Vector3(small[i], 0, 0)).transform;
			}
			for (int i = 0; i < medium.Length; i++) {
				receiver.destinationsMedium[i] = Make("Medium" + i, go.transform, new Vector3(medium[i], 0, 0)).transform;
			}
			receiver.interactablesStoredOnStart = new InteractableStorable[0];
			return receiver;
		}

		/// <summary>
		/// A door's tap area (a handle) that moves from its closed to its open place, turning the
		/// shelf behind it on while open; the shelf's goods can be taken only then.
		/// </summary>
		static T MakeDoor<T>(string name, Transform parent, Transform view, Vector3 closed, Vector3 open, ReceiverStorable shelf) where T : Door {
			T door = TouchArea(name, parent, closed, new Vector2(0.3f, 0.3f), typeof(TapGesture)).AddComponent<T>();
			door.DoorTransform = view;
			door.ColliderPositionClosed = closed;
			door.ColliderPositionOpen = open;
			door.ColliderScaleClosed = Vector3.one;
			door.ColliderScaleOpen = Vector3.one;
			door.DetectorsActivatedWhenOpened = new[] { shelf.gameObject };
			shelf.ownerDoor = door;
			return door;
		}
	}
}
