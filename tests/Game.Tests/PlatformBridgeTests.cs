using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 30 to 35: video capture, permission callbacks, message receivers, billing init, screen grab, test components.</summary>
public class PlatformBridgeTests : EngineTest
{
	const string Capture = "com.example.john.videocapture.MainActivity$";

	static bool Logged(string line)
	{
		return Host.Log().Contains(line);
	}

	[Fact]
	public void VideoCapture()
	{
		Host.captureSupported = Host.instagramAvailable = true;
		List<bool> results = new List<bool>();
		VideoCaptureWrapper.checkCapture(results.Add);
		Assert.Equal(new[] { true }, results);
		Assert.True(VideoCaptureWrapper.isInstagramAvailable());
		VideoCaptureWrapper.openInstagram();
		VideoCaptureWrapper.openInstagramView();
		Assert.True(Logged("Java call: com.example.john.videocapture.MainActivity.openInstagramView"));

		VideoCaptureWrapper.startRecording();
		AndroidJavaProxy overlay = AndroidJavaProxy.Handed(Capture + "StateCallback");
		for (int state = 0; state <= 5; state++) overlay.Invoke("onStateChanged", state);
		string[] states = Host.Log().Where(l => l.StartsWith("state changed to ")).ToArray();
		Assert.Equal(new[] { "state changed to SHOWN", "state changed to STARTED", "state changed to STOPPED", "state changed to DISMISSED" }, states);
	}

	[Fact]
	public void NoCaptureOrConnectionLossReportsUnsupportedAndMissingHandlersAreSkipped()
	{
		List<bool> results = new List<bool>();
		VideoCaptureWrapper.checkCapture(results.Add);
		Assert.True(Logged("is capture supported false"));
		AndroidJavaProxy connection = AndroidJavaProxy.Handed(Capture + "ConnectedStatusCallback");
		connection.Invoke("onConnectionFailed", "SERVICE_MISSING");
		connection.Invoke("onConnectionSuspended", 2);
		Assert.Equal(new[] { false, false, false }, results);
		Assert.True(Logged("failed is not empty : VideoCaptureAndroid"));
		Assert.True(Logged("suspend is not empty : VideoCaptureAndroid"));

		VideoCaptureWrapper.isAnyCaptureFileModeSupported(null);
		VideoCaptureWrapper.isCaptureAvailable(null);
		Assert.False(Logged("availability changed callback is not empty : VideoCaptureAndroid"));
	}

	[Fact]
	public void PermissionCallbacks()
	{
		List<string> events = new List<string>();
		PermissionCallback.grantedEvent = code => events.Add("granted " + (AndroidPermission.Permission)code);
		PermissionCallback.deniedEvent = code => events.Add("denied " + (AndroidPermission.Permission)code);
		PermissionCallback.rationaleEvent = code => events.Add("rationale " + (AndroidPermission.Permission)code);
		PermissionCallback.exceptionEvent = (code, message) => events.Add("exception " + (AndroidPermission.Permission)code + " " + message);
		PermissionCallback handler = new PermissionCallback();
		handler.Invoke("onPermissionGranted", (int)AndroidPermission.WRITE);
		handler.Invoke("onPermissionDenied", (int)AndroidPermission.PHONE);
		handler.Invoke("onShowRationale", (int)AndroidPermission.PHONE);
		handler.Invoke("onPermissionException", (int)AndroidPermission.WRITE, "SecurityException");
		Assert.Equal(new[] { "granted WRITE_EXTERNAL_STORAGE", "denied READ_PHONE_STATE", "rationale READ_PHONE_STATE", "exception WRITE_EXTERNAL_STORAGE SecurityException" }, events);
	}

	[Fact]
	public void MessageReceivers()
	{
		AppLauncherEvent launcher = Make<AppLauncherEvent>();
		YoutubeCallbacks youtube = Make<YoutubeCallbacks>();
		Host.Tick();
		List<string> errors = new List<string>();
		AppLauncherEvent.onSuccess = null;
		AppLauncherEvent.onError = errors.Add;
		launcher.SendMessage("OnSuccess", "com.instagram.android");
		launcher.SendMessage("OnError", "not installed");
		Assert.True(Logged("OnSuccesscom.instagram.android:AppLaunchEvent"));
		Assert.Equal(new[] { "not installed" }, errors);

		foreach (string message in new[] { "OnAuth", "OnCompleted", "OnCancelled", "OnFailed" }) youtube.SendMessage(message, "quota");
		Assert.Equal(new[] { "CB onAuth", "CB completed without errors", "CB Cancelled by user ", "CB Error quota" }, Host.Log().Where(l => l.StartsWith("CB ")));

		Application.LoadLevel("Menu");
		Host.Tick();
		Assert.True(launcher != null);
		Assert.True(youtube == null);
	}

