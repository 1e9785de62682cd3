using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;

/// <summary>
/// Keeps the recorded and public runs: the sampling rate, the browse list of public runs (built
/// from the cloud's run bundles or from the level's cached run files) and the saved runs' ids.
/// </summary>
public class RunManager : MonoBehaviour {

	static string _cachedLevel;

	public int crumbsPerSecond = 30;
	public Transform cubeSplinePos;
	public float jumpEventRadius = 4f;
	public bool isRecording;
	public List<string> savedRunIdList = new List<string>();
	/// <summary>Builds the runs from their bundles (its CreateRunFromParseBundle).</summary>
	public ParseErrorSlayer parseErrorSlayer;
	public List<Run> browseRunList = new List<Run>();

	private static RunManager _instance = null;
	public static RunManager Instance { get { return _instance; } }

	void Awake () {
		if (_instance == null) _instance = this;
	}

	/// <summary>
	/// The level's runs were fetched and cached in this session; until then they are fetched again.
	/// </summary>
	public static bool cachedLevelRunsExist {
		get { return _cachedLevel != null && _cachedLevel == PlayerManager.lastPlayedLevel; }
	}

	static string levelCacheFolder {
		get { return Path.Combine(Application.persistentDataPath, "Runs_" + PlayerManager.lastPlayedLevel); }
	}

	/// <summary>The saved runs take the plays the server counted for them.</summary>
	public void UpdateSavedRuns (List<ParseObject> runs) {
		foreach (RunBarTest bar in UIManager.Instance.M50Manager.saveSlotBars) {
			foreach (ParseObject runObject in runs) {
				if (!bar.isRunNullOrEmpty && runObject.ObjectId == bar.run.objectId && runObject.ContainsKey("plays")) {
					bar.run.plays = Convert.ToInt32(runObject["plays"]);
				}
			}
		}
	}

	/// <summary>
	/// Builds the browse list from the cloud's bundles, one run a frame, and caches the runs as the
	/// level's files.
	/// </summary>
	public void CreateBrowseListFromRunBundles (List<object> runBundles) {
		StartCoroutine(BuildBrowseList(runBundles.Count, i => {
			Dictionary<string, object> runParseBundle = (Dictionary<string, object>)runBundles[i];
			return parseErrorSlayer.CreateRunFromParseBundle(runParseBundle, "Run_Browser_Run_" + i, (ParseObject)runParseBundle["theRun"]);
		}, true));
	}

	public void BuildRunListFromCachedFilesForLevel () {
		string[] files = Directory.Exists(levelCacheFolder) ? Directory.GetFiles(levelCacheFolder).OrderBy(f => f).ToArray() : new string[0];
		StartCoroutine(BuildBrowseList(files.Length, i => {
			Run run = parseErrorSlayer.CreateEmptyRun("Run_Browser_Run_" + i);
			run.FillRunDataFromSerializedString(File.ReadAllText(files[i]));
			return run;
		}, false));
	}

	/// <summary>
	/// A run whose data could not be read is dropped. The others wait, hidden, for a run bar to show
	/// them. CloudManager hears when the list is done.
	/// </summary>
	IEnumerator BuildBrowseList (int count, Func<int, Run> buildRun, bool cache) {
		foreach (Run old in browseRunList) if (old != null) FenreNor.DestroyGameObjectWithMeshes(old.gameObject);
		browseRunList.Clear();
		string folder = levelCacheFolder;
		if (cache) {
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
		}
		for (int i = 0; i < count; i++) {
			Run run = buildRun(i);
			if (run.isNullOrEmpty) {
				FenreNor.DestroyGameObjectWithMeshes(run.gameObject);
			} else {
				run.runType = RunType.publicRun;
				run.active = false;
				browseRunList.Add(run);
				if (cache) File.WriteAllText(Path.Combine(folder, Mathd.IntAsThreeDigitString(i) + ".run"), run.SerializeRunData());
			}
			yield return null;
		}
		if (cache) _cachedLevel = PlayerManager.lastPlayedLevel;
		CloudManager.Instance.RunsFinishedBuilding();
	}

	/// <summary>
	/// A copy of a random public run's start, or null when there is none.
	/// </summary>
	public LocationCrumb GetStartCrumbFromRandomRun () {
		List<Run> runs = browseRunList.Where(r => r != null && r.startLocationCrumb != null).ToList();
		if (runs.Count == 0) return null;
		return (LocationCrumb)(LocationCrumbSerializable)runs[UnityEngine.Random.Range(0, runs.Count)].startLocationCrumb;
	}

	/// <summary>
	/// The run a bar has just shown starts its run-browser replay.
	/// </summary>
	public void RunBrowserReplayStart () {
		foreach (RunBarTest bar in FindObjectsOfType(typeof(RunBarTest))) {
			if (!bar.isRunNullOrEmpty && bar.run.active && !bar.run.isReplayPlaying) bar.run.OnEnterInspectorMode();
		}
	}
}
