using UnityEngine;

/// <summary>
/// A gear item menu (boards or shoes).
/// </summary>
public class ItemMenu : MonoBehaviour {

	public string randomBoardPath;
	public string randomShoePath;
}
