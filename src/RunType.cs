/// <summary>
/// Where a run comes from: the player's own, or one fetched from the public runs.
/// </summary>
public enum RunType {
	playerRun,
	publicRun
}
