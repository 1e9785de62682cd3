/*
 * Keeps the player inside a square play area. Whenever the player crosses plus or minus
 * playAreaSize on x or z, its rigidbody is shifted back by playAreaSize. The Player-tagged object
 * is found on demand. Initialize swaps child mesh materials to a low-quality one on slow devices.
 */
using UnityEngine;

public class InfinityPlane : MonoBehaviour {
	public Transform playerObject;
	public float playAreaSize;
	public Material lowQualMaterial;

	public void Initialize()
	{
		if (QualityManager.Instance.isSlowDevice)
		{
			foreach (MeshRenderer r in GetComponentsInChildren<MeshRenderer>())
			{
				// Inactive children are skipped, since GetComponentsInChildren leaves them out by
				// default.
				r.material = lowQualMaterial;
			}
		}
	}

	void Update () {
			// Searches by tag each frame until a player is found; while none exists, the wrap step
			// is skipped.
			if (playerObject == null)
			{
				GameObject player = GameObject.FindWithTag("Player");
				if (player != null)
				{
					playerObject = player.transform;
				}
			}
			if (playerObject != null)
			{
				if (playerObject.position.x > playAreaSize)
				{
					// Positive x shifts by -playAreaSize: x 101 with size 100 goes to 1.
					playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x-playAreaSize,playerObject.position.y,playerObject.position.z));
				}
				if (playerObject.position.x < -playAreaSize)
				{
					// Negative x shifts by +playAreaSize: x -101 with size 100 goes to -1.
					playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x+playAreaSize,playerObject.position.y,playerObject.position.z));
				}
				if (playerObject.position.z > playAreaSize)
				{
					// Positive z shifts by -playAreaSize: z 150 with size 100 goes to 50.
					playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x,playerObject.position.y,playerObject.position.z-playAreaSize));
				}
				if (playerObject.position.z < -playAreaSize)
				{
					// Negative z shifts by +playAreaSize: z -101 with size 100 goes to -1.
					playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x,playerObject.position.y,playerObject.position.z+playAreaSize));
				}
			}
	}
}
