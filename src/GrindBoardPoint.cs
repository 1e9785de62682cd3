/// <summary>
/// The part of the board that is on the rail.
/// </summary>
public enum GrindBoardPoint {
	none,
	noseAxle,
	tailAxle,
	noseKick,
	tailKick,
	middle
}
