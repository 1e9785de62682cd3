using UnityEngine;

public class SceneComponentMemTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs the start time, then frees assets that nothing references anymore.
		Debug.Log (Time.realtimeSinceStartup);
		Resources.UnloadUnusedAssets ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
