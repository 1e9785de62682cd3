using System;
using UnityEngine;

/// <summary>
/// A tutorial skill's panel. Clicking it starts the skill: the panel then waits for a trick with the
/// skill's id and tells when the skill is done.
/// </summary>
public class SkillsPanel : MonoBehaviour {

	public string skillTrickId;

	public event Action<bool> onSkillCompletedE;

	public void OnPanelClick () {
		EventManager.onTrickActionE -= OnTrick;
		EventManager.onTrickActionE += OnTrick;
	}

	void OnTrick (Trick trick) {
		if (trick.trickId != skillTrickId) return;
		EventManager.onTrickActionE -= OnTrick;
		if (onSkillCompletedE != null) onSkillCompletedE(true);
	}

	void OnDisable () {
		EventManager.onTrickActionE -= OnTrick;
	}
}
