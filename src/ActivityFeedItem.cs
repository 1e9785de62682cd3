using UnityEngine;

/// <summary>
/// A row of the activity feed.
/// </summary>
public class ActivityFeedItem : MonoBehaviour {

	public string byLine;
	public ActivityFeedItemSerializable serializableItem;
	public bool hasBeenSeen;
	public long timeMade;
	public ActivityFeedItemType itemType;
	public string targetChallenge;
}
