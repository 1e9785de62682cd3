// Stand-in for the Prime31 plugins the game uses: Play Game Services, Etcetera (Android alerts)
// and Google in-app billing.
using System;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public static class PlayGameServices
	{
		public static bool isSignedIn() { throw new NotImplementedException(); }
		public static void attemptSilentAuthentication() { throw new NotImplementedException(); }
		public static void enableDebugLog(bool shouldEnable) { throw new NotImplementedException(); }
		public static void loadProfileImageForUri(string uri) { throw new NotImplementedException(); }
		public static GPGPlayerInfo getLocalPlayerInfo() { throw new NotImplementedException(); }
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { throw new NotImplementedException(); }
	}

	public class GPGManager : MonoBehaviour
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
	}

	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton) { throw new NotImplementedException(); }
	}

	public class EtceteraAndroidManager : MonoBehaviour
	{
		public static event Action<string> alertButtonClickedEvent;
	}

	public static class GoogleIAB
	{
		public static void init(string publicKey) { throw new NotImplementedException(); }
	}
}

public class GPGPlayerInfo
{
	public string playerId;
	public string validAvatarSource;
}
