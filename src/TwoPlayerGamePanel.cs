/*
 * One row for a started two-player match in the matches list. UIM40Manager assigns match and then
 * calls Initialize. Initialize orders the players with GetOrderedArray and copies both names and
 * letter counts. It then shows the SKATE labels and reveal button, or, once either side has five
 * letters, the win and lose texts. A click reads the match's turn state to begin a set or copy run
 * through GameManager, or opens the activity view when the match is over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TwoPlayerGamePanel : MatchPanel {
	
	public UIM40Manager uiM40panelManager;
	public UISprite revealButtonSprite;
	public UILabel playerNameLabel;
	public UILabel opponentNameLabel;
	public Transform playerWinText;
	public Transform playerLoseText;
	public Transform opponentWinText;
	public Transform opponentLoseText;
	public Transform closeButton;
	public SKATELabel playerSkateLabel;
	public SKATELabel opponentSkateLabel;
	public UIDragScrollView dragPanelContents;

    public int playerLettersSpelledOut = 0;
	public int opponentLettersSpelledOut = 0;	
	
	public UITexture uiTextureOpponent;
    public UITexture uiTexturePlayer;
	
	string playerName {
		set {
			playerNameLabel.text = value;
		}
	}
	
	string opponentName {
		set {
            opponentNameLabel.text = value;
		}
	}
	
	private Match _match;
	public UIScrollView draggablePanel {
		get {
			return dragPanelContents.scrollView;
		}
		set {
			dragPanelContents.scrollView = value;
		}
	}
	
	public override Match match {
		get {
			return _match;
		}
        set {
            _match = value;
        }
	}
	
	bool showRevealButton {
		set {
			revealButtonSprite.enabled = value;
		}
	}
	
	/// <summary>
	/// Five letters is the whole word, so reaching five on either side ends the match.
	/// </summary>
	bool matchIsOver {
		get {
			return (playerLettersSpelledOut >= 5 || opponentLettersSpelledOut >= 5);
		}
	}
    
    /// <summary>
    /// Needs match set first and at least two players, since indices 0 and 1 are read. The first
    /// row's last dot blinks, and the reveal button shows, only when _isLoggedInPlayersTurn is
    /// true.
    /// </summary>
    public void Initialize()
    {
        List<Player> arrayPlayersWithLoggedinPlayerFirst = GetOrderedArray(match.players);

        playerName = arrayPlayersWithLoggedinPlayerFirst[0].name.ToUpper();
        opponentName = arrayPlayersWithLoggedinPlayerFirst[1].name.ToUpper();
        playerLettersSpelledOut = arrayPlayersWithLoggedinPlayerFirst[0].numOfLettersSpelledOut;
        opponentLettersSpelledOut = arrayPlayersWithLoggedinPlayerFirst[1].numOfLettersSpelledOut;
        
		if(!matchIsOver)
		{
			playerSkateLabel.SetSKATELetters(playerLettersSpelledOut, _isLoggedInPlayersTurn);
			opponentSkateLabel.SetSKATELetters(opponentLettersSpelledOut, false);
			
			if(_isLoggedInPlayersTurn)
                showRevealButton = true;
			else
                showRevealButton = false;
		}
		else {
            // Five letters spells the whole word and loses, so the user side gets the lose text
            // when its own count reaches five.
            if(playerLettersSpelledOut >= 5)
                SetAsWinner(false);
            else
                SetAsWinner(true);
		}
    }
	
	/// <summary>
	/// Both branches hide the reveal button and both letter rows and show the close button, so a
	/// finished row offers no run.
	/// </summary>
	void SetAsWinner(bool isUserWinner)
	{
		closeButton.active = true;
        playerSkateLabel.transform.active = false;
        opponentSkateLabel.transform.active = false;

		if(isUserWinner == true)
		{
			playerWinText.active = true;
			opponentLoseText.active = true;
            showRevealButton = false;
		}
		else
		{
			opponentWinText.active = true;
			playerLoseText.active = true;
            showRevealButton = false;
		}
	}
	
	/// <summary>
	/// Works on the match's own list in place. If the first entry's objectId differs from
	/// _playerID, that entry moves to the end, which with two players swaps them.
	/// </summary>
	List<Player> GetOrderedArray( List<Player> players )
	{
        if (players[0].objectId != _playerID)
		{
            players.Add(players[0]);
            players.RemoveAt(0);
        }

		return players;
	}
	
    #region properties observed
	List<Player> _players
	{
		get{
			return match.players;
		}
	}
	
	string _playerID
	{
		get
        {
            return string.Empty;
        }
	}
	
	bool _playerSettingTrickHasTakenTurn
	{
		get{
			return match.playerSettingTheTrick().hasMadeTheRun;
		}		
	}
	
	bool _loggedInPlayerHasTakenTurn
	{
		get
		{
			return match.getPlayerWithID(_playerID).hasMadeTheRun;						
		}
	}
	
	bool _loggedInPlayerIsSettingTrick
	{
		get
		{
			return _playerID == match.idOfPlayerSettingTheTrick;
		}
	}
	
	bool _isLoggedInPlayersTurn
	{
		get
		{
            return match.isPlayersTurn(_playerID);
		}
	}
	#endregion
	
	/// <summary>
	/// Where no run starts, each branch below only logs. A trick setter who has not run yet begins
	/// a set run, and a copier begins a copy run only once the setter has run.
	/// </summary>
	void OnClick()
	{
        Debug.Log("PLAYER SETTING TRICK id:" + match.idOfPlayerSettingTheTrick + " name:" + match.nameForThisPlayerID(match.idOfPlayerSettingTheTrick) + " game ID:" + match.objectId);

        if (matchIsOver == false)
        {
            if (_loggedInPlayerIsSettingTrick)
            {
                Debug.Log("player is setting trick");
                if (_loggedInPlayerHasTakenTurn == true)
                {
                    Debug.Log("you've set the trick already, waiting for others to copy");
                }
                else
                {
                    Debug.Log("player to set the trick");
                    GameManager.Instance.MultiplayerBeginSetRun(match);
                }
            }
            else
            {
                Debug.Log("another player is the trick setter");
                if (_playerSettingTrickHasTakenTurn == true)
                {
                    Debug.Log("trick has been set, your turn to copy");
                    GameManager.Instance.MultiplayerBeginCopyRun(match);
                }
                else
                {
                    Debug.Log("wait for other player to set the trick");
                }
            }
        }
        else
        {      
            // On a finished match, a click turns on the activity view instead.
            UIManager.Instance.setActivityView = true;
        }
	}

    void OnGameWasClosed()
    {

    }

    #region Game Status




    /// <summary>
    /// Returns the first player whose objectId differs from theId, or null when every player
    /// matches.
    /// </summary>
    private Player GetOpponentTo( string theId )
    {
        foreach (Player player in _players)
        {
            if (player.objectId != theId)
            {
                return player;
            }
        }
        return null;
    }

    #endregion
}
