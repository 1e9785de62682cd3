/// <summary>
/// The menu pages, in the order of ActivityFeedManager's page buttons.
/// </summary>
public enum MenuPage {
}
