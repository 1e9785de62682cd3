// Stand-in for Unity's Android bridge. There is no JVM: AndroidJavaClass answers from stand-ins
// for the Java classes the game names, which behave as a device with video capture or Instagram
// only when the host says so (Host.captureSupported, Host.instagramAvailable), and
// AndroidJavaProxy.Invoke calls the C# method of that name, so a Java callback can be played;
// AndroidJavaProxy.Handed gives the host the proxies the Java side holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal JavaStandIn javaClass;

		public void Dispose()
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)javaClass.GetStatic(fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			javaClass.CallStatic(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)javaClass.CallStatic(methodName, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			javaClass = JavaStandIn.Find(className);
		}
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		internal static readonly Dictionary<string, AndroidJavaProxy> handed = new Dictionary<string, AndroidJavaProxy>();

		/// <summary>Stand-in only: the latest proxy of that interface given to the Java side since Host.Reset, whose callbacks the host plays; null if none.</summary>
		public static AndroidJavaProxy Handed(string javaInterface)
		{
			AndroidJavaProxy proxy;
			return handed.TryGetValue(javaInterface, out proxy) ? proxy : null;
		}

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		/// <summary>A call from the Java side: the C# method of that name gets the arguments.</summary>
		public virtual object Invoke(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) throw new AndroidJavaException("No such proxy method: " + javaInterface + "." + methodName);
			return method.Invoke(this, args);
		}
	}

	/// <summary>A Java class as the bridge sees it: static fields and static methods by name.</summary>
	class JavaStandIn
	{
		readonly string name;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>>();

		JavaStandIn(string name)
		{
			this.name = name;
		}

		static readonly Dictionary<string, JavaStandIn> classes = new Dictionary<string, JavaStandIn>
		{
			{ "com.unity3d.player.UnityPlayer", UnityPlayer() },
			{ "com.example.john.videocapture.MainActivity", VideoCapture() }
		};

		internal static JavaStandIn Find(string className)
		{
			JavaStandIn c;
			if (!classes.TryGetValue(className, out c)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return c;
		}

		internal object GetStatic(string field)
		{
			object value;
			if (!fields.TryGetValue(field, out value)) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + "." + field);
			return value;
		}

		internal object CallStatic(string method, object[] args)
		{
			Func<object[], object> body;
			if (!methods.TryGetValue(method, out body)) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name + "." + method);
			Debug.Log("Java call: " + name + "." + method);
			foreach (AndroidJavaProxy proxy in args.OfType<AndroidJavaProxy>()) AndroidJavaProxy.handed[proxy.javaInterface] = proxy;
			return body(args);
		}

		static JavaStandIn UnityPlayer()
		{
			JavaStandIn c = new JavaStandIn("com.unity3d.player.UnityPlayer");
			c.fields["currentActivity"] = new AndroidJavaObject();
			return c;
		}

		/// <summary>The capture plugin on a device that connects to its services; capture and Instagram are the host's settings.</summary>
		static JavaStandIn VideoCapture()
		{
			JavaStandIn c = new JavaStandIn("com.example.john.videocapture.MainActivity");
			c.methods["Init"] = args => ((AndroidJavaProxy)args[1]).Invoke("onConnected");
			c.methods["isCaptureSupported"] = args => Host.captureSupported;
			c.methods["isAnyCaptureFileModeSupported"] = args => ((AndroidJavaProxy)args[0]).Invoke("onResult", Host.captureSupported);
			c.methods["isCaptureAvailable"] = args => ((AndroidJavaProxy)args[0]).Invoke("onAvailabilityChanged", Host.captureSupported);
			// This device shows no capture overlay; the host may play its states (1 shown, 2 started,
			// 3 stopped, 4 dismissed) on the StateCallback given here.
			c.methods["startCapture"] = args => null;
			c.methods["isInstagramAvailable"] = args => Host.instagramAvailable;
			c.methods["openInstagram"] = args => null;
			c.methods["openInstagramView"] = args => null;
			return c;
		}
	}
}
