/*
 * Represents a manual trick held on the tail or the nose, stored as a RunEvent whose action is
 * manual. It is built either from a position, time and stance through Initialize, or from a
 * three-character id string. trickId writes that same id form back out, and TestEvent compares two
 * manual tricks by it, so a tail manual never matches a nose manual.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ManualTrick : Trick
{
    public bool _isTailManual;

    public ManualTrick()
    {
        Initialize(true, Vector3.zero, 0.0f, Stances.regular);
    }

    public ManualTrick(string trickIdIn)
    {
        // The first two characters are the action number and the third is the side, e.g. "070"
        // gives action 7 (manual) and a tail manual; Substring throws on ids shorter than three
        // characters and Convert throws on non-digits.
        int id = Convert.ToInt32(trickIdIn.Substring(0, 2));
        this._playerAction = (PlayerAction)id;
        id = Convert.ToInt32(trickIdIn.Substring(2, 1));
        this._isTailManual = (id == 0) ? true : false;
    }

    public ManualTrick(bool isTailManual, Vector3 actionPosIn, float actionTimeIn, Stances playerStance)
    {
        Initialize(isTailManual, actionPosIn, actionTimeIn, playerStance);
    }

    public override string trickName
    {
        get
        {
            if (isTailManual) return "MANUAL";
            else return "NOSE MANUAL";
        }
    }

    public override string iconName { get { return "000-Shuv-Manual-T"; } }

    public override string bodyRotIconName { get { return string.Empty; } }

    public override string cleannessString { get { return string.Empty; } }

    public override string trickId
    {
        get
        {
            // The action number followed by 0 for tail or 1 for nose, the layout the string
            // constructor reads back.
            return Mathd.IntAsTwoDigitString((int)_playerAction) + (_isTailManual ? "0" : "1");
        }
    }

    public string IconName(out bool iconVertFlip)
    {
        // Nose manuals reuse the tail icon flipped vertically, matching spriteVertFlip in
        // Initialize.
        iconVertFlip = (isTailManual) ? false : true;
        return this.iconName;
    }

    /// <summary>
    /// override from RunEvent.TestEvent
    /// </summary>
    public override bool TestEvent(RunEvent otherEvent)
    {
        // Accepts ManualTrick and any subclass; every other event type fails.
        if (typeof(ManualTrick).IsAssignableFrom(otherEvent.GetType()))
        {
            return (((Trick)otherEvent).trickId == this.trickId);
        }

        return false;
    }

    private void Initialize(bool isTailManualIn, Vector3 actionPosIn, float actionTimeIn, Stances playerStance)
    {
        _playerAction = RunEvent.PlayerAction.manual;
        this.actionPos.V3 = actionPosIn;
        this._actionTime = actionTimeIn;

        this._isTailManual = isTailManualIn;
        this.spriteVertFlip = (isTailManualIn) ? false : true;
        this._playerStance = playerStance;
    }

    public bool isTailManual { get { return _isTailManual; } }
    public bool isNoseManual { get { return !_isTailManual; } }
}
