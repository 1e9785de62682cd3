using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 21 to 23: the board's physics, its collisions and the surfaces it rolls on.</summary>
public class BoardTests : EngineTest, IDisposable
{
	PlayerController player;
	GameObject board;
	Rigidbody body;
	BoardPhysics physics;
	BoardCollision collision;
	DeckSounds sounds;
	PhysicMaterial concrete = new PhysicMaterial("concrete");
	SkateSurface defaultSurface, concreteSurface;
	readonly List<RunEvent> runEvents = new List<RunEvent>();
	readonly int[] rotationEvents = new int[3];
	int stacks;

	public BoardTests()
	{
		EventManager.onRunActionE += OnRunAction;
		EventManager.onStackE += OnStack;
		EventManager.onKickFlipRotE += OnKickFlip;
		EventManager.onShuvitSpinE += OnShuvit;
		EventManager.onShuvit360SpinE += OnShuvit360;
	}

	public void Dispose()
	{
		EventManager.onRunActionE -= OnRunAction;
		EventManager.onStackE -= OnStack;
		EventManager.onKickFlipRotE -= OnKickFlip;
		EventManager.onShuvitSpinE -= OnShuvit;
		EventManager.onShuvit360SpinE -= OnShuvit360;
	}

	void OnRunAction(RunEvent e) { runEvents.Add(e); }
	void OnStack(bool b) { stacks++; }
	void OnKickFlip(bool b) { rotationEvents[0]++; }
	void OnShuvit(bool b) { rotationEvents[1]++; }
	void OnShuvit360(bool b) { rotationEvents[2]++; }

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " but was " + actual);
	}

	/// <summary>The skater, the board (physics, collisions, sounds under it, grind points from nose to tail) and the surfaces.</summary>
	void MakeBoard()
	{
		Make<DHTools>();
		player = Make<PlayerController>();
		board = new GameObject("board");
		player.boardTransform = board.transform;
		physics = FitBoard(player);
		physics.testForceMult = 1;
		body = board.GetComponent<Rigidbody>();
		body.maxAngularVelocity = float.PositiveInfinity;
		player.boardScript.wheels = new GameObject("wheels").AddComponent<Wheels>();
		player.boardScript.wheels.transform.parent = board.transform;

		sounds = board.GetComponentInChildren<DeckSounds>();
		collision = board.GetComponent<BoardCollision>();
		float[] along = { 0.5f, 0.3f, -0.3f, -0.5f };
		collision.grindPointTransforms = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			collision.grindPointTransforms[i] = new GameObject("grindPoint" + i).transform;
			collision.grindPointTransforms[i].parent = board.transform;
			collision.grindPointTransforms[i].localPosition = new Vector3(0, 0, along[i]);
		}

		SurfaceManager surfaces = Make<SurfaceManager>();
		defaultSurface = new SkateSurface { boardImpacts = new[] { new AudioClip() }, wheelImpacts = new[] { new AudioClip() } };
		concreteSurface = new SkateSurface { physicMaterial = concrete, boardImpacts = new[] { new AudioClip() }, wheelImpacts = new[] { new AudioClip() } };
		surfaces.skateSurfaces = new[] { defaultSurface, concreteSurface };
		surfaces.grindSurfaces = new[] { new GrindSurface() };
		Roll(concrete);
	}

	/// <summary>The wheels touch a surface of that material.</summary>
	void Roll(PhysicMaterial material)
	{
		Collider surface = new GameObject("surface").AddComponent<Collider>();
		surface.sharedMaterial = material;
		player.boardScript.wheels.SendMessage("OnCollisionEnter", new Collision { gameObject = surface.gameObject, collider = surface });
	}

	/// <summary>A contact with an object of that layer; each contact is "thisTag/otherTag".</summary>
	void Send(string message, int layer, float speed = 0, params string[] contacts)
	{
		GameObject other = new GameObject("surface");
		other.layer = layer;
		ContactPoint[] points = new ContactPoint[contacts.Length];
		for (int i = 0; i < contacts.Length; i++)
		{
			string[] tags = contacts[i].Split('/');
			points[i] = new ContactPoint { thisCollider = Tagged(tags[0]), otherCollider = Tagged(tags[1]) };
		}
		board.SendMessage(message, new Collision { gameObject = other, contacts = points, relativeVelocity = new Vector3(0, -speed, 0) });
	}

	static Collider Tagged(string tag)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		return go.AddComponent<Collider>();
	}

	[Fact]
	public void BoardPhysicsInBothModes()
	{
		MakeBoard();
		physics.initialTrickAngVel = new Vector3(0, 90, 0);
		Host.Tick();
		Near(new Vector3(0, Mathf.PI / 2, 0), body.angularVelocity);
		body.velocity = new Vector3(0, 3, 5);
		Host.Tick();

		physics.SwitchToFenretecPhysics();
		Assert.True(physics.isInAir);
		Near(new Vector3(0, 90, 0), physics.AngularVelocity);
		Near(Vector3.zero, body.angularVelocity);
		physics.AngularVelocity = new Vector3(0, 400, 720);
		Host.Tick(30);
		Assert.Equal(new[] { 1, 1, 0 }, rotationEvents);
		Host.Tick(30);
		Assert.Equal(new[] { 1, 1, 1 }, rotationEvents);
		float flip, spin, invert;
		physics.GetAngularDeltaCounterValues(out flip, out spin, out invert);
		Assert.InRange(spin, 399.9f, 400.1f);

		// Back on the ground the board takes the last settled pose and speed again.
		board.transform.position = new Vector3(9, 9, 9);
		player.SetOnGround();
		Assert.True(player.isGrounded);
		Assert.False(physics.isInAir);
		Near(Vector3.zero, board.transform.position);
		Near(new Vector3(0, 3, 5), physics.Velocity);
		Near(Vector3.zero, body.angularVelocity);
		Assert.False(physics.AnyAngularDeltaPastRightAngle());

		physics.ResetState();
		Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
			| RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, body.constraints);
		Near(Vector3.zero, body.velocity);
		Host.Tick();
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
	}

	[Fact]
	public void ANewAirPhaseFiresTheFlipEventAgain()
	{
		MakeBoard();
		Host.Tick();
		for (int phase = 1; phase <= 2; phase++)
		{
			physics.SwitchToFenretecPhysics();
			physics.AngularVelocity = new Vector3(0, 0, 720);
			Host.Tick(60);
			Assert.Equal(phase, rotationEvents[0]);
			player.SetOnGround();
		}
	}

	[Fact]
	public void ScriptedVelocityReadsBackWhatWasSet()
	{
		MakeBoard();
		Host.Tick();
		body.velocity = new Vector3(0, 2, 0);
		physics.SwitchToFenretecPhysics();
		physics.Velocity = new Vector3(1, 5, 1);
		Near(new Vector3(1, 5, 1), physics.Velocity);
		player.SetOnGround();

		// Double moving, the script moves the board and the body only adds its vertical speed.
		player.doubleMoveRigid = true;
		body.velocity = new Vector3(0, 0, 6);
		physics.SwitchToFenretecPhysics();
		Near(Vector3.zero, body.velocity);
		physics.Velocity = new Vector3(0, 0, 3);
		Near(new Vector3(0, 0, 3), physics.Velocity);
		Host.Tick(60);
		Near(new Vector3(0, 0, 3), board.transform.position);
	}

	[Fact]
	public void DampedTorqueSkipsANonFiniteAxisAndTurnsTheShortWay()
	{
		MakeBoard();
		Host.Tick();
		// An unset target rotation has no axis.
		physics.DampTorqueTowards(Quaternion.identity, new Quaternion(), 10, 0);
		Near(Vector3.zero, body.angularVelocity);
		physics.DampTorqueTowards(Quaternion.identity, Quaternion.Euler(0, 90, 0), 10, 0);
		Assert.True(body.angularVelocity.y > 0);
		body.angularVelocity = Vector3.zero;
		physics.DampTorqueTowards(Quaternion.identity, Quaternion.Euler(0, 270, 0), 10, 0);
		Assert.True(body.angularVelocity.y < 0);
	}

	[Fact]
	public void BoardCollisions()
	{
		MakeBoard();
		Host.Tick();
		player.isGrounded = true;
		Send("OnCollisionExit", 9);
		Assert.False(player.isGrounded);
		physics.SwitchToFenretecPhysics();
		Host.Tick(20);
		Send("OnCollisionEnter", 9, 4, "wheel/ground");
		Assert.True(player.isGrounded);
		Assert.False(physics.isInAir);
		Assert.Equal(new[] { RunEvent.PlayerAction.jump, RunEvent.PlayerAction.land }, runEvents.Select(e => e.playerAction));
		Assert.Equal(Time.time, runEvents[1].actionTime);
		Assert.Null(sounds.impactSource.lastOneShot);

		Send("OnCollisionExit", 9);
		body.velocity = new Vector3(0, 0, 4);
		Send("OnCollisionEnter", 16);
		Assert.True(player.isGrinding);
		Assert.True(collision.grindTriggers.activeSelf);
		Assert.Equal("041", ((Trick)runEvents.Last()).trickId);
		Send("OnCollisionStay", 16);
		Assert.True(sounds.grindSource.isPlaying);
		Assert.Equal(0.5f, sounds.grindSource.volume);
		Send("OnCollisionExit", 16);
		Host.Tick(12);
		Assert.False(player.isGrinding);
		Assert.False(collision.grindTriggers.activeSelf);
		Host.Tick(60);
		Assert.False(sounds.grindSource.isPlaying);

		// Upside down onto the ground: a stack, not a landing.
		physics.SwitchToFenretecPhysics();
		board.transform.rotation = Quaternion.Euler(0, 0, 180);
		Send("OnCollisionEnter", 9, 10);
		Assert.Equal(1, stacks);
		Assert.True(player.IsStacked);
		Assert.True(player.isGrounded);
		Assert.False(physics.isInAir);
		Assert.Equal(4, runEvents.Count);
	}

	GrindBoardPoint PointWith(params string[] triggerTags)
	{
		collision.ResetState();
		foreach (string tag in triggerTags) collision.TriggerEntered(new GameObject { tag = tag });
		return collision.CurrentGrindPoint();
	}

	[Fact]
	public void GrindPointPrecedence()
	{
		MakeBoard();
		Host.Tick();
		Assert.Equal(GrindBoardPoint.noseAxle, PointWith("GrindingFrontAxle"));
		Assert.Equal(GrindBoardPoint.tailKick, PointWith("GrindingNose", "GrindingTail"));
		Assert.Equal(GrindBoardPoint.middle, PointWith("GrindingTail", "GrindingBoard"));
		Assert.Equal(GrindBoardPoint.tailAxle, PointWith("GrindingRearAxle", "GrindingTail"));
		Assert.Equal(GrindBoardPoint.noseAxle, PointWith("GrindingFrontAxle", "GrindingBoard"));

		// Both axles, or none, ask the rail: its nearest point to the board is by the tail.
		FenretecSpline rail = Make<FenretecSpline>();
		rail.transform.position = new Vector3(0, 0, 3);
		foreach (Vector3 p in new[] { new Vector3(-5, 0, -0.6f), new Vector3(5, 0, -0.6f), new Vector3(5, 0, 10) })
		{
			FenretecSplineNode node = new FenretecSplineNode();
			node.spline = rail;
			node.Position = p;
			rail.nodes.Add(node);
		}
		collision.jumpSystem.lastJumpEvent = new JumpEvent { rail = rail };
		Assert.Equal(GrindBoardPoint.tailKick, PointWith("GrindingFrontAxle", "GrindingRearAxle"));
		collision.TriggerExited(new GameObject { tag = "GrindingFrontAxle" });
		Assert.Equal(GrindBoardPoint.tailAxle, collision.CurrentGrindPoint());

		// With no jump event the board's own position stands in; the first of two equals wins.
		collision.jumpSystem.lastJumpEvent = null;
		Assert.Equal(GrindBoardPoint.noseAxle, PointWith());
		Assert.Contains("Error: CurrentGrindPoint() No last jump event!", Host.Log());
	}

	[Fact]
	public void ANewRailContactCancelsTheGrindExit()
	{
		MakeBoard();
		Host.Tick();
		Send("OnCollisionEnter", 16);
		Send("OnCollisionExit", 16);
		Host.Tick(5);
		Send("OnCollisionEnter", 16);
		Host.Tick(20);
		Assert.True(player.isGrinding);
		Assert.Single(runEvents);
		Send("OnCollisionExit", 16);
		Host.Tick(8);
		Assert.True(player.isGrinding);
		Host.Tick(2);
		Assert.False(player.isGrinding);
	}

	[Fact]
	public void AStackedBoardLandsNothingButItsHitsSound()
	{
		MakeBoard();
		Host.Tick();
		player.IsStacked = true;
		Send("OnCollisionEnter", 9, 4, "boardmodel/leftShoe");
		Assert.Empty(runEvents);
		Assert.Null(sounds.impactSource.lastOneShot);
		Send("OnCollisionEnter", 9, 4, "ground/boardmodel");
		Assert.Same(concreteSurface.boardImpacts[0], sounds.impactSource.lastOneShot);
		Assert.Equal(4 * 0.115f, sounds.impactSource.lastOneShotVolume, 4);
		Assert.True(sounds.bearingSource.isPlaying);
		Send("OnCollisionEnter", 9, 20, "wheel/ground");
		Assert.Same(concreteSurface.wheelImpacts[0], sounds.impactSource.lastOneShot);
		Assert.Equal(1f, sounds.impactSource.lastOneShotVolume);
		Assert.False(sounds.bearingSource.isPlaying);
	}

	[Fact]
	public void Surfaces()
	{
		MakeBoard();
		Host.Tick();
		Assert.Same(concreteSurface, SurfaceManager.currentSkateSurface);
		Assert.Same(concreteSurface, SurfaceManager.GetSkateSurface(concrete));
		Assert.Same(defaultSurface, SurfaceManager.GetSkateSurface(null));
		Roll(new PhysicMaterial("ice"));
		Assert.Same(defaultSurface, SurfaceManager.currentSkateSurface);
		Roll(concrete);
		UnityEngine.Object.Destroy(concrete);
		Host.Tick();
		Assert.Same(defaultSurface, SurfaceManager.currentSkateSurface);
		DeckSounds.Instance.DoBoardImpactGround(0.5f);
		Assert.Same(defaultSurface.boardImpacts[0], sounds.impactSource.lastOneShot);
	}
}
