/// <summary>
/// A passive item only informs; an active one leads somewhere and stays until it is acted on.
/// </summary>
public enum ActivityFeedItemType {
	passive,
	active
}
