using System;

/// <summary>
/// An activity feed entry as it is saved.
/// </summary>
[Serializable]
public class ActivityFeedItemSerializable {

	public string name;
	public string byLine;
	public bool hasBeenSeen;
	public long timeMade;
	public ActivityFeedItemType itemType;
	public string targetChallenge;
}
