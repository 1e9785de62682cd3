using UnityEngine;

/// <summary>
/// A row of the match list, showing one match.
/// </summary>
public abstract class MatchPanel : MonoBehaviour {

	public abstract Match match { get; set; }
}
