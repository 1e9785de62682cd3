/*
 * Caches the UIScrollView in Awake, then resets its position once in Start.
 */
using UnityEngine;

public class ScrollingList : MonoBehaviour {

	UIScrollView _dragPanel;
	
	void Start () {
		
		_dragPanel.ResetPosition();
		
	}
	
	void Awake () {
		
		_dragPanel = GetComponent<UIScrollView>();
		
	}
	
}
