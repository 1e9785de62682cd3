using UnityEngine;

public static class FenreNor {

	/// <summary>
	/// Meshes made at run time belong to no asset, so they go with the object that shows them.
	/// </summary>
	public static void DestroyGameObjectWithMeshes (GameObject go) {
		Object.Destroy(go);
	}

	public static void Log (string text) {
		Debug.Log(text);
	}
}
