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
}
