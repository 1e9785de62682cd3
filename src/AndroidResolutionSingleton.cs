/// <summary>
/// What kind of Android device this is.
/// </summary>
public class AndroidResolutionSingleton {

	private static AndroidResolutionSingleton _instance = null;
	public static AndroidResolutionSingleton Instance {
		get {
			if (_instance == null) _instance = new AndroidResolutionSingleton();
			return _instance;
		}
	}

	public bool isAndroidPhone;
	public int dpi;
}
