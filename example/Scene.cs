using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TouchScript;
using TouchScript.Gestures;
using CalviLioKit;

namespace Example {

	/// <summary>
	/// Builds the example's one scene in code, as the engine would load it: every object is made
	/// under an inactive root, its fields are set, then the root is activated. Rooms sit at
	/// x = room × 14 − 42; outdoor rooms at z 0, indoor rooms 7.5 behind; a room's things stand
	/// about 8 units in front of its origin.
	/// </summary>
	public static partial class Scene {

		public static GameObject Root;
		public static Camera MainCamera;
		public static RoomController[] Outdoor = new RoomController[8];
		public static RoomController[] Indoor = new RoomController[8];

		/// <summary>
		/// Clears the engine's state and builds a fresh scene, active.
		/// </summary>
		public static void Build() {
			Host.Reset();
			Root = new GameObject("Scene");
			Root.SetActive(false);
			BuildCore();
			BuildCharacters();
			BuildDock();
			BuildIntroduction();
			BuildProps();
			Root.SetActive(true);
		}

		#region Helpers

		/// <summary>
		/// An object with components under a parent, at a local position.
		/// </summary>
		public static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components) {
			GameObject go = components.Contains(typeof(RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.transform.SetParent(parent != null ? parent : Root.transform, false);
			go.transform.localPosition = localPosition;
			foreach (Type type in components) {
				if (type != typeof(RectTransform)) {
					go.AddComponent(type);
				}
			}
			return go;
		}

		public static T Make<T>(string name, Transform parent, Vector3 localPosition, params Type[] components) where T : Component {
			GameObject go = Make(name, parent, localPosition, components);
			T component = go.GetComponent<T>();
			return component != null ? component : go.AddComponent<T>();
		}

		/// <summary>
		/// A box collider of the given size on the object, on the given layer.
		/// </summary>
		public static BoxCollider Box(GameObject go, Vector3 size, int layer = 0) {
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			go.layer = layer;
			return box;
		}

		/// <summary>
		/// A flat touch area of the given size with the named gestures.
		/// </summary>
		public static GameObject TouchArea(string name, Transform parent, Vector3 localPosition, Vector2 size, params Type[] gestures) {
			GameObject go = Make(name, parent, localPosition, gestures);
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = size;
			return go;
		}

		/// <summary>
		/// The object named so among all objects, or the path "A/B/C" below the object named A; an
		/// active one first where several have the name.
		/// </summary>
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			Transform[] found = UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == parts[0]).ToArray();
			for (int i = 1; i < parts.Length; i++) {
				found = found.SelectMany(t => t.GetComponentsInChildren<Transform>(true)).Where(t => t.name == parts[i]).ToArray();
			}
			Transform first = found.OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
			return first != null ? first.gameObject : null;
		}

		static Image UIImage(string name, Transform parent, Vector3 localPosition) {
			return Make<Image>(name, parent, localPosition, typeof(RectTransform), typeof(Image));
		}

		static RectTransform UIRect(string name, Transform parent, Vector3 localPosition) {
			return (RectTransform)Make(name, parent, localPosition, typeof(RectTransform)).transform;
		}

		#endregion

		static void BuildCore() {
			// Camera, with the blur the UI uses.
			MainCamera = Make<Camera>("MainCamera", null, Vector3.zero, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.BlurOptimized));

			// Kits and game-wide controllers.
			GameObject gameManagerObject = Make("GameManager", null, Vector3.zero, typeof(SoundKit), typeof(StoreKit), typeof(AnalyticsKit));
			GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
			gameManager.soundKit = gameManagerObject.GetComponent<SoundKit>();
			gameManager.storeKit = gameManagerObject.GetComponent<StoreKit>();
			gameManager.analyticsKit = gameManagerObject.GetComponent<AnalyticsKit>();
			gameManager.appDefinition = new AppDefinition { inAppId = "com.example.town.fullversion" };

