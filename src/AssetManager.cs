using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the gear models and tells when they are in.
/// </summary>
public class AssetManager : MonoBehaviour {

	public event Action<bool> onAssetsLoaded;

	/// <summary>The gear models, put under gearParent once loaded.</summary>
	public GameObject[] gear = new GameObject[0];
	public Transform gearParent;

	private static AssetManager _instance = null;
	public static AssetManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// The gear comes in the frame after the start, so the scripts that start with it can listen.
	/// </summary>
	IEnumerator Start () {
		yield return null;
		foreach (GameObject model in gear) {
			((GameObject)Instantiate(model)).transform.parent = gearParent;
		}
		if (onAssetsLoaded != null) onAssetsLoaded(true);
	}
}
