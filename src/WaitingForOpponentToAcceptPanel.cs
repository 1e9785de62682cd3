/*
 * A match row shown while an invite waits for acceptance. UIM40Manager fills its two labels
 * through the write-only text properties and assigns match and the manager reference.
 */
using UnityEngine;

public class WaitingForOpponentToAcceptPanel : MatchPanel
{
    public UIM40Manager uiM40panelManager;
    public UILabel mainTextLabel;
    public UILabel subTextLabel;
    public UITexture uiTexture;
    
    public string mainText
    {
        set
        {
            mainTextLabel.text = value;
        }
    }

    public string subText
    {
        set
        {
            subTextLabel.text = value;
        }
    }

    private Match _match;
    public override Match match
    {
        get
        {
            return _match;
        }
        set
        {
            _match = value;
        }
    }

    public void OnCancel()
    {

    }
    
    void OnGameWasClosed()
    {

    }
}
