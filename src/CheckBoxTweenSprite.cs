using System;
using UnityEngine;

/// <summary>
/// A toggle button whose sprite tweens between its states.
/// </summary>
public class CheckBoxTweenSprite : MonoBehaviour {

	public void SetToggleActive () {
		throw new NotImplementedException();
	}
}
