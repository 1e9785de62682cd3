using System;
using UnityEngine;

/// <summary>
/// One trick icon of the trick list display.
/// </summary>
public class TrickSymbol : MonoBehaviour {

	public bool isVisible;
	public string spriteName;
	public string bodyRotSpriteName;
	public PlayMakerFSM nextSymbolInChainFSM;

	public void RefreshSprites () {
		throw new NotImplementedException();
	}

	public void SetSpriteFlip (bool flipHorz, bool flipVert, bool bodyRotHorzFlip) {
		throw new NotImplementedException();
	}
}
