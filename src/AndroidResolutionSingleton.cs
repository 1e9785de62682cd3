using UnityEngine;

/// <summary>
/// What kind of Android device this is, read from its screen: a phone's diagonal is under seven
/// inches, a tablet's is not.
/// </summary>
public class AndroidResolutionSingleton {

	private static AndroidResolutionSingleton _instance = null;
	public static AndroidResolutionSingleton Instance {
		get {
			if (_instance == null) _instance = new AndroidResolutionSingleton();
			return _instance;
		}
	}

	public bool isAndroidPhone {
		get { return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi < 7; }
	}

	public int dpi { get { return (int)Screen.dpi; } }
}
