/*
 * Builds every room's props: supermarket, boutique, park, then family items.
 */
namespace Example {

	public static partial class Scene {

		static void BuildProps() {
			BuildSupermarket();
			BuildBoutique();
			BuildPark();
			BuildFamilyItems();
		}
	}
}
