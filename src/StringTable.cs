public static class StringTable {
	public static string noOwnerString = "NO OWNER";
}
