// Stand-in for the Prime31 plugins the game's boot uses: Play Game Services (a local player whose id
// comes from this machine's user; silent sign-in succeeds at once; achievements unlocked are
// remembered) and Etcetera (Android alerts are remembered; the host presses their button).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		/// <summary>The achievements unlocked so far, by id.</summary>
		public static readonly List<string> unlockedAchievements = new List<string>();

		static bool signedIn;
		static readonly GPGPlayerInfo localPlayer = new GPGPlayerInfo { playerId = Environment.UserName, validAvatarSource = "avatar:" + Environment.UserName };

		public static bool isSignedIn() { return signedIn; }

		/// <summary>The local player is signed in, and GPGManager tells its listeners.</summary>
		public static void attemptSilentAuthentication()
		{
			signedIn = true;
			GPGManager.OnAuthenticationSucceeded(localPlayer.playerId);
		}

		public static void signOut() { signedIn = false; }
		public static void enableDebugLog(bool shouldEnable) { }
		/// <summary>There is no image to load.</summary>
		public static void loadProfileImageForUri(string uri) { }
		public static GPGPlayerInfo getLocalPlayerInfo() { return signedIn ? localPlayer : null; }

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!unlockedAchievements.Contains(achievementId)) unlockedAchievements.Add(achievementId);
		}
	}

	public class GPGManager : MonoBehaviour
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;

		internal static void OnAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
		}
	}

	public static class EtceteraAndroid
	{
		/// <summary>The alerts shown so far: title, message and button.</summary>
		public static readonly List<string[]> alerts = new List<string[]>();

		public static void showAlert(string title, string message, string positiveButton)
		{
			alerts.Add(new[] { title, message, positiveButton });
			Debug.Log("Alert: " + title + " " + message + " [" + positiveButton + "]");
		}
	}

	public class EtceteraAndroidManager : MonoBehaviour
	{
		public static event Action<string> alertButtonClickedEvent;

		/// <summary>The host presses the button of the alert shown last.</summary>
		public static void PressAlertButton()
		{
			string[] alert = EtceteraAndroid.alerts[EtceteraAndroid.alerts.Count - 1];
			if (alertButtonClickedEvent != null) alertButtonClickedEvent(alert[2]);
		}
	}
}

public class GPGPlayerInfo
{
	public string playerId;
	public string validAvatarSource;
}
