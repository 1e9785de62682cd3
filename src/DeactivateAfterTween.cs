/*
 * When the alpha tween finishes at the chosen end value, 0 or 1, this object is switched off one
 * frame later.
 */
using UnityEngine;

public class DeactivateAfterTween : MonoBehaviour 
{
	public TweenAlpha tweener;
	public TweenVal deactivateOnTweenTo; // 0, 1
	public enum TweenVal
	{
		zero,
		one
	}

	public void OnTweenFinished()
	{
		// TRUE when tweened to 0
		// FALSE when tweened to 1
		if (tweener.value == ((deactivateOnTweenTo == TweenVal.zero) ? 0 : 1))
		{
			DHTools.Instance.InvokeNextFrame(SetInactive);
		}
	}

	void SetInactive()
	{
		gameObject.SetActive(false);
	}
}
