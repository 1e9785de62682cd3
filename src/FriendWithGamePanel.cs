/*
 * A list row for one friend. Write-only properties push the name and rating text into their
 * labels, a bool picks which of two backgrounds shows, and draggablePanel hands the row's drag
 * input to a scroll view. Start hides SPRNode when the row first runs.
 */
using UnityEngine;

public class FriendWithGamePanel : MonoBehaviour {

    public Transform activeBackground;
    public Transform inactiveBackground;
    public Transform SPRNode;
    public UITexture playerPicTex;
    public UILabel nameLabel;
    public UILabel eloScoreLabel;
    public UIDragScrollView dragPanelContents;
    public UIToggle rockCheckbox;

    
    public UIToggle paperCheckbox;
    public UIToggle scissorsCheckbox;
    
    public UserProfile userProfile;

    public string playerName
    {
        set
        {
            nameLabel.text = value;
        }
    }

    public string playerEloScore
    {
        set
        {
            eloScoreLabel.text = value;
        }
    }

    /// <summary>
    /// Reads and writes the scroll view on dragPanelContents, so dragging this row scrolls whatever
    /// list it is assigned to.
    /// </summary>
    public UIScrollView draggablePanel
    {
        get
        {
            return dragPanelContents.scrollView;
        }
        set
        {
            dragPanelContents.scrollView = value;
        }
    }

    /// <summary>
    /// True shows the inactive background and hides the active one, and false does the reverse.
    /// After any set, exactly one of the two is shown.
    /// </summary>
    public bool playerCurrentlyInMatch
    {
        set
        {
            if (value == true)
            {
                activeBackground.active = false;
                inactiveBackground.active = true;
            }
            else
            {
                activeBackground.active = true;
                inactiveBackground.active = false;
            }
        }
    }

    public void Start()
    {
        SPRNode.active = false;

        
    }

    #region UI Events
    public void OnRock()
    {
        Debug.Log("OnRock 0");
        
    }
    public void OnPaper()
    {
    }
    public void OnScissors()
    {
    }
    #endregion

    #region Game Management    
    void StartGameWithPlayer()
    {
        
        
    }

    void createAMatchWithAUserEventHandler()
    {

    }

    void getMatchesEventHandler()
    {

    }
    #endregion


}
