using UnityEngine;

/// <summary>
/// The gear shop menu (M20).
/// </summary>
public class UIM20MenuManager : MonoBehaviour {
}