	[Fact]
	public void BillingInit()
	{
		Prime31.IABUIManager billing = Make<Prime31.IABUIManager>();
		Host.Tick();
		Assert.Equal("YOUR_GOOGLE_PLAY_PUBLIC_KEY", Prime31.GoogleIAB.publicKey);
		Application.LoadLevel("Menu");
		Host.Tick();
		Assert.True(billing != null);
	}

	static ScreenGrab MakeGrabber()
	{
		Make<DHTools>();
		Camera camera = Make<Camera>("Main Camera");
		camera.fieldOfView = 45;
		ScreenGrab grab = camera.gameObject.AddComponent<ScreenGrab>();
		Host.Tick();
		return grab;
	}

	[Fact]
	public void ScreenGrabWritesTheCapture()
	{
		ScreenGrab grab = MakeGrabber();
		grab.GrabScreen();
		RenderTexture target = grab.tempCamNode.GetComponent<Camera>().targetTexture;
		Assert.Equal(45, grab.tempCamNode.GetComponent<Camera>().fieldOfView);
		Assert.True(grab.tempCamNode.GetComponent<CamRemoveAlphaFromRenderTex>().isDoing);
		Host.Tick(2);

		byte[] png = File.ReadAllBytes(Path.Combine(Host.dataPath, "loadScreenCapture.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 128 }, png.Take(24));
		Assert.Equal(1, PlayerPrefs.GetInt("loadScreenCaptured"));
		Assert.Equal(0, grab.transform.childCount);
		Assert.Null(RenderTexture.active);
		Assert.True(target == null);
	}

	[Fact]
	public void GrabbingAgainDestroysTheCaptureCameraLeft()
	{
		ScreenGrab grab = MakeGrabber();
		grab.GrabScreen();
		GameObject left = grab.tempCamNode;
		grab.GrabScreen();
		Host.Tick();
		Assert.True(left == null);
		Assert.Equal(1, grab.transform.childCount);
		Host.Tick();
		Assert.Equal(0, grab.transform.childCount);
		Assert.Equal(1, PlayerPrefs.GetInt("loadScreenCaptured"));
	}

	[Fact]
	public void TestComponents()
	{
		string workingDirectory = Environment.CurrentDirectory;
		Environment.CurrentDirectory = Directory.CreateDirectory(Host.dataPath).FullName;
		try
		{
			string text = "kickflip kickflip kickflip kickflip";
			Make<TestZip>().test = text;
			Make<TestButton>();
			Make<TestMonoBehaviour>();
			Make<TestOverrideTransform>();
			Make<InteractiveConsole>();
			Make<DoTweenHolder>().theTween = new DG.Tweening.Tweener();
			Host.Tick();
			Host.Click(50, 50);
			Host.Tick();
			string xml = File.ReadAllText("testerrr.cs");
			Assert.Contains("<base64Binary>", xml);
			Assert.True(Logged(text.Length + " " + ZipHelper.CompressString(text).Length + " " + xml.Length));
			Assert.True(Logged("trans:FenretecSplineNode+FenretecTransform"));
			Assert.True(Logged("transform:(0.0, 1.0, 0.0)"));
		}
		finally
		{
			Environment.CurrentDirectory = workingDirectory;
		}
	}

	[Fact]
	public void ExceptionButtonThrowsOnlyWhenClicked()
	{
		Make<TestExceptionThrow>();
		Host.Tick();
		Host.Click(5, 5);
		Host.Tick();
		Host.Click(100, 40);
		Exception thrown = Assert.Throws<Exception>(() => Host.Tick());
		Assert.Equal("Unhandled Exception yoyoyo!", thrown.Message);

		// Logged, and the frame goes on to destroy the camera made with new.
		Host.rethrowExceptions = false;
		Host.Click(100, 40);
		Host.Tick(2);
		Assert.Equal(2, Host.Log().Count(l => l.StartsWith("Exception: System.Exception: Unhandled Exception yoyoyo!")));
	}
}
