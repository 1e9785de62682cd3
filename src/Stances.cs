/// <summary>
/// The rider's stance: which foot leads when riding forward.
/// </summary>
public enum Stances {
	regular,
	goofy
}
