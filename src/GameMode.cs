/// <summary>
/// Sent to the cloud as an int with each run.
/// </summary>
public enum GameMode {
	RECORDED_LINE
}
