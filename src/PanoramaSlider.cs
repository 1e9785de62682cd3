using UnityEngine;

public class PanoramaSlider : MonoBehaviour {

	UIAnchor _anchor;
	
	void Awake () {
		_anchor = GetComponent<UIAnchor>();
	}
	
	// Update is called once per frame
	void Update () {
		
		Debug.Log(_anchor.relativeOffset.x + " " + (Time.deltaTime * 1000));
		// Mathf.Repeat keeps the horizontal offset in [0, 1), so the anchor wraps around once a second.
		_anchor.relativeOffset = new Vector2(Mathf.Repeat(_anchor.relativeOffset.x + Time.deltaTime, 1f), _anchor.relativeOffset.y);
	}
}
