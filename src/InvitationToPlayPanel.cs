using UnityEngine;

/// <summary>
/// A match row for an invitation the player has not answered yet.
/// </summary>
public class InvitationToPlayPanel : MatchPanel {

	public UIM40Manager uiM40panelManager;
	public UILabel opponentNameLabel;

	public string opponentName {
		set { opponentNameLabel.text = value; }
	}

	private Match _match;
	public override Match match {
		get { return _match; }
		set { _match = value; }
	}
}
