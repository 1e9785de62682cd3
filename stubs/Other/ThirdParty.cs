// Stand-ins for small third-party pieces: DOTween's Tweener, BlurEffect (a Standard Assets image
// effect), ConsoleBase (Facebook SDK example scaffolding), Flurry, GameAnalytics, the free-disk-space
// plugin i_disk, ZipHelper (gzip of UTF-8 text) and the namespaces the scripts import but do not use.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
	}
}

namespace GameAnalyticsSDK
{
	/// <summary>Remembers the design events it is given.</summary>
	public class GameAnalytics : MonoBehaviour
	{
		public static readonly List<string> designEvents = new List<string>();

		public static void NewDesignEvent(string eventName)
		{
			designEvents.Add(eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			designEvents.Add(eventName + ":" + eventValue);
		}
	}
}

// A namespace of another assembly exists for a compiler only where a type is in it.
namespace FacebookPOCHelpers { class Placeholder { } }
namespace ArabicSupport { class Placeholder { } }
namespace CurvedLineRenderer { class Placeholder { } }
namespace com.dawnosaur.zip { class Placeholder { } }

public class BlurEffect : MonoBehaviour
{
}

public class ConsoleBase : MonoBehaviour
{
}

/// <summary>Remembers the sessions started with it.</summary>
public class FlurryAgent
{
	static readonly FlurryAgent instance = new FlurryAgent();
	public readonly List<string> sessionKeys = new List<string>();

	public static FlurryAgent Instance { get { return instance; } }

	public void onStartSession(string apiKey)
	{
		sessionKeys.Add(apiKey);
	}
}

public static class i_disk
{
	/// <summary>Free megabytes on the drive of the data path.</summary>
	public static int freeSpace()
	{
		return (int)(new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace / (1024 * 1024));
	}
}

public static class ZipHelper
{
	public static byte[] CompressString(string text)
	{
		using (MemoryStream output = new MemoryStream())
		{
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) gzip.Write(Encoding.UTF8.GetBytes(text));
			return output.ToArray();
		}
	}

	public static string UncompressString(byte[] compressed)
	{
		using (GZipStream gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8)) return reader.ReadToEnd();
	}
}
