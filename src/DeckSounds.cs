using System.Collections;
using UnityEngine;

/// <summary>
/// The skateboard's sounds: impacts play a clip of the surface the wheels are on, the bearings and
/// the grind loop play on their own sources.
/// </summary>
public class DeckSounds : MonoBehaviour {

	public AudioSource impactSource;
	public AudioSource bearingSource;
	public AudioSource grindSource;
	/// <summary>The board speed at which the grind plays at full volume.</summary>
	public float grindFullVolumeSpeed = 8;

	private static DeckSounds _instance = null;
	public static DeckSounds Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void DoBoardImpactGround (float strength) {
		PlayImpact(SurfaceManager.currentSkateSurface.boardImpacts, strength);
	}

	public void DoWheelImpactGround (float strength) {
		PlayImpact(SurfaceManager.currentSkateSurface.wheelImpacts, strength);
	}

	/// <summary>One of the clips at random, louder the stronger the impact (full from strength 1).</summary>
	void PlayImpact (AudioClip[] clips, float strength) {
		if (clips == null || clips.Length == 0) return;
		impactSource.PlayOneShot(clips[Random.Range(0, clips.Length)], Mathf.Clamp(strength, 0, 1));
	}

	public void StopBearingSounds () {
		bearingSource.Stop();
	}

	/// <summary>Plays the grind loop as loud as the board is fast; a grind that was fading out goes on.</summary>
	public void SetGrindingVolFromBoardSpeed () {
		StopAllCoroutines();
		float speed = PlayerController.Instance.boardTransform.rigidbody.velocity.magnitude;
		grindSource.volume = Mathf.Clamp(speed / grindFullVolumeSpeed, 0, 1);
		if (!grindSource.isPlaying) grindSource.Play();
	}

	/// <summary>Fades the grind out over fade seconds, then stops it.</summary>
	public void StopGrind (float fade) {
		StartCoroutine(FadeOutGrind(fade));
	}

	IEnumerator FadeOutGrind (float fade) {
		float startVolume = grindSource.volume;
		for (float t = 0; t < fade; t += Time.deltaTime) {
			grindSource.volume = startVolume * (1 - t / fade);
			yield return null;
		}
		grindSource.Stop();
	}
}
