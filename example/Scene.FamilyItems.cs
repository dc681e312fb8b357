/*
 * Adds the hat, umbrella, cup and whistle to outdoor room 3's Interactables group in a row at z
 * −9.5, then wires each one's extra pieces: the hat gets a dock button in ButtonHatsPool that
 * refers back to it, and the cup gets a content group holding one object per drink.
 */
using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	public static partial class Scene {

		/// <summary>
		/// What the family wears and uses, in room 3 outdoors in front of them: a hat (with its copy
		/// for the dock buttons in ButtonHatsPool), an umbrella for a hand, a cup and the gacha
		/// whistle.
		/// </summary>
		static void BuildFamilyItems() {
			Transform group = Outdoor[3].transform.Find("Interactables");
			Interactable hat = MakeItem("Hat", group, new Vector3(-4, 0, -9.5f), new Vector3(0.5f, 0.3f, 0.5f), typeof(InteractableWearable));
			// Only the hat is flagged for the head; the umbrella keeps the component's default.
			hat.GetComponent<InteractableWearable>().IsWearableOnHead = true;
			// Find searches inactive objects too, so the pool made by BuildCore is found even
			// though the scene root is still inactive while building.
			Make<ButtonHat>("ButtonHat", Find("SceneController/ButtonHatsPool").transform, Vector3.zero, typeof(ButtonHat)).originalHat = hat.GetComponent<InteractableWearable>();

			MakeItem("Umbrella", group, new Vector3(-2.2f, 0, -9.5f), new Vector3(0.2f, 0.8f, 0.2f), typeof(InteractableWearable));

			Interactable cup = MakeItem("Cup", group, new Vector3(1.4f, 0, -9.5f), new Vector3(0.3f, 0.35f, 0.3f), typeof(InteractableDrinkable));
			InteractableDrinkable drinkable = cup.GetComponent<InteractableDrinkable>();
			// The content group is a child of the cup's view, 0.05 above it, so the drinks follow
			// the view.
			drinkable.contentGroup = Make("Content", cup.view.transform, new Vector3(0, 0.05f, 0)).transform;
			drinkable.waterContent = Make("Water", drinkable.contentGroup, Vector3.zero);
			drinkable.lemonadeContent = Make("Lemonade", drinkable.contentGroup, Vector3.zero);
			drinkable.teaContent = Make("Tea", drinkable.contentGroup, Vector3.zero);
			drinkable.coffeeContent = Make("Coffee", drinkable.contentGroup, Vector3.zero);
			drinkable.juiceAppleContent = Make("JuiceApple", drinkable.contentGroup, Vector3.zero);
			drinkable.juicePearContent = Make("JuicePear", drinkable.contentGroup, Vector3.zero);
			drinkable.juiceOrangeContent = Make("JuiceOrange", drinkable.contentGroup, Vector3.zero);
			drinkable.juiceStrawberryContent = Make("JuiceStrawberry", drinkable.contentGroup, Vector3.zero);
			drinkable.juiceBananaContent = Make("JuiceBanana", drinkable.contentGroup, Vector3.zero);

			MakeItem("Whistle", group, new Vector3(3.9f, 0, -9.5f), new Vector3(0.3f, 0.2f, 0.2f), typeof(GachaWhistle));
		}
	}
}
