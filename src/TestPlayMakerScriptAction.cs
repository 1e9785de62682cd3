/*
 * Exposes one method that logs the given string and always returns 1.
 */
using UnityEngine;

public class TestPlayMakerScriptAction : MonoBehaviour
{
	public float DoAction(string toPrint)
	{
		Debug.Log(toPrint);
		return 1;
	}
}
