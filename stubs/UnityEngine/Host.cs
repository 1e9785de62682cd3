// The host's side of the engine stand-in (Unity's player loop): it holds the device settings,
// ticks frames, delivers clicks, touches and key presses, and keeps the scene's objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		// Device settings.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int screenWidth = 1280;
		public static int screenHeight = 720;
		public static float dpi = 320;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		/// <summary>The levels of the build settings, by index.</summary>
		public static string[] levels = new string[0];
		/// <summary>When set, Network.player.ipAddress answers this instead of this machine's address.</summary>
		public static string ipAddress;
		/// <summary>Seconds each frame lasts on the simulated clock.</summary>
		public static float frameStep = 1f / 60f;
		/// <summary>Unity logs a script's exception and goes on; set this to have it thrown to the host.</summary>
		public static bool rethrowExceptions;
		/// <summary>Whether the Android capture plugin supports video capture, and whether Instagram is installed.</summary>
		public static bool captureSupported, instagramAvailable;

		internal static Vector2? click;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];
		internal static readonly List<string> log = new List<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static string pendingLevel;

		/// <summary>The lines written through Debug so far.</summary>
		public static string[] Log()
		{
			lock (log) return log.ToArray();
		}

		/// <summary>A click at a screen point (GUI coordinates), seen by the next frame's OnGUI.</summary>
		public static void Click(float x, float y)
		{
			click = new Vector2(x, y);
		}

		/// <summary>A key that Input.GetKeyDown reports during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		/// <summary>The touches Input reports from now on.</summary>
		public static void SetTouches(params Touch[] current)
		{
			touches = current;
		}

		/// <summary>A GameObject outside the scene, for Instantiate to copy: it gets no life cycle.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		/// <summary>Empties the scene and starts the clock, the input and the log again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			pendingLevel = null;
			Time.Restart();
			Application.loadedLevelIndex = 0;
			click = null;
			keysDown.Clear();
			touches = new Touch[0];
			lock (log) log.Clear();
			AndroidJavaProxy.handed.Clear();
			PlayerPrefs.Unload();
			Random.Seed(0);
		}

		/// <summary>Runs frames of the player loop.</summary>
		public static void Tick(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			Time.Advance(frameStep);
			foreach (MonoBehaviour mb in Live())
			{
				if (mb.started || !IsLive(mb)) continue;
				mb.started = true;
				Messages.Call(mb, "Start", null);
			}
			Send("FixedUpdate");
			Send("Update");
			RunInvokes();
			// Coroutines go on in a disabled script; only deactivation stops them.
			foreach (MonoBehaviour mb in Live(false))
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && c.lastStepFrame != Time.frameCount && !c.Step()) mb.coroutines.Remove(c);
			Send("LateUpdate");
			Send("OnGUI");
			click = null;
			keysDown.Clear();
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null) LoadPendingLevel();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && IsLive(mb)) Messages.Call(mb, message, null);
		}

		static bool IsLive(MonoBehaviour mb, bool requireEnabled = true)
		{
			return !mb.isDestroyed && mb.awoken && (mb.enabled || !requireEnabled) && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Live(bool requireEnabled = true)
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && IsLive((MonoBehaviour)c, requireEnabled)) live.Add((MonoBehaviour)c);
			return live;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(g => g.inScene).ToArray();
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) go.DeactivateHierarchy();
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			// A component made with new (no GameObject) is only marked destroyed.
			if (c != null && c.gameObject != null)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c.gameObject.activeInHierarchy && c.gameObject.inScene) c.OnBecameInactive();
				if (c.awoken) Messages.Call(c, "OnDestroy", null);
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			obj.isDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken) Messages.Call(c, "OnDestroy", null);
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
				c.isDestroyed = true;
			}
			go.isDestroyed = true;
			objects.Remove(go);
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float delay)
		{
			invokes.Add(new PendingInvoke { due = Time.time + delay, target = target, methodName = methodName });
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke p in invokes.ToArray())
			{
				if (p.due > Time.time) continue;
				invokes.Remove(p);
				if (p.target) Messages.Call(p.target, p.methodName, null);
			}
		}

		class PendingInvoke
		{
			public float due;
			public MonoBehaviour target;
			public string methodName;
		}

		/// <summary>Unloads all but the DontDestroyOnLoad objects and tells the rest the level is loaded.</summary>
		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in SceneObjects().ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			int index = Array.IndexOf(levels, level);
			Application.loadedLevelIndex = index;
			foreach (MonoBehaviour mb in Live()) Messages.Call(mb, "OnLevelWasLoaded", index);
		}
	}
}
