/*
 * Exposes one DOTween tweener reference as a public field on a GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenHolder : MonoBehaviour
{	
	public Tweener theTween;
}
