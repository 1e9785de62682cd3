using System;
using UnityEngine;

/// <summary>
/// The run browser menu (M50): its run bars and save slots.
/// </summary>
public class UIM50Manager : MonoBehaviour {

	public int currentRunPos;
	public bool isTouchingARunBar;
	public RunBarTest currentRunBar;

	public void AffixObjectIdToRunInSlot (int saveSlot, string objectId) {
		throw new NotImplementedException();
	}
}
