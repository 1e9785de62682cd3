using UnityEngine;

/// <summary>
/// The screen size the game lays itself out for: the device's screen, taken when it wakes and
/// again when SetAndroidRes asks for the Android resolution.
/// </summary>
public class DHScreen : MonoBehaviour {

	public int width;
	public int height;

	private static DHScreen _instance = null;
	public static DHScreen Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
		SetAndroidRes();
	}

	public void SetAndroidRes () {
		width = Screen.width;
		height = Screen.height;
		Debug.Log("DHScreen width:" + width + " height:" + height);
	}
}
