using System;

/// <summary>
/// A grind or slide on a rail. Its id is the action's two digits, then one digit for the part of
/// the board on the rail (GrindBoardPoint): "041" is a nosegrind.
/// </summary>
[Serializable]
public class GrindTrick : Trick
{
	public GrindBoardPoint grindPoint;

	public GrindTrick()
	{
		_playerAction = PlayerAction.grind;
	}

	/// <summary>
	/// A string shorter than three characters, or not numeric, throws.
	/// </summary>
	public GrindTrick(string trickIdIn)
	{
		_playerAction = (PlayerAction)Convert.ToInt32(trickIdIn.Substring(0, 2));
		grindPoint = (GrindBoardPoint)Convert.ToInt32(trickIdIn.Substring(2, 1));
	}

	public override string trickId
	{
		get { return Mathd.IntAsTwoDigitString((int)_playerAction) + (int)grindPoint; }
	}

	public override string trickName
	{
		get
		{
			switch (grindPoint)
			{
				case GrindBoardPoint.noseAxle: return "NOSEGRIND";
				case GrindBoardPoint.tailAxle: return "5-0 GRIND";
				case GrindBoardPoint.noseKick: return "NOSESLIDE";
				case GrindBoardPoint.tailKick: return "TAILSLIDE";
				case GrindBoardPoint.middle: return "BOARDSLIDE";
				default: return "50-50 GRIND";
			}
		}
	}

	public override string iconName { get { return "000-Shuv-Grind"; } }

	public override string bodyRotIconName { get { return string.Empty; } }

	public override string cleannessString { get { return string.Empty; } }

	/// <summary>
	/// Matches only another grind on the same part of the board.
	/// </summary>
	public override bool TestEvent(RunEvent otherEvent)
	{
		if (typeof(GrindTrick).IsAssignableFrom(otherEvent.GetType()))
		{
			return ((Trick)otherEvent).trickId == this.trickId;
		}
		return false;
	}
}
