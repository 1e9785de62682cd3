/*
 * One player's row in a pass-and-play match. It counts that player's letters, shows them through
 * an SKATELabel, and on click asks GameManager to begin a set run or a copy run, depending on
 * UIM41Manager's current and trick-setting players. UIM41Manager creates each row, assigns
 * UIM41ManagerScript, and turns rows on and off through isActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassNPlayPlayerPanel : MonoBehaviour
{
    [HideInInspector]
    public UIM41Manager UIM41ManagerScript;
    public UILabel nameLabel;
    public UIButtonMessage UIButtonMessageScript;
    public UIButton UIButtonScript;
    public SKATELabel playerSkateLabel;
    public GameObject disclosureRevealButton;
    public Transform winnerText;
    public Transform loserText;
    private int _skateLetters = 0; 

    public string playerName
    {
        set
        {
            nameLabel.text = value;
        }
    }

    public int skateLetters
    {
        get
        {
            return _skateLetters;
        }
        set
        {
            _skateLetters = value;
        }
    }

    /// <summary>
    /// A player with five letters has spelled the whole word and is out. UIM41Manager skips such
    /// rows when it passes the turn.
    /// </summary>
    public bool isStillInPlay
    {
        get
        {
            return skateLetters < 5;
        }
    }

    /// <summary>
    /// Only the active row has its reveal button and both button components enabled, so only it
    /// takes clicks. Its letter display also blinks the mark after its last letter, or its first
    /// letter if it has none.
    /// </summary>
    public bool isActive
    {
        set
        {
            disclosureRevealButton.SetActive(value);
            UIButtonMessageScript.enabled = value;
            UIButtonScript.enabled = value;
            SetSKATELetters(value);
        }        
    }

    

    /// <summary>
    /// The first click before the match has started logs the start with the player count and calls
    /// StartPassNPlayGame. Every click then begins either a set run or a copy run.
    /// </summary>
    public void OnClick()
    {
        if (UIM41ManagerScript.matchStarted == false)
        {
            Dictionary<string, string> analyticParams = new Dictionary<string, string>()
            {
                {"Action", "Game Started"}
                ,{"Number Of Players", UIM41ManagerScript.noOfPlayers.ToString()}
            };

            AnalyticsManager.LogKinesisEvent("Game Started", -1, -1, -1, -1, UIM41ManagerScript.noOfPlayers.ToString(), "_", "_", "_", PlayerManager.stars, 0);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PNP:GameStarted:NoPlayers", (float)UIM41ManagerScript.noOfPlayers);
            GameManager.Instance.StartPassNPlayGame();
        }

        if (UIM41ManagerScript.isCurrentPlayerSetting == true)
        {
            GameManager.Instance.PassNPlayBeginSetRun();
        }
        else
        {
            GameManager.Instance.PassNPlayBeginCopyRun();
        }
    
     
    }

    public void SetAsWinner()
    {
        playerSkateLabel.transform.active = false;
        winnerText.active = true;
        disclosureRevealButton.SetActive(false);
        UIButtonMessageScript.enabled = false;
        UIButtonScript.enabled = false;
    }

    /// <summary>
    /// Once the letter count reaches five, the letters are hidden and the loser text is shown
    /// instead.
    /// </summary>
    void SetSKATELetters(bool isSetting)
    {
        playerSkateLabel.SetSKATELetters(_skateLetters, isSetting);
        
        if (!isStillInPlay)
        {
            playerSkateLabel.transform.active = false;
            loserText.active = true;
        }
    }

}
