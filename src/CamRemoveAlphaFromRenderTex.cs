using UnityEngine;

/// <summary>
/// Removes the alpha from what its camera renders to a texture.
/// </summary>
public class CamRemoveAlphaFromRenderTex : MonoBehaviour {

	public bool isDoing;
}
