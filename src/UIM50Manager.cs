using System.Linq;
using UnityEngine;

/// <summary>
/// The run browser menu (M50): its run bars and save slots.
/// </summary>
public class UIM50Manager : MonoBehaviour {

	public int currentRunPos;
	public bool isTouchingARunBar;
	public RunBarTest currentRunBar;

	/// <summary>The menu's save-slot bars, shown or not.</summary>
	public RunBarTest[] saveSlotBars {
		get { return GetComponentsInChildren<RunBarTest>(true).Where(bar => bar.isSaveSlot).ToArray(); }
	}

	/// <summary>
	/// A submitted run's server id goes to the run in its save slot, whose plays are then kept up to
	/// date. A slot with no run takes nothing.
	/// </summary>
	public void AffixObjectIdToRunInSlot (int saveSlot, string objectId) {
		foreach (RunBarTest bar in saveSlotBars) {
			if (bar.userRunSaveSlot == saveSlot && !bar.isRunNullOrEmpty) {
				bar.run.objectId = objectId;
				RunManager.Instance.savedRunIdList.Add(objectId);
			}
		}
	}
}
