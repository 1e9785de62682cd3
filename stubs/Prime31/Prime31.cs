// Stand-in for the Prime31 plugins the game's boot uses: Play Game Services and Etcetera (Android
// alerts).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		/// <summary>The achievements unlocked so far, by id.</summary>
		public static readonly List<string> unlockedAchievements = new List<string>();

		public static bool isSignedIn() { throw new NotImplementedException(); }
		public static void attemptSilentAuthentication() { throw new NotImplementedException(); }
		public static void enableDebugLog(bool shouldEnable) { throw new NotImplementedException(); }
		public static void loadProfileImageForUri(string uri) { throw new NotImplementedException(); }
		public static GPGPlayerInfo getLocalPlayerInfo() { throw new NotImplementedException(); }
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!unlockedAchievements.Contains(achievementId)) unlockedAchievements.Add(achievementId);
		}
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
}

public class GPGPlayerInfo
{
	public string playerId;
	public string validAvatarSource;
}
