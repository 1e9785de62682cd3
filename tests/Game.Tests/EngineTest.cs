using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty scene, a fresh clock and its own data folder.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Host.Reset();
		Host.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", GetType().Name);
		if (Directory.Exists(Host.dataPath)) Directory.Delete(Host.dataPath, true);
		Host.rethrowExceptions = true;
		Host.frameStep = 1f / 60f;
		Host.captureSupported = Host.instagramAvailable = false;
	}

	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	/// <summary>Fits the skater's board with its physics, sounds and collisions; the skater starts on the ground.</summary>
	protected static BoardPhysics FitBoard(PlayerController player)
	{
		GameObject board = player.boardTransform.gameObject;
		board.AddComponent<Rigidbody>();
		player.boardScript = board.AddComponent<BoardScript>();
		player.boardScript.jumpSystem = board.AddComponent<JumpSystem>();
		player.boardScript.jumpSystem.arrowTargetLandingForward = new GameObject("arrow").transform;
		BoardPhysics physics = board.AddComponent<BoardPhysics>();
		physics.boardScript = player.boardScript;
		DeckSounds sounds = new GameObject("sounds").AddComponent<DeckSounds>();
		sounds.transform.parent = board.transform;
		sounds.impactSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.bearingSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.bearingSource.clip = new AudioClip();
		sounds.bearingSource.Play();
		sounds.grindSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.grindSource.clip = new AudioClip();
		BoardCollision collision = board.AddComponent<BoardCollision>();
		collision.jumpSystem = player.boardScript.jumpSystem;
		collision.grindTriggers = new GameObject("grindTriggers");
		collision.grindTriggers.SetActive(false);
		player.isGrounded = true;
		return physics;
	}

	/// <summary>The host's collision message for the board meeting an object of that layer: 9 is ground, 16 a rail.</summary>
	protected static void Contact(PlayerController player, string message, int layer)
	{
		player.boardTransform.SendMessage(message, new Collision { gameObject = new GameObject { layer = layer } });
	}

	/// <summary>The board goes into the air turning at that rate, in its own degrees a second (x invert, y spin, z flip), as the skate controller puts it there.</summary>
	protected static void Launch(PlayerController player, Vector3 angularVelocity)
	{
		BoardPhysics physics = player.boardTransform.GetComponent<BoardPhysics>();
		physics.SwitchToFenretecPhysics();
		physics.AngularVelocity = angularVelocity;
	}
}
