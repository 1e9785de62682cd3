using System;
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

	public Player playerSettingTheTrick () {
		throw new NotImplementedException();
	}

	public Player getPlayerWithID (string id) {
		throw new NotImplementedException();
	}

	public bool isPlayersTurn (string id) {
		throw new NotImplementedException();
	}

	public string nameForThisPlayerID (string id) {
		throw new NotImplementedException();
	}
}
