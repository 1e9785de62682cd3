/// <summary>
/// A player's public profile.
/// </summary>
public class UserProfile {

	public string objectId;
	public string userAlias;
	public string profilePictureURL;
	public string gcId;
	public float eloRank;
}
