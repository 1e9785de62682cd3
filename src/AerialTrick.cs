using System;
using UnityEngine;

/// <summary>
/// A trick in the air. Its id is the action's two digits, then two digits each for the stance, the
/// flips, the board's spin in quarter turns, its invert in quarter turns and the body's rotation in
/// quarter turns: "030001040000" is a regular tre flip (one flip, a 360 shuvit).
/// </summary>
[Serializable]
public class AerialTrick : Trick
{
	public int flips;
	public int spins;
	public int inverts;
	public int bodyRots;
	/// <summary>
	/// How cleanly the trick was landed; an id does not carry it.
	/// </summary>
	public string cleanness = string.Empty;

	public AerialTrick()
	{
		_playerAction = PlayerAction.aerialTrick;
	}

	/// <summary>
	/// A string shorter than twelve characters, or with non-numeric pairs, throws.
	/// </summary>
	public AerialTrick(string trickIdIn)
	{
		_playerAction = (PlayerAction)Convert.ToInt32(trickIdIn.Substring(0, 2));
		_playerStance = (Stances)Convert.ToInt32(trickIdIn.Substring(2, 2));
		flips = Convert.ToInt32(trickIdIn.Substring(4, 2));
		spins = Convert.ToInt32(trickIdIn.Substring(6, 2));
		inverts = Convert.ToInt32(trickIdIn.Substring(8, 2));
		bodyRots = Convert.ToInt32(trickIdIn.Substring(10, 2));
	}

	public override string trickId
	{
		get
		{
			return Mathd.IntAsTwoDigitString((int)_playerAction) + Mathd.IntAsTwoDigitString((int)_playerStance)
				+ Mathd.IntAsTwoDigitString(flips) + Mathd.IntAsTwoDigitString(spins)
				+ Mathd.IntAsTwoDigitString(inverts) + Mathd.IntAsTwoDigitString(bodyRots);
		}
	}

	/// <summary>
	/// Spin, invert and flip in that order, e.g. "360 SHUVIT KICKFLIP"; "OLLIE" when the board did
	/// none of them.
	/// </summary>
	public override string trickName
	{
		get
		{
			string name = string.Empty;
			if (spins > 0) name += (spins * 90) + " SHUVIT ";
			if (inverts > 0) name += (inverts * 90) + " INVERT ";
			if (flips > 1) name += flips + "X ";
			if (flips > 0) name += "KICKFLIP";
			name = name.Trim();
			return name == string.Empty ? "OLLIE" : name;
		}
	}

	/// <summary>
	/// Icons are named after the board's spin in degrees, like the manual's "000-Shuv-Manual-T".
	/// </summary>
	public override string iconName
	{
		get { return Mathd.IntAsThreeDigitString(spins * 90) + "-Shuv" + (flips > 0 ? "-Flip" : string.Empty); }
	}

	public override string bodyRotIconName
	{
		get { return bodyRots > 0 ? "Body-" + Mathd.IntAsThreeDigitString(bodyRots * 90) : string.Empty; }
	}

	public override string cleannessString { get { return cleanness; } }


	/// <summary>
	/// Matches only another aerial trick with the same id; position and time are ignored.
	/// </summary>
	public override bool TestEvent(RunEvent otherEvent)
	{
		if (typeof(AerialTrick).IsAssignableFrom(otherEvent.GetType()))
		{
			return ((Trick)otherEvent).trickId == this.trickId;
		}
		return false;
	}
}