			SceneSound sceneSound = Make<SceneSound>("SceneSound", null, Vector3.zero, typeof(SceneSound));
			foreach (FieldInfo field in typeof(SceneSound).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
				field.SetValue(sceneSound, new AudioClip(field.Name));
			}
			Make("UIController", null, Vector3.zero, typeof(UIController));
			Make("EffectsController", null, Vector3.zero, typeof(EffectsController));
			Make("TouchManager", null, Vector3.zero, typeof(TouchManager));

			// Rooms, each with its "Interactables" group.
			SceneController sceneController = Make<SceneController>("SceneController", null, Vector3.zero, typeof(SceneController));
			Make("ClothesPool", sceneController.transform, Vector3.zero, typeof(ClothesPool));
			Make("ButtonClothesPool", sceneController.transform, Vector3.zero, typeof(ClothesPool));
			Make("ButtonHatsPool", sceneController.transform, Vector3.zero, typeof(ButtonHatsPool));
			Make("ClothesStoragePool", sceneController.transform, Vector3.zero, typeof(ClothesStoragePool));
			GameObject town = Make("Town", null, Vector3.zero);
			for (int room = 0; room < 8; room++) {
				Outdoor[room] = MakeRoom("Outdoor" + room, town.transform, room, 0);
				Indoor[room] = MakeRoom("Indoor" + room, town.transform, room, 1);
			}
			sceneController.outdoorRooms = Outdoor;
			sceneController.indoorRooms = Indoor;
			sceneController.startingRoomNumber = 3;
			sceneController.startingRoomDepth = 0;
			sceneController.activeStartingScenes = new RoomController[0];
			sceneController.startingCameraPosition = new Vector3(0, 9, -30);
			sceneController.startingCameraRotation = new Vector3(30, 0, 0);

			// Each room's facade lifts when its inside is entered; room 3 has the wooden doors.
			for (int room = 0; room < 8; room++) {
				Outdoor[room].facadeGroup = Make("Facade", Outdoor[room].transform, new Vector3(0, 0, 7.5f)).transform;
			}
			Outdoor[3].doors = new[] {
				Make("LeftDoor", Outdoor[3].facadeGroup, new Vector3(-1, 0, -4)).transform,
				Make("RightDoor", Outdoor[3].facadeGroup, new Vector3(1, 0, -4)).transform
			};
			Outdoor[3].closeDoorsAfterEntered = true;
			AudioSource fountain = Make<AudioSource>("FountainAudio", Outdoor[3].transform, Vector3.zero, typeof(AudioSource));
			fountain.clip = sceneSound.FountainWater;
			fountain.loop = true;
			Outdoor[3].RoomAudioSources.Add(fountain);

			// The depth buttons: outside each room one leads in, inside one leads out.
			for (int room = 0; room < 8; room++) {
				MakeDepthButton(Outdoor[room], 1);
				MakeDepthButton(Indoor[room], 0);
			}

			// Environment: the train behind the town and the circling bar.
			EnvironmentController environment = Make<EnvironmentController>("Environment", null, Vector3.zero, typeof(EnvironmentController));
			environment.train = Make("Train", environment.transform, new Vector3(40, 0.5f, 14)).transform;
			// The bar circles around its pivot's origin.
			environment.bar = Make("Bar", Make("BarPivot", Outdoor[3].transform, new Vector3(3, 0, -9)).transform, Vector3.zero).transform;

