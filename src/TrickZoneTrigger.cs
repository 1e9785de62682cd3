using UnityEngine;

/// <summary>
/// A marker placed where a run's jump happened.
/// </summary>
public class TrickZoneTrigger : MonoBehaviour {

	public bool isActive;
	public Run run;
}
