/*
 * Fills outdoor room 2 and indoor rooms 4, 5 and 6: tap-to-spin balloons and sign with bobbing
 * arrows, a draggable broom, a gachapon whose three balls are items, and a fitting room beside a
 * mannequin. Each thing is made first, then its fields are pointed at child objects made for it.
 * MakeOutfit builds each of the mannequin's two views as part groups holding five hidden outfits.
 */
using UnityEngine;
using TouchScript.Gestures;

namespace Example {

	/// <summary>
	/// The park (Outdoor2: balloons, sign, arrows), the broom (Indoor4), the gachapon (Indoor5) and
	/// the fitting room with the mannequin (Indoor6).
	/// </summary>
	public static partial class Scene {

		static void BuildPark() {
			// Outdoor2: balloons and sign spin on a tap; the balloons' tag keeps upright; two arrows bob.
			Transform park = Outdoor[2].transform;
			Balloons_Tap balloons = Make<Balloons_Tap>("Balloons", park, new Vector3(-3, 0, -8), typeof(Balloons_Tap));
			balloons.View = Make("View", balloons.transform, Vector3.zero).transform;
			Make("BalloonsTag", balloons.View, new Vector3(0, 1, -0.2f), typeof(KeepRotation));
			// The tap area is 2.5 tall around y 1.5, so it reaches from 0.25 to 2.75 above the
			// balloons' base.
			balloons.touchDetector = TouchArea("TouchDetector", balloons.transform, new Vector3(0, 1.5f, -0.3f), new Vector2(1.2f, 2.5f), typeof(TapGesture));
			ParkSign_Tap sign = Make<ParkSign_Tap>("ParkSign", park, new Vector3(3, 0, -8), typeof(ParkSign_Tap));
			sign.signView = Make("View", sign.transform, Vector3.zero).transform;
			sign.touchDetector = TouchArea("TouchDetector", sign.transform, new Vector3(0, 1.2f, -0.3f), new Vector2(1.2f, 2), typeof(TapGesture));
			Make<Arrow>("ParkArrow", park, new Vector3(-1.5f, 2.5f, -8), typeof(Arrow)).AmplitudeY = 0.2f;
			Make<Arrow>("ParkArrowSide", park, new Vector3(1.5f, 2.5f, -8), typeof(Arrow)).AmplitudeX = 0.2f;

			// Indoor4: the broom swings while dragged.
			Interactable broomItem = MakeItem("Broom", Indoor[4].transform.Find("Interactables"), new Vector3(-2.5f, 0, -8), new Vector3(0.3f, 1.6f, 0.3f), typeof(Broom_MoveOnDrag));
			Broom_MoveOnDrag broom = broomItem.GetComponent<Broom_MoveOnDrag>();
			broom.BroomView = broomItem.view.transform;
			// The view is turned 90° about y. BroomObj is made under it afterwards and turns with
			// it, while the dust hangs from the item itself and does not.
			broom.BroomView.localRotation = Quaternion.Euler(0, 90, 0);
			broom.BroomObj = Make("BroomObj", broom.BroomView, Vector3.zero).transform;
			broom.DustParticles = Make("Dust", broomItem.transform, Vector3.zero);

			// Indoor5: the gachapon with three balls, the first to come out holding a toy. Its tap
			// box is on only while Indoor5 is the current room.
			Gachapon gachapon = Make<Gachapon>("Gachapon", Indoor[5].transform, new Vector3(3.5f, 0, -8), typeof(TapGesture), typeof(Gachapon));
			BoxCollider gachaponBox = Box(gachapon.gameObject, new Vector3(1.2f, 2, 1));
			// Raising the center by half the height puts the 2-unit box on the floor, from y 0 to
			// 2.
			gachaponBox.center = new Vector3(0, 1, 0);
			gachapon.gachaponView = Make("View", gachapon.transform, Vector3.zero).transform;
			gachapon.gachaponBallsGroup = Make("Balls", gachapon.transform, new Vector3(0, 0.6f, -0.3f)).transform;
			gachapon.balls = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				// Ball views sit 0.2 apart: x −0.2, 0 and 0.2 for i = 0, 1, 2.
				gachapon.balls[i] = Make("BallView" + i, gachapon.gachaponView, new Vector3(0.2f * i - 0.2f, 1.5f, -0.4f));
				// Every ball item starts at the group's origin, so all three share one spot.
				Interactable ball = MakeItem("GachaBall" + i, gachapon.gachaponBallsGroup, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), typeof(GachaponBall));
				ball.touchDetector.gameObject.AddComponent<TapGesture>();
				if (i == 2) {
					// Only ball 2 gets a toy, made under the ball so it travels with it.
					ball.GetComponent<GachaponBall>().interactableInsideBall = MakeItem("GachaToy", ball.transform, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
				}
			}
			Indoor[5].gameObject.AddComponent<DeactivateCollidersOnLocationChange>().locationColliders = new[] { gachaponBox };

