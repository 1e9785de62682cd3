using UnityEngine;

/// <summary>
/// A gear item menu (boards or shoes): the paths of its items, and one of them at random.
/// </summary>
public class ItemMenu : MonoBehaviour {

	public string[] itemPaths = new string[0];

	public string randomBoardPath { get { return RandomItemPath(); } }
	public string randomShoePath { get { return RandomItemPath(); } }

	/// <summary>
	/// An empty menu gives an empty path.
	/// </summary>
	string RandomItemPath () {
		return itemPaths.Length > 0 ? itemPaths[Random.Range(0, itemPaths.Length)] : string.Empty;
	}
}
