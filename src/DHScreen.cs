using System;
using UnityEngine;

/// <summary>
/// The screen size the game lays itself out for.
/// </summary>
public class DHScreen : MonoBehaviour {

	public int width;
	public int height;

	private static DHScreen _instance = null;
	public static DHScreen Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void SetAndroidRes () {
		throw new NotImplementedException();
	}
}