			BuildUI();
		}

		static RoomController MakeRoom(string name, Transform parent, int room, int depth) {
			RoomController controller = Make<RoomController>(name, parent, new Vector3(room * 14 - 42, 0, depth * 7.5f), typeof(RoomController));
			controller.RoomNumber = room;
			controller.RoomDepth = depth;
			controller.doors = new Transform[0];
			Make("Interactables", controller.transform, Vector3.zero);
			return controller;
		}

		static void MakeDepthButton(RoomController room, int depth) {
			GameObject button = TouchArea("DepthButton", room.transform, new Vector3(0, 0.3f, -7), new Vector2(1, 1), typeof(TapGesture));
			DepthButton depthButton = button.AddComponent<DepthButton>();
			depthButton.depth = depth;
			depthButton.AmplitudeZ = 0.1f;
			depthButton.Arrow = Make("Arrow", button.transform, Vector3.zero).transform;
		}

		static void BuildUI() {
			Transform canvas = Make("Canvas", null, Vector3.zero, typeof(RectTransform)).transform;

			// The title, with its play and parental buttons.
			GameTitleController title = Make<GameTitleController>("GameTitle", canvas, Vector3.zero, typeof(RectTransform), typeof(GameTitleController));
			title.Bag1Transform = UIRect("Bag1", title.transform, Vector3.zero);
			title.Bag1BGTransform = UIRect("Bag1BG", title.transform, Vector3.zero);
			title.Bag2Transform = UIRect("Bag2", title.transform, Vector3.zero);
			title.Bag2BGTransform = UIRect("Bag2BG", title.transform, Vector3.zero);
			title.DailyTransform = UIRect("Daily", title.transform, Vector3.zero);
			title.ShoppingTransform = UIRect("Shopping", title.transform, Vector3.zero);
			title.ShoppingBGTransform = UIRect("ShoppingBG", title.transform, Vector3.zero);
			title.StoriesImage = UIImage("Stories", title.transform, Vector3.zero);
			title.StoriesTransform = (RectTransform)title.StoriesImage.transform;
			title.ButtonPlayImage = UIImage("PlayButton", title.transform, new Vector3(0, -300, 0));
			title.ButtonPlayTransform = (RectTransform)title.ButtonPlayImage.transform;
			UIImage("ParentalButton", title.transform, new Vector3(800, 450, 0));

			// In-game UI.
			GameUIManager ui = Make<GameUIManager>("GameUIManager", canvas, Vector3.zero, typeof(RectTransform), typeof(GameUIManager));
			ui.MenuButton = UIImage("MenuButton", canvas, new Vector3(160, 0, 0)).gameObject;
			ui.LeftArrow = UIImage("LeftArrow", canvas, new Vector3(-900, 0, 0)).gameObject;
			ui.RightArrow = UIImage("RightArrow", canvas, new Vector3(900, 0, 0)).gameObject;
			ui.GameTitleGroup = title.gameObject;
			ui.BuyFullVersionGroup = UIRect("BuyFullVersion", canvas, Vector3.zero).gameObject;
			ui.BuyButtonText = Make<Text>("BuyButtonText", UIImage("BuyButton", ui.BuyFullVersionGroup.transform, new Vector3(0, -300, 0)).transform, Vector3.zero, typeof(RectTransform), typeof(Text));
			ui.ScreenshotsGroup = UIRect("Screenshots", ui.BuyFullVersionGroup.transform, Vector3.zero);
			BuyFullVersionController buy = Make<BuyFullVersionController>("BuyFullVersionController", ui.BuyFullVersionGroup.transform, Vector3.zero, typeof(RectTransform), typeof(BuyFullVersionController));
			buy.Background = UIImage("BuyBackground", canvas, Vector3.zero);
			buy.ParticleImage = UIImage("BuyParticle", buy.transform, Vector3.zero);
			buy.ParticleTransform = (RectTransform)buy.ParticleImage.transform;
			buy.Background.gameObject.SetActive(false);
			ui.BuyFullVersionController = buy;
			ui.GameIntroGroup = UIRect("GameIntro", canvas, Vector3.zero).gameObject;
			ui.GameIntroUpperBar = UIRect("IntroUpperBar", ui.GameIntroGroup.transform, new Vector3(0, 500, 0));
			ui.GameIntroLowerBar = UIRect("IntroLowerBar", ui.GameIntroGroup.transform, new Vector3(0, -500, 0));
			ui.GameIntroUpperBar.localScale = new Vector3(1, 0, 1);
			ui.GameIntroLowerBar.localScale = new Vector3(1, 0, 1);
		}
	}
}
