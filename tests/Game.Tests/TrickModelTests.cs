using System;
using UnityEngine;
using Xunit;

public class TrickModelTests : EngineTest
{
	public TrickModelTests()
	{
		Make<RunManager>().jumpEventRadius = 4f;
	}

	static RunEvent At(RunEvent.PlayerAction action, float x)
	{
		return new RunEvent(action, new Vector3(x, 0, 0), 0);
	}

	[Fact]
	public void TrickModel()
	{
		Assert.True(At(RunEvent.PlayerAction.jump, 0).TestEvent(At(RunEvent.PlayerAction.jump, 1.5f)));
		Assert.True(At(RunEvent.PlayerAction.land, 0).TestEvent(At(RunEvent.PlayerAction.land, 50)));

		ManualTrick nose = new ManualTrick("071");
		Assert.Equal("071", nose.trickId);
		Assert.Equal("NOSE MANUAL", nose.trickName);
		Assert.True(nose.TestEvent(new ManualTrick(false, new Vector3(9, 9, 9), 3f, Stances.regular)));

		AerialTrick tre = new AerialTrick("030001040000");
		Assert.Equal("030001040000", tre.trickId);
		Assert.Equal("360 SHUVIT KICKFLIP", tre.trickName);
		Assert.True(tre.isAerialTrick);

		GrindTrick grind = new GrindTrick("045");
		Assert.Equal("045", grind.trickId);
		Assert.Equal("BOARDSLIDE", grind.trickName);
		Assert.True(grind.isGrind);

		Assert.Equal("Virtual property undefined", new Trick().trickName);
	}

	[Fact]
	public void JumpsMatchOnlyJumpsStrictlyInsideHalfTheRadius()
	{
		RunEvent jump = At(RunEvent.PlayerAction.jump, 0);
		Assert.False(jump.TestEvent(At(RunEvent.PlayerAction.jump, 2f)));
		Assert.False(At(RunEvent.PlayerAction.land, 0).TestEvent(At(RunEvent.PlayerAction.jump, 1f)));
		Assert.False(At(RunEvent.PlayerAction.jump, 0).TestEvent(At(RunEvent.PlayerAction.land, 0)));
	}

	[Fact]
	public void AnyOtherActionAlwaysMatches()
	{
		Assert.True(At(RunEvent.PlayerAction.jump, 0).TestEvent(At(RunEvent.PlayerAction.grind, 100)));
	}

	[Fact]
	public void TricksMatchOnlyTheirOwnKindAndId()
	{
		Assert.False(new ManualTrick("070").TestEvent(new ManualTrick("071")));
		Assert.False(new ManualTrick("070").TestEvent(new GrindTrick("040")));
		Assert.False(new AerialTrick("030001040000").TestEvent(new AerialTrick("030001020000")));
		Assert.True(new GrindTrick("041").TestEvent(new GrindTrick("041")));
	}

	[Fact]
	public void ShortIdsThrow()
	{
		Assert.ThrowsAny<ArgumentException>(() => new ManualTrick("07"));
		Assert.ThrowsAny<ArgumentException>(() => new AerialTrick("0300"));
	}
}
