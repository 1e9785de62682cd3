/*
 * Holds one player event: an action kind, a world position and a time. The XmlInclude attributes
 * let XmlSerializer handle the trick subclasses when they are serialized as RunEvent. TestEvent
 * decides whether another event counts as the same event; subclasses override it with their own
 * matching.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlInclude(typeof(AerialTrick))]
[XmlInclude(typeof(Trick))]
[XmlInclude(typeof(ManualTrick))]
[XmlInclude(typeof(GrindTrick))]
public class RunEvent
{
    public Mathd.Vector3Serializable actionPos;
    public PlayerAction _playerAction;
    public float _actionTime;

    /// <summary>
    /// Events sent from the player, generally held in runner.runnerData.eventQueue
    /// </summary>
    public RunEvent()
    {
        _playerAction = PlayerAction.none;
        actionPos.V3 = Vector3.zero;
        _actionTime = 0;
    }

    public RunEvent(PlayerAction playerAction, Vector3 actionPosIn, float actionTime)
    {
        _playerAction = playerAction;
        actionPos.V3 = actionPosIn;
        _actionTime = actionTime;
    }

    public PlayerAction playerAction { get { return _playerAction; } }
    public float actionTime { get { return _actionTime; } }

    public bool isCatch { get { return _playerAction == PlayerAction.catching; } }
    public bool isGrind { get { return _playerAction == PlayerAction.grind; } }
    public bool isAerialTrick { get { return _playerAction == PlayerAction.aerialTrick; } }
    /// <summary>
    /// Only aerials, grinds and manuals count as tricks; skill and catching do not.
    /// </summary>
    public bool isTrick { get { return _playerAction == PlayerAction.aerialTrick || _playerAction == PlayerAction.grind || _playerAction == PlayerAction.manual; } }
    public bool isJump { get { return _playerAction == PlayerAction.jump; } }
    public bool isLand { get { return _playerAction == PlayerAction.land; } }

    public bool isManual { get { return _playerAction == PlayerAction.manual; } }

    public void SubtractActionTime(float timeSub)
    {
        // No clamp, so the time can go negative.
        _actionTime -= timeSub;
    }

    public bool IsWithinActionRadius(RunEvent otherEvent, float radius)
    {
        // The radius acts as a diameter: with radius 4, events match only when strictly less than
        // 2 units apart.
        return (otherEvent.actionPos.V3 - this.actionPos.V3).magnitude < (radius / 2.0f);
    }

    /// <summary>
    /// intended to be overridden by derived classes.
    /// </summary>
    public virtual bool TestEvent(RunEvent otherEvent)
    {
        // A jump matches only another jump within jumpEventRadius, and a land matches only another
        // land at any distance. Any other action in otherEvent returns true whatever this event's
        // action is.
        if (otherEvent.playerAction == PlayerAction.jump)
        {
            if (!IsWithinActionRadius(otherEvent, RunManager.Instance.jumpEventRadius))  // Don't call it a jump if it's a careless physX flop!
                return false;

            if (this.playerAction == PlayerAction.jump)   // "event" here is actually the Same type of event from another runner.
            {
                return true;
            }
            else
                return false;
        }
        else if (otherEvent.playerAction == PlayerAction.land)
        {
            if (this.playerAction == PlayerAction.land)   // "event" here is actually the Same type of event from another runner.
            {
                return true;
            }
            else
                return false;
        }                                                                                    
        else
            return true;
    }

    /// <summary>
    /// These numeric values are written into trick id strings (manual is 7), so reordering or
    /// inserting members changes existing ids.
    /// </summary>
    public enum PlayerAction
    {
        none,
        jump,
        land,
        aerialTrick,
        grind,
        skill,
        catching,
        manual
    }
}
