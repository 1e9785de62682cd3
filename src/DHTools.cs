using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DHTools : MonoBehaviour {

	private static DHTools _instance = null;
	public static DHTools Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void InvokeNextFrame (Action function) {
		StartCoroutine(InvokeNextFrameRoutine(function));
	}

	IEnumerator InvokeNextFrameRoutine (Action function) {
		yield return null;
		function();
	}

	/// <summary>
	/// Server numbers come as long or double; every value is converted to int.
	/// </summary>
	public static Dictionary<string, int> DictConvert (Dictionary<string, object> dict) {
		Dictionary<string, int> result = new Dictionary<string, int>();
		foreach (KeyValuePair<string, object> pair in dict) {
			result[pair.Key] = Convert.ToInt32(pair.Value);
		}
		return result;
	}

	/// <summary>
	/// Turns commas written as unicode escapes back into plain commas.
	/// </summary>
	public static string FixUnicodeCommas (string json) {
		return json.Replace("\\u002C", ",").Replace("\\u002c", ",");
	}

	public static void DestroyGameObjectWithMeshes (GameObject go) {
		FenreNor.DestroyGameObjectWithMeshes(go);
	}
}
