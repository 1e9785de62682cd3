/*
 * Holds a rail GameObject reference, which FindRail reads from the Environment-tagged object.
 */
using UnityEngine;

public class RailPointer : MonoBehaviour {
	public GameObject theRail;
}