			// Indoor6: the fitting room (the room's box takes characters while the curtain is open)
			// and the mannequin.
			GameObject fitting = Make("FittingRoom", Indoor[6].transform, new Vector3(-2, 0, -8));
			// The box spans y 0 to 2.4 and is on the receiver layer, unlike the gachapon's
			// default-layer box.
			Box(fitting, new Vector3(1.6f, 2.4f, 1), ReceiverLayer).center = new Vector3(0, 1.2f, 0);
			CaptureCharacter booth = fitting.AddComponent<CaptureCharacter>();
			booth.parentAnchorWhenCaptured = fitting.transform;
			// The chained assignment gives all four the same spot, at the booth's local x −0.25.
			booth.adultPositionWhenCaptured = booth.kidPositionWhenCaptured = booth.babyPositionWhenCaptured = booth.dogPositionWhenCaptured = new Vector3(-0.25f, 0, 0.1f);
			booth.adultAnimationWhenCaptured = booth.kidAnimationWhenCaptured = booth.babyAnimationWhenCaptured = booth.catAnimationWhenCaptured = CharacterAnimation.IDLE;
			fitting.AddComponent<FittingRoom>().curtain = Make("Curtain", fitting.transform, new Vector3(0, 0, -0.4f)).transform;
			fitting.GetComponent<FittingRoom>().curtain.localScale = new Vector3(0.2f, 1, 1);
			// This area is centred at x −0.25 like the captured spot and carries both tap and
			// transform gestures for CaptureCharacterTouch.
			TouchArea("TouchDetector", fitting.transform, new Vector3(-0.25f, 0.9f, -0.6f), new Vector2(0.7f, 1.6f), typeof(TapGesture), typeof(TransformGesture))
				.AddComponent<CaptureCharacterTouch>();
			// A narrow strip from x 0.24 to 0.54, with a tap gesture only.
			TouchArea("TapDetector", fitting.transform, new Vector3(0.39f, 0.88f, -0.15f), new Vector2(0.3f, 1.6f), typeof(TapGesture));

			Mannequin mannequin = Make<Mannequin>("Mannequin", Indoor[6].transform, new Vector3(2, 0, -8), typeof(Mannequin));
			// Only the front view gets leg groups.
			mannequin.outfits = new[] { MakeOutfit(mannequin.transform, "ViewFront", true), MakeOutfit(mannequin.transform, "ViewSide", false) };
		}

		/// <summary>
		/// One view of the mannequin: each part group holds five outfits, all hidden.
		/// </summary>
		static MannequinOutfit MakeOutfit(Transform mannequin, string name, bool legs) {
			MannequinOutfit outfit = new MannequinOutfit { mannequinGroup = Make(name, mannequin, Vector3.zero).transform };
			// The lambda reads outfit.mannequinGroup, so it works only after the initializer above
			// has set it.
			System.Func<string, Transform> parts = part => {
				Transform group = Make(part, outfit.mannequinGroup, Vector3.zero).transform;
				for (int i = 0; i < 5; i++) {
					// Children are named part plus index, Top0 to Top4 for example, and start
					// inactive.
					Make(part + i, group, Vector3.zero).SetActive(false);
				}
				return group;
			};
			outfit.topGroup = parts("Top");
			outfit.bottomGroup = parts("Bottom");
			outfit.sleeveLGroup = parts("SleeveL");
			outfit.sleeveRGroup = parts("SleeveR");
			// Without legs the four leg groups stay unset.
			if (legs) {
				outfit.legUpLGroup = parts("LegUpL");
				outfit.legUpRGroup = parts("LegUpR");
				outfit.legDwLGroup = parts("LegDwL");
				outfit.legDwRGroup = parts("LegDwR");
			}
			return outfit;
		}
	}
}
