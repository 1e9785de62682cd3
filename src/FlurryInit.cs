using UnityEngine;

public class FlurryInit : MonoBehaviour 
{
	public string flurryAPIKey;
	public string flurryAndroidOverridingKey;

	void Awake () {
        if(Application.platform != RuntimePlatform.OSXEditor) {
            // An override key left blank in the Inspector is serialized as an empty string, and the
            // API key is used.
            if(!string.IsNullOrEmpty(flurryAndroidOverridingKey)) {
		        FlurryAgent.Instance.onStartSession(flurryAndroidOverridingKey);
            }
            else {
                FlurryAgent.Instance.onStartSession(flurryAPIKey);
            }
        }
	}
}
