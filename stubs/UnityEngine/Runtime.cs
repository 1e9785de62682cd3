// Stand-in for Unity's runtime services: Time (simulated by Host), Application, PlayerPrefs
// (a file under persistentDataPath), Debug, Screen, SystemInfo, Network and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		internal static void Advance(float step)
		{
			realtimeSinceStartup += step;
			deltaTime = step * _timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Restart()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
			_timeScale = 1;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		internal static int loadedLevelIndex;

		public static RuntimePlatform platform { get { return Host.platform; } }
		/// <summary>The folder exists, as on a device.</summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.dataPath); return Host.dataPath; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		public static int loadedLevel { get { return loadedLevelIndex; } }
		public static int levelCount { get { return Host.levels.Length; } }

		public static string loadedLevelName
		{
			get { return loadedLevelIndex >= 0 && loadedLevelIndex < Host.levels.Length ? Host.levels[loadedLevelIndex] : string.Empty; }
		}

		/// <summary>Loads at the end of the frame: every object but the DontDestroyOnLoad ones goes.</summary>
		public static void LoadLevel(int index)
		{
			LoadLevel(Host.levels[index]);
		}

		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
		}

		/// <summary>Nothing is opened; the address is logged.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
		}
	}

	/// <summary>Typed values by key, kept in PlayerPrefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> values;
		static string loadedFrom;
		/// <summary>Parse continuations may write from other threads.</summary>
		static readonly object sync = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string[]>();
				}
				return values;
			}
		}

		internal static void Unload()
		{
			lock (sync) values = null;
		}

		static string Get(string key, string type)
		{
			string[] v;
			lock (sync) return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Set(key, "s", value); }
		public static void SetInt(string key, int value) { Set(key, "i", value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		/// <summary>Every change goes to the file at once, so it outlives a crash.</summary>
		static void Set(string key, string type, string value)
		{
			lock (sync) Values[key] = new[] { type, value };
			Save();
		}

		public static void Save()
		{
			lock (sync)
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			}
		}
	}

	/// <summary>Writes to the console and keeps each line for the host (Host.Log()); safe from any thread.</summary>
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			lock (Host.log) Host.log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void Break() { Write(string.Empty, "Debug.Break"); }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
		public static float dpi { get { return Host.dpi; } }
	}

	/// <summary>Reads this machine; a host may set other values to play another device.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = Environment.MachineName;
		public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
		public static int processorCount { get; set; } = Environment.ProcessorCount;
		public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int graphicsMemorySize { get; set; }
	}

	public struct NetworkPlayer
	{
		public string ipAddress
		{
			get
			{
				if (Host.ipAddress != null) return Host.ipAddress;
				var address = NetworkInterface.GetAllNetworkInterfaces()
					.Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					.SelectMany(n => n.GetIPProperties().UnicastAddresses)
					.Select(a => a.Address)
					.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
				return address == null ? "0.0.0.0" : address.ToString();
			}
		}
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}
}
