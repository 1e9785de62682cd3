/*
 * Wraps a native Android capture class. Most methods open that Java class, call the static method
 * of the same name and dispose the handle. Results come back through nested AndroidJavaProxy
 * callbacks that forward to C# delegates. checkCapture runs the queries only after Init reports a
 * connection, and reports false at the first failing step. startRecording starts capture and only
 * logs state codes, and the last methods query or open Instagram through the same class.
 */
using UnityEngine;

public static class VideoCaptureWrapper
{
    private static System.Action<int> sq;
		
    /// <summary>
    /// The current Unity activity and a ConnectedStatusCallback that wraps the three delegates go
    /// to Java Init. The outcome arrives later through that callback, not as a return value.
    /// </summary>
    public static void Init(System.Action success, System.Action<string> failed, System.Action<int> suspend)
	{

		Debug.Log ("Clien Start");
		ConnectedStatusCallback isCallBack = new ConnectedStatusCallback(success, failed, suspend);
		using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
		{
			using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				// currentActivity is UnityPlayer's static field for the running activity, passed
				// on to Java Init.
				using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					j.CallStatic("Init", activity, isCallBack);
				}
			}
		}
    }

    /// <summary>
    /// Blocks on the Java call and returns its boolean directly, unlike the callback-based queries
    /// below.
    /// </summary>
    public static bool isCaptureSupported()
    {
        using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
        {
	        return  j.CallStatic<bool>("isCaptureSupported");
        }
    }

    /// <summary>
    /// The answer reaches onRes through the proxy's onResult; nothing is returned here.
    /// </summary>
    public static void isAnyCaptureFileModeSupported(System.Action<bool> onRes)
    {
        using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
        {
            j.CallStatic("isAnyCaptureFileModeSupported", new AnyFileModeCaptureSupportedCallback(onRes));
        }
    }

    /// <summary>
    /// onAvailStatusChanged runs each time Java calls onAvailabilityChanged on the proxy.
    /// </summary>
    public static void isCaptureAvailable(System.Action<bool> onAvailStatusChanged)
    {
        using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
        {
            j.CallStatic("isCaptureAvailable", new AvailableCallback(onAvailStatusChanged));
        }
    }

    /// <summary>
    /// stateCallback receives raw integer state codes; startRecording names codes 1 to 4 in its
    /// logs.
    /// </summary>
    public static void startCapture(System.Action<int> stateCallback)
    {
        using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
        {
            j.CallStatic("startCapture", new StateCallback(stateCallback));
        }
    }


	/// <summary>
	/// Each nested proxy names a Java interface. Java calls its lowercase method by name, and the
	/// proxy forwards to its stored delegate, skipping the call when that delegate is null.
	/// </summary>
	public class AnyFileModeCaptureSupportedCallback: AndroidJavaProxy
	{
		public System.Action<bool> result;
		public AnyFileModeCaptureSupportedCallback(System.Action<bool> onRes): base ("com.example.john.videocapture.MainActivity$AnyFileModeCaptureSupportedCallback")
		{

			result = onRes;
		}

		void onResult(bool isSupported)
		{
			if(result != null)
			{
				result(isSupported);
			}
		}
	}
	public class StateCallback : AndroidJavaProxy
	{
		public System.Action<int> stateChanged;
		public StateCallback(System.Action<int> stateCallback):base("com.example.john.videocapture.MainActivity$StateCallback")
		{
			stateChanged = stateCallback;
		}

		void onStateChanged(int state)
		{
			if(stateChanged != null)
			{
				stateChanged(state);
			}
		}
	}

	public class AvailableCallback : AndroidJavaProxy
	{
		public System.Action<bool> availabilityChanged;
		public AvailableCallback(System.Action<bool> cb):base("com.example.john.videocapture.MainActivity$AvailabilityCallback")
		{
			availabilityChanged = cb;
		}

		void onAvailabilityChanged(bool isAvailable)
		{
			if(availabilityChanged != null)
			{
			
				Debug.Log("availability changed callback is not empty : VideoCaptureAndroid");
				availabilityChanged(isAvailable);
			}
		}
	}
	/// <summary>
	/// Routes the three connection outcomes from Java to the delegates given to Init.
	/// </summary>
	public class ConnectedStatusCallback : AndroidJavaProxy
	{
		public System.Action success;
		public System.Action<string> failed;
		public System.Action<int> suspend;
		public ConnectedStatusCallback( System.Action onSuccess,System.Action<string> onFailed,System.Action<int> onSuspend):base("com.example.john.videocapture.MainActivity$ConnectedStatusCallback")
		{
			success = onSuccess;
			failed = onFailed;
			suspend=onSuspend;
		}

		void onConnected()
		{
			if(success != null)
			{
		
				Debug.Log("onConnected is not empty : VideoCaptureAndroid");
				success();
			}
		}

		void onConnectionSuspended(int i)
		{
			if(suspend != null)
			{
				
				Debug.Log("suspend is not empty : VideoCaptureAndroid");
				suspend(i);
			}
		}

		void onConnectionFailed(string error)
		{
			if(failed != null)
			{
			
				Debug.Log("failed is not empty : VideoCaptureAndroid");
				failed(error);
			}
		}
	}

    /// <summary>
    /// Example: connected, capture supported, file mode supported, so onResult gets whatever
    /// availability value Java reports; if any earlier step fails, onResult gets false.
    /// </summary>
    public static void checkCapture(System.Action<bool> onResult)
    {

		VideoCaptureWrapper.Init (() => {

			// Runs once the file-mode query answers; true hands onResult to isCaptureAvailable, so
			// availability values reach the caller directly.
			System.Action<bool> anyFileMode =(bool supported)=>{

				if (supported)
				{
					isCaptureAvailable(onResult);

				}
				else
				{
					Debug.Log("all filemode capture quality modes is unsupported");
					onResult(false);
				}

               

			};
			// The blocking support check decides whether the file-mode query is sent at all.
			if (isCaptureSupported())
			{
				isAnyCaptureFileModeSupported(anyFileMode);
			}
			else
			{
				Debug.Log("is capture supported false");
				onResult(false);
			}

        }, (string s) => {
            // A failed connection and a suspension both report false.
            onResult(false);
        }, (int i) => {
            onResult(false);
        });

    }

    public static void startRecording()
    {
        // Only logs; codes outside 1 to 4 produce no output. Example: code 3 logs STOPPED.
        startCapture((int stateCode) =>
        {
			if(stateCode==1){

				Debug.Log("state changed to SHOWN");

			}
			else if(stateCode==2){
				Debug.Log("state changed to STARTED");
			}
			else if(stateCode==3){
				Debug.Log("state changed to STOPPED");

			}
			else if(stateCode==4){
				Debug.Log("state changed to DISMISSED");
			}
		
        });
    }

	/// <summary>
	/// Like isCaptureSupported, a blocking query that returns the Java boolean directly.
	/// </summary>
	public static bool isInstagramAvailable()
	{
		using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
		{
			return  j.CallStatic<bool>("isInstagramAvailable");
		}
	}

	/// <summary>
	/// This and openInstagramView only forward to the Java static methods and return nothing.
	/// </summary>
	public static void openInstagram()
	{
		using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
		{
			j.CallStatic("openInstagram");
		}
	}
	public static void openInstagramView()
	{
		using (AndroidJavaClass j = new AndroidJavaClass("com.example.john.videocapture.MainActivity"))
		{
			j.CallStatic("openInstagramView");
		}
	}
}
