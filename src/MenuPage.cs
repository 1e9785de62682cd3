/// <summary>
/// The menu pages, in the order of ActivityFeedManager's page buttons, one a menu manager: the gear
/// shop (UIM20MenuManager), online matches (UIM40Manager), pass and play (UIM41Manager), friends
/// (UIM42Manager) and the run browser (UIM50Manager).
/// </summary>
public enum MenuPage {
	M20,
	M40,
	M41,
	M42,
	M50
}
