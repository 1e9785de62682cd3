using UnityEngine;

/// <summary>
/// A toggle button whose sprite tweens between its states: forward to the active look, back to the
/// inactive one. The toggles under one parent form a group with one active at a time.
/// </summary>
public class CheckBoxTweenSprite : MonoBehaviour {

	public UITweener tweener;
	public bool isActive;

	public void SetToggleActive () {
		foreach (CheckBoxTweenSprite toggle in transform.parent.GetComponentsInChildren<CheckBoxTweenSprite>()) {
			toggle.SetState(toggle == this);
		}
	}

	void SetState (bool active) {
		isActive = active;
		tweener.Play(active);
	}
}
