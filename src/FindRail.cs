using UnityEngine;

public class FindRail : MonoBehaviour {

	/// <summary>
	/// Copies the Environment-tagged object's rail into the FSM variable "theRail"; leaves it
	/// unchanged when none is found.
	/// </summary>
	public void FindTheRail () {
		// FindWithTag returns null when no object has the tag.
		GameObject environment = GameObject.FindWithTag ("Environment");
		RailPointer rp = environment == null ? null : environment.GetComponent<RailPointer> ();
		if (rp != null)
		{
			GameObject rail = rp.theRail;
			if (rail != null)
			{
				GetComponent<PlayMakerFSM> ().FsmVariables.GetFsmGameObject ("theRail").Value = rail;
			}
		}
	}
}
