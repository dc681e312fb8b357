/// <summary>
/// What the build is: free or full version, and the in-app product that unlocks the full version.
/// </summary>
[System.Serializable]
public class AppDefinition {
	public bool isFullVersion = false;
	public string inAppId;
}
