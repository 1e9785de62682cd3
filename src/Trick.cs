using System;
using UnityEngine;

/// <summary>
/// Placeholder strings are returned by every virtual property a subclass does not override. The
/// game's aerials, grinds and manuals override each one the trick display reads.
/// </summary>
[Serializable]
public class Trick :RunEvent
{
    public bool spriteHorzFlip;
    public bool spriteVertFlip;
    public bool bodyRotHorzFlip;
    public Stances _playerStance;
    public Vector3 pos;
    /// <summary>
    /// Serialized as a plain field, so a chain of tricks is written out recursively.
    /// </summary>
    public Trick lastTrick;

    public Trick()
    {
    }

    public virtual string iconName { get { return "Virtual property undefined"; } }
    public virtual string bodyRotIconName { get { return "Virtual property undefined"; } }
    public virtual string trickName { get { return "Virtual property undefined"; } }
    public virtual string trickId { get { return "Virtual property undefined"; } }
    public virtual string cleannessString { get { return "Virtual property undefined"; } }
    public virtual string trickType { get { return "Virtual property undefined"; } }
}
