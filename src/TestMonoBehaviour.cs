/*
 * On start, creates a FenretecSplineNode and logs its Transform property.
 */
using UnityEngine;

public class TestMonoBehaviour : MonoBehaviour {

	void Start () {
		FenretecSplineNode node = new FenretecSplineNode();
		Debug.Log("trans:"+node.Transform);
	}
	
	void Update () {
	
	}
}
