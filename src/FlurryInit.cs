using System.Collections.Generic;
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

public class ParseAnalyticsManager : MonoBehaviour 
{	
	void Start () 
	{
	}
	
	/// <summary>
	/// Builds a parameter set but sends nothing with it.
	/// </summary>
	void Doit() 
	{
		Debug.Log("doit");
		
		Dictionary<string,string> parameters;
		    parameters = new Dictionary<string,string>();
		    parameters.Add("level", "7");
		    parameters.Add("secondsPlayed", "190");
		    parameters.Add("completed", "true");
	}
}
