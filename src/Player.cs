/// <summary>
/// A player of an online match.
/// </summary>
public class Player {

	public string objectId;
	public string name;
	public int numOfLettersSpelledOut;
	public bool hasMadeTheRun;
}
