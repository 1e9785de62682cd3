using System.Collections.Generic;

/// <summary>
/// An online game of S.K.A.T.E. and where it stands for the local player.
/// </summary>
public class Match {

	public enum MatchDescriptionEnum {
		BeenInvitedAndPendingDecision,
		AcceptedInvitation,
		WaitingForOpponentAcceptance,
		Started
	}

	public MatchDescriptionEnum matchDescription;
	public List<Player> players = new List<Player>();
	public string objectId;
	public string gameName;
	public string idOfPlayerSettingTheTrick;

	public Player playerSettingTheTrick()
	{
		Player settingPlayer = null;
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].objectId == idOfPlayerSettingTheTrick)
			{
				settingPlayer = players[i];
				break;
			}
		}
		return settingPlayer;
	}

	/// <summary>
	/// Returns null when no player has that id.
	/// </summary>
	public Player getPlayerWithID( string theId )
	{
		foreach (Player player in players)
		{
			if (player.objectId == theId)
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// The trick setter's turn lasts until they make their run; everyone else's turn begins only
	/// after the setter has run.
	/// </summary>
	public bool isPlayersTurn( string theId )
	{
		if (theId == idOfPlayerSettingTheTrick)
		{
			if (getPlayerWithID(theId).hasMadeTheRun == false)
			{
				return true;
			}
		}
		else
		{
			if (playerSettingTheTrick().hasMadeTheRun == true)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// An empty name when no player has that id.
	/// </summary>
	public string nameForThisPlayerID (string theId) {
		Player player = getPlayerWithID(theId);
		return player != null ? player.name : string.Empty;
	}
}
