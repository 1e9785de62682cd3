/*
 * The field named transform hides the inherited Component property inside this class, so Start
 * logs (0.0, 1.0, 0.0).
 */
using UnityEngine;

public class TestOverrideTransform : MonoBehaviour {

	myTransform transform = new myTransform();

	void Start () {
		Debug.Log("transform:"+transform.localPosition);
	}

	private class myTransform
	{
		public Vector3 localPosition = new Vector3(0,1,0);
	}
}
