/// <summary>
/// Fixed strings of the game.
/// </summary>
public static class StringTable {
	public static string noOwnerString = "NO OWNER";
}
