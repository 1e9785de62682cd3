/*
 * Builds the list of match rows. RefreshMatchPanels destroys every row it created before, makes
 * one row per match whose state has a panel type, asks the table to lay them out again, and then
 * tells UIM42Manager to refresh which friends are in games. Each row gets its match and a
 * back-reference to this manager, and the two-player row is initialised at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIM40Manager : MonoBehaviour
{
    public UIM42Manager uiM42Manager;

    public Transform scrollPanelContents;
    public UIScrollView draggablePanel;
    public UITable table;

    public GameObject invitationToPlayPanelPrefab;
    public GameObject waitingForOpponentToAcceptPanelPrefab;
    public GameObject twoPlayerMatchPanelPrefab;

    /// <summary>
    /// Rows created here, in creation order; DestroyCurrentMatchPanels empties it before each
    /// rebuild.
    /// </summary>
    public List<MatchPanel> matchPanels;
     
    public void RefreshMatchPanels(List<Match> matches)
    {
        DestroyCurrentMatchPanels();
        AddMatchPanels(matches);

        uiM42Manager.RefreshWhichFriendsAreInGames();
    }
    
    public void RepositionTable()
    {
        // Sets the table's repositionNow flag so it lays its children out again on its next
        // update.
        table.repositionNow = true;
    }
    
    void DestroyCurrentMatchPanels()
    {
        // Destroy removes the objects only at the end of the frame, but the list is cleared at
        // once so it holds no dead rows.
        foreach (MatchPanel panel in matchPanels)
            Destroy(panel.gameObject);

        matchPanels.Clear();
    }

    void AddMatchPanels(List<Match> matches)
    {
        for (int i = 0; i < matches.Count; i++)
        {
            string action = string.Empty;

            // Invitations, waiting-for-acceptance and started matches get a row. An accepted
            // invitation, and any state without a case, gets none.
            switch (matches[i].matchDescription)
            {
                case Match.MatchDescriptionEnum.BeenInvitedAndPendingDecision:
                action = "You have been invited";
                // The list number is one more than the current child count of the scroll contents,
                // and Mathd.IntAsFourDigitString turns it into the row name's prefix.
                matchPanels.Add(InstantiateInvitationToPlayPanel(matches[i], scrollPanelContents.childCount + 1));
                break;

                case Match.MatchDescriptionEnum.AcceptedInvitation:
                action = "Wait for the owner to start";
                break;

                case Match.MatchDescriptionEnum.WaitingForOpponentAcceptance:
                action = "Waiting for other opponent to accept";
                matchPanels.Add(InstantiateWaitingForOpponentToAcceptPanel(matches[i], scrollPanelContents.childCount + 1));
                break;

                case Match.MatchDescriptionEnum.Started:
                action = "Match has started";
                matchPanels.Add(InstantiateTwoPlayerMatchPanel(matches[i], scrollPanelContents.childCount + 1));
                break;
            }
        }

        RepositionTable();

    }

    MatchPanel InstantiateInvitationToPlayPanel(Match match, int listNumber)
    {
        GameObject invitationToPlayPanel = (GameObject)Instantiate(invitationToPlayPanelPrefab);
        invitationToPlayPanel.transform.parent = scrollPanelContents;
        invitationToPlayPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        // Rows start at a fixed local position; the table reposition requested after the loop
        // moves them into place.
        invitationToPlayPanel.transform.localPosition = new Vector3(0f, -448f, 0f);
        invitationToPlayPanel.name = Mathd.IntAsFourDigitString(listNumber) + invitationToPlayPanel.name;

        InvitationToPlayPanel script = invitationToPlayPanel.GetComponent<InvitationToPlayPanel>();
        script.opponentName = match.gameName.ToUpper();

        script.match = match;
        script.uiM40panelManager = this;
        return script;
    }

    MatchPanel InstantiateWaitingForOpponentToAcceptPanel(Match match, int listNumber)
    {
        GameObject aWaitingForOpponentToAcceptPanel = (GameObject)Instantiate(waitingForOpponentToAcceptPanelPrefab);
        aWaitingForOpponentToAcceptPanel.transform.parent = scrollPanelContents;
        aWaitingForOpponentToAcceptPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        aWaitingForOpponentToAcceptPanel.transform.localPosition = new Vector3(0f, -448f, 0f);
        aWaitingForOpponentToAcceptPanel.name = Mathd.IntAsFourDigitString(listNumber) + aWaitingForOpponentToAcceptPanel.name;

        WaitingForOpponentToAcceptPanel script = aWaitingForOpponentToAcceptPanel.GetComponent<WaitingForOpponentToAcceptPanel>();
        // Shows the second player's name, so the match needs at least two players.
        script.mainText = match.players[1].name.ToUpper();
        script.subText = "Invite sent...";
        script.match = match;
        script.uiM40panelManager = this;

        return script;
    }

    MatchPanel InstantiateTwoPlayerMatchPanel(Match match, int listNumber)
    {
        GameObject twoPlayerMatchPanel = (GameObject)Instantiate(twoPlayerMatchPanelPrefab);
        twoPlayerMatchPanel.transform.parent = scrollPanelContents;
        twoPlayerMatchPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        twoPlayerMatchPanel.transform.localPosition = new Vector3(0f, -448f, 0f);
        twoPlayerMatchPanel.name = Mathd.IntAsFourDigitString(listNumber) + twoPlayerMatchPanel.name;

        TwoPlayerGamePanel script = twoPlayerMatchPanel.GetComponent<TwoPlayerGamePanel>();

        script.match = match;
        script.uiM40panelManager = this;
        // Initialize reads match, so it must come after the assignment above.
        script.Initialize();

        return script;
    }
	
}
