/*
 * Runs a local pass-and-play match over a list of player rows. Two indices into
 * playerPanelScriptArray carry the state: whose turn it is and who sets the trick.
 * PlayerSucceedRun and PlayerFailRun advance these past players already out, and a failed copy
 * adds a letter. When at most one player stays in play, that row is marked winner. AddNewPlayer
 * grows the list up to maxPlayers, and EndMatch tears it down and starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIM41Manager : MonoBehaviour {

	public Transform addPlayerButton;
	public Transform endMatchButton;
	public int maxPlayers;
	public GameObject playerPanelPrefab;
	public Transform creationPos;
	public Transform scrollPanelContents;
	public UITable table;
	
	public List<PassNPlayPlayerPanel> playerPanelScriptArray;
	
	public int _currentPlayerNo;
	public int _playerSettingTrick;
	private int _movesMade;
	
	private bool _matchStarted = false;

    public bool isCurrentPlayerSetting
    {
        get
        {
            return _playerSettingTrick == _currentPlayerNo;
        }
    }

	public bool matchStarted
	{
		get
		{
			return _matchStarted;
		}
	}

	
	public int noOfPlayers
	{
		get{
			return playerPanelScriptArray.Count;
		}
	}
    
	public void Initialize()
	{
        // Adds two rows only when fewer than two exist, so one existing row becomes three.
        if(noOfPlayers < 2)
        {
            AddNewPlayer();
            AddNewPlayer();
        }
	}

    #region Match Begins / Match Ends 
    public void StartMatch()
    {
        _matchStarted = true;
		SetCloseButton();
		

    }

	void SetCloseButton()
	{
		addPlayerButton.active = false;
		endMatchButton.active = true;
	}
	
	void SetAddPlayerButton() {
		addPlayerButton.active = true;
		endMatchButton.active = false;		
	}

	/// <summary>
	/// Destroys every row and resets state, then calls Initialize to start over with two fresh
	/// players, the first of them setting the trick.
	/// </summary>
	public void EndMatch()
	{
        _currentPlayerNo = 0;
        _playerSettingTrick = 0;
        _matchStarted = false;
        foreach (PassNPlayPlayerPanel panel in playerPanelScriptArray)
        {
            DHTools.DestroyGameObjectWithMeshes(panel.gameObject);
        }
		playerPanelScriptArray.Clear();
		
		addPlayerButton.active = true;
		endMatchButton.active = false;
		Initialize();
	}


    /// <summary>
    /// Only a match not yet started is reset on leaving; a started one keeps its rows and state.
    /// </summary>
    public void OnLeaveScreen()
    {
        if (_matchStarted == false)
        {
            EndMatch();
        }
    }
    #endregion 
    

    #region Game Flow and States/Logic
    /// <summary>
    /// A success keeps the setter and passes the turn: when setter 0 succeeds, player 1 copies
    /// next.
    /// </summary>
    public void PlayerSucceedRun()
    {      
		IterateCurrentPlayer();
    }
	
	/// <summary>
	/// A setter's failure passes the setting role on without a letter. A copier's failure adds a
	/// letter first, so a copier who reaches five is skipped by IterateCurrentPlayer. Example with
	/// three players all in play: setter 0 fails, the setter becomes 1, the turn moves to 1, and
	/// player 1 sets next.
	/// </summary>
	public void PlayerFailRun()
	{
        if (_currentPlayerNo == _playerSettingTrick)
		{
            IteratePlayerSettingTrick();
		}
		else
		{
            playerPanelScriptArray[_currentPlayerNo].skateLetters ++;		
		}
		
		IterateCurrentPlayer();

        if (CheckForWinCondition() == true)
        {
        }
    }
	
	void IteratePlayerSettingTrick()
	{
        _playerSettingTrick++;
		
        if (_playerSettingTrick >= noOfPlayers)
        {
            _playerSettingTrick = 0;
        }
       
        // Steps past rows that are out, wrapping to 0. The loop ends only on reaching a row still
        // in play.
        while (playerPanelScriptArray[_playerSettingTrick].isStillInPlay == false)
        {
            _playerSettingTrick++;

            if (_playerSettingTrick >= noOfPlayers)
            {
                _playerSettingTrick = 0;
            }
        }
	}
	
	void IterateCurrentPlayer()
    {
        _currentPlayerNo++;
		
        if (_currentPlayerNo >= noOfPlayers)
        {
            _currentPlayerNo = 0;
        }

        while (playerPanelScriptArray[_currentPlayerNo].isStillInPlay == false)
        {
            _currentPlayerNo++;
			
            if (_currentPlayerNo >= noOfPlayers)
            {
                _currentPlayerNo = 0;
            }
        }
		
		SetActivePlayerPanel();
    }
	
	void SetActivePlayerPanel()
	{	
        // If the current row is out of play, _currentPlayerNo goes up by one, so the next index in
        // this loop is tested as the current row.
        for (int i = 0; i < noOfPlayers; i++)
        {
            if (i == _currentPlayerNo)
            {
                if (playerPanelScriptArray[i].isStillInPlay == true)
                    playerPanelScriptArray[i].isActive = true;
                else
                {
                    playerPanelScriptArray[i].isActive = false;
                    _currentPlayerNo++;
                }
            }
            else
            {
                    playerPanelScriptArray[i].isActive = false;
            }
        }
	}
	
	bool CheckForWinCondition()
	{
		int playersInPlay = 0;
		int indexOfPlayerInPlay = 0;
		
        for (int i = 0; i < noOfPlayers; i++)
        {
            if (playerPanelScriptArray[i].isStillInPlay == true)
            {
                playersInPlay++;
                indexOfPlayerInPlay = i;
            }
        }
		
		// With no player in play, indexOfPlayerInPlay stays 0, so row 0 is marked.
		if(playersInPlay <= 1)
		{
            Debug.LogError("winner! " + indexOfPlayerInPlay);
            playerPanelScriptArray[indexOfPlayerInPlay].SetAsWinner();
			return true;
		}
		return false;
	}
    #endregion
    

    #region Panel Creation
	public void AddNewPlayer()
	{
		if (noOfPlayers < maxPlayers)
		{
			GameObject playerPanel = (GameObject)Instantiate(playerPanelPrefab);
			playerPanel.transform.parent = scrollPanelContents;
            playerPanel.name = Mathd.IntAsFourDigitString(noOfPlayers+1) + playerPanel.name;
			playerPanel.transform.localScale = new Vector3(1f, 1f, 1f);
			playerPanel.transform.localPosition = new Vector3(0f, -448f, 0f);

			playerPanelScriptArray.Add( playerPanel.GetComponent<PassNPlayPlayerPanel>() );
            // Named with the translated term followed by the new count, so the third row ends in
            // 3.
            playerPanelScriptArray[noOfPlayers - 1].playerName = I2.Loc.LocalizationManager.GetTermTranslation("Player", false) + " " + noOfPlayers;

			playerPanelScriptArray[noOfPlayers - 1].UIM41ManagerScript = this;
            
            table.repositionNow = true;
            SetActivePlayerPanel();

        }

        // Once the list is full, the add button is swapped for the end-match button; this check
        // also runs when no row was added.
        if(noOfPlayers == maxPlayers)
        {
            SetCloseButton();
        }
	}
	#endregion
}
