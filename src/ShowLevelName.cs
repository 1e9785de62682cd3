/*
 * On entering the state, looks up the loaded scene's name in a fixed table and shows the matching
 * title through UIManager, then finishes. Scenes not in the table only log a message and show
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Fenretec's Actions")]
public class ShowLevelName : FsmStateAction
{
	/// <summary>
	/// Keys are scene names and values are the on-screen location titles; two scene names may share
	/// one title.
	/// </summary>
	static readonly Dictionary<string, string> levelNameDict = new Dictionary<string, string>()
	{
		{ "Tutorial_Final", "PRACTICE ZONE"},
		{ "Berrics_Final", "THE BERRICS, CALIFORNIA"},
		{ "Berrics_Final_test", "THE BERRICS, CALIFORNIA"},
		{ "StonerPlaza_Final", "STONER PARK, CALIFORNIA"},
		{ "Woodward_Final", "THE WOODWARD PLAZA, PA"},
		{ "LovePark_Final", "LOVE PARK, PHILADELPHIA"},
		{ "CarlsbadGap_Final", "CARLSBAD GAP, CALIFORNIA"},
		{ "ElToro_Final", "EL TORO HIGH, CALIFORNIA"},
		{ "HollywoodHigh_Final", "HOLLYWOOD HIGH, CALIFORNIA"},
		{ "Wallenberg_Final", "WALLENBERG, SAN FRANCISCO"},
		{ "MACBA_Final", "MACBA, SPAIN"},
		{ "LES_Final", "L.E.S. COLEMAN SKATEPARK, NEW YORK"}
	};

	public override void OnEnter()
	{
		// The key check keeps the indexer below from throwing KeyNotFoundException for scenes not
		// in the table.
		if (levelNameDict.ContainsKey(Application.loadedLevelName))
		{
			UIManager.Instance.NewDisplayItem("", levelNameDict[Application.loadedLevelName], "", true, false);
		}
		else
		{
			Debug.Log("level name not found");
		}

		Finish();
	}

	private void AfterDelay()
	{
		UIManager.Instance.NewDisplayItem("", "LOS ANGELES, CA" , "", true, false);
	}
}
