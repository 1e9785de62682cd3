using System;
using UnityEngine;

/// <summary>
/// Loads the gear models and tells when they are in.
/// </summary>
public class AssetManager : MonoBehaviour {

	public event Action<bool> onAssetsLoaded;

	private static AssetManager _instance = null;
	public static AssetManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}
}
