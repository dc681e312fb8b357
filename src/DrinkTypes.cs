/// <summary>
/// Contents a cup can be refilled with.
/// </summary>
public enum DrinkTypes {
	Water,
	Lemonade,
	Tea,
	Coffee,
	JuiceApple,
	JuicePear,
	JuiceOrange,
	JuiceStrawberry,
	JuiceBanana
}
