/// <summary>
/// The build's bundle version, as the build settings give it.
/// </summary>
public static class CurrentBundleVersion {
	public static readonly string version = "1.0.0";
	public static readonly string shortVersion = "1.0";
}
