using UnityEngine;

/// <summary>
/// One trick icon of the trick list display: the trick's sprite and the body rotation's sprite over
/// it, each on a child of the icon so the icon's own scale stays free for its FSM.
/// </summary>
public class TrickSymbol : MonoBehaviour {

	public UISprite sprite;
	public UISprite bodyRotSprite;

	public PlayMakerFSM nextSymbolInChainFSM;

	bool _isVisible;
	string _spriteName;
	string _bodyRotSpriteName;

	public bool isVisible { get { return _isVisible; } set { _isVisible = value; RefreshSprites(); } }
	public string spriteName { get { return _spriteName; } set { _spriteName = value; RefreshSprites(); } }
	public string bodyRotSpriteName { get { return _bodyRotSpriteName; } set { _bodyRotSpriteName = value; RefreshSprites(); } }

	/// <summary>
	/// Shows the sprite names and the visibility on the sprites; an empty body rotation name hides that sprite.
	/// </summary>
	public void RefreshSprites () {
		sprite.spriteName = spriteName;
		sprite.enabled = isVisible;
		bodyRotSprite.spriteName = bodyRotSpriteName;
		bodyRotSprite.enabled = isVisible && !string.IsNullOrEmpty(bodyRotSpriteName);
	}

	public void SetSpriteFlip (bool flipHorz, bool flipVert, bool bodyRotHorzFlip) {
		sprite.transform.localScale = new Vector3(flipHorz ? -1 : 1, flipVert ? -1 : 1, 1);
		bodyRotSprite.transform.localScale = new Vector3(bodyRotHorzFlip ? -1 : 1, 1, 1);
	}
}
