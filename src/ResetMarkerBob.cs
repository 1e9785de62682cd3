/*
 * Keeps a marker raised above a given position and turned towards the player's main camera every
 * frame.
 */
using UnityEngine;

public class ResetMarkerBob : MonoBehaviour {

    public Transform mainCamera;
    
    Vector3 _markerPos;
    /// <summary>
    /// The setter adds heightOffset to y, and the getter returns that raised value, so writing it
    /// back raises it again: heightOffset 2 turns (1,0,3) into (1,2,3), then (1,4,3).
    /// </summary>
    public Vector3 markerPos
    {
        get
        {
            return _markerPos;
        }
        set
        {
            _markerPos = value + new Vector3(0f, heightOffset, 0f);
            this.transform.position = _markerPos;
        }
    }

	public float bobSpeed;
	public float spinSpeed;
	public float bobMag;
	public float heightOffset;
	
	void Update () {
        this.transform.LookAt(PlayerController.Instance.mainCameraTransform);
	}
}
