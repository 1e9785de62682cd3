using System;

/// <summary>
/// The game's event hub: each OnX() raises onXE for whoever listens. The bool the bool events
/// carry means nothing to their listeners.
/// </summary>
public static class EventManager {

	public static event Action<RunEvent> onRunActionE;
	public static event Action<Trick> onTrickActionE;
	public static event Action<Trick> onReplayTrickActionE;
	public static event Action<bool> onPurchaseBoardE;
	public static event Action<bool> onRunCopiedE;
	public static event Action<int> onStarsEarnedE;
	public static event Action<ActivityFeedItemSerializable> onActivityFeedActionE;
	public static event Action<bool> onSaveButtonPushedE;
	public static event Action<bool> onUserRunSlotSelectedE;
	public static event Action<bool> onConfirmSaveRunPushedE;
	public static event Action<bool> onKickFlipRotE;
	public static event Action<bool> onShuvitSpinE;
	public static event Action<bool> onShuvit360SpinE;
	public static event Action<bool> onStackE;

	public static void OnRunAction (RunEvent runEvent) {
		if (onRunActionE != null) onRunActionE(runEvent);
	}

	public static void OnTrickAction (Trick trick) {
		if (onTrickActionE != null) onTrickActionE(trick);
	}

	public static void OnReplayTrickAction (Trick trick) {
		if (onReplayTrickActionE != null) onReplayTrickActionE(trick);
	}

	public static void OnPurchaseBoard () {
		if (onPurchaseBoardE != null) onPurchaseBoardE(true);
	}

	public static void OnRunCopied () {
		if (onRunCopiedE != null) onRunCopiedE(true);
	}

	public static void OnStarsEarned (int delta) {
		if (onStarsEarnedE != null) onStarsEarnedE(delta);
	}

	public static void OnActivityFeedAction (ActivityFeedItemSerializable item) {
		if (onActivityFeedActionE != null) onActivityFeedActionE(item);
	}

	public static void OnSaveButtonPushed () {
		if (onSaveButtonPushedE != null) onSaveButtonPushedE(true);
	}

	public static void OnUserRunSlotSelected () {
		if (onUserRunSlotSelectedE != null) onUserRunSlotSelectedE(true);
	}

	public static void OnConfirmSaveRunPushed () {
		if (onConfirmSaveRunPushedE != null) onConfirmSaveRunPushedE(true);
	}

	public static void OnKickFlipRot () {
		if (onKickFlipRotE != null) onKickFlipRotE(true);
	}

	public static void OnShuvitSpin () {
		if (onShuvitSpinE != null) onShuvitSpinE(true);
	}

	public static void OnShuvit360Spin () {
		if (onShuvit360SpinE != null) onShuvit360SpinE(true);
	}

	public static void OnStack () {
		if (onStackE != null) onStackE(true);
	}
}
