using System;
using UnityEngine;

/// <summary>
/// A tutorial skill's panel; it tells when the skill is done.
/// </summary>
public class SkillsPanel : MonoBehaviour {

	public event Action<bool> onSkillCompletedE;

	public void OnPanelClick () {
		throw new NotImplementedException();
	}
}
