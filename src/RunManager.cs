using System;
using System.Collections.Generic;
using Parse;
using UnityEngine;

/// <summary>
/// Keeps the recorded and public runs: the sampling rate, the browse lists and the cached runs.
/// </summary>
public class RunManager : MonoBehaviour {

	public static bool cachedLevelRunsExist;

	public int crumbsPerSecond = 30;
	public Transform cubeSplinePos;
	public float jumpEventRadius = 4f;
	public bool isRecording;
	public List<string> savedRunIdList = new List<string>();

	private static RunManager _instance = null;
	public static RunManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	public void UpdateSavedRuns (List<ParseObject> runs) {
		throw new NotImplementedException();
	}

	public void CreateBrowseListFromRunBundles (List<object> runBundles) {
		throw new NotImplementedException();
	}

	public void BuildRunListFromCachedFilesForLevel () {
		throw new NotImplementedException();
	}

	public LocationCrumb GetStartCrumbFromRandomRun () {
		throw new NotImplementedException();
	}

	public void RunBrowserReplayStart () {
		throw new NotImplementedException();
	}
}
