/*
 * Records a player's run by sampling several ObjectRecorders and a TouchRecorder at a fixed rate,
 * then replays it, lets the player try to copy it, and saves or loads it as a string.
 * StartRecording begins sampling, LateUpdate stores one crumb on every recorder per sample
 * interval, and StopRecording cuts the stationary start and shifts all times to begin near zero.
 * SerializeRunData packs each recorder's floats as raw bytes into a RunStruct, which is
 * XML-serialized, compressed and XML-serialized again; FillRunDataFromSerializedString reverses
 * those steps, then rebuilds animation curves and the path spline. Replay and copy modes share
 * runMode, the spline built from the recorder tagged SkateboardPath, and the markers held in
 * _runMarkers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using CurvedLineRenderer;
using com.dawnosaur.zip;

// A RUN is a set of data, including time, which is recorded from the player controlled character and then plays
// repeatedly as a loop. A Run holds references to to the multiple ObjectRecorders that record that data.
// All objects record to the same sampling rate (which should be settable by the user). Afraid this might result in a couple of "empty crumbs" when
// there weren't any touch events within a recorded sample. Paying attention to a mobile device's frame rate is vital here.
public class Run : MonoBehaviour
{
	/// <summary>
	/// Replay methods set playingReplay, PauseReplay sets pausedReplay, StartCopyingRun sets
	/// playerDoingRun, and the stop methods return it to none; Update only tracks the spline while
	/// in playerDoingRun.
	/// </summary>
	public enum RunMode { none = 0, playingReplay, pausedReplay, playerDoingRun }; // for establishing what the Run is currently doing

	public bool hasBeenBeaten;
	public RunType runType;

	public string boardModelPath;
	public string shoeModelPath;

	public float minCrumbInterval = 0.1f; // for the recordable objects - index and cube movements are very small, leading to large numbers of records. This reduces the sampling rate a bit.
	public float impulseNodeThresshhold = 0.1f;  // if the angle between nodes A and B exceeds this amount because the objects have stopped moving, for example, then insert another node equidistant between them.

	public String runSerializedString;
	/// <summary>
	/// On load, a missing owner name becomes the text "Null" rather than this default.
	/// </summary>
	public string ownerName = StringTable.noOwnerString;
	public string stance;
	public int plays = 0;
	public int retrievals = 0;
	public string objectId = "";
	public float eloRank = 0;
	public float winPoints = 0;
	public float losePoints = 0;
	public int stars = 0;
	public float popularity = 0f;
	/// <summary>
	/// UTC ticks written by MarkCurrentTime and read by age; it is carried through RunStruct
	/// unchanged.
	/// </summary>
	public long createdAt;
	public string runClass = "";
	/// <summary>
	/// FillRunDataFromSerializedString keeps the value this field already holds instead of the
	/// loaded one, and the value 3 makes it pick random board and shoe paths.
	/// </summary>
	public int gameMode;
	public string gameVersionString;

	/// <summary>
	/// Read once in Start, so setting it later has no effect on this instance.
	/// </summary>
	public bool recordOnStart = true;

	[Header("PREFABS")]
	public GameObject playerEventRecorderPrefab;
	public GameObject trickSymbol3DPrefab;
	public GameObject superSplinePrefab;
	public GameObject splinePelletPrefab;			
	public Material RunVertixLitMat;
	public MeshRenderer splineMeshRenderer;

	public List<TrickZoneTrigger> trickZoneTriggerList = new List<TrickZoneTrigger>();
	public List<GameObject> runSectionList; // ie sections of the rider's run; used for accumulating time across sections to show user progress

	public float splinePelletSpacing = 0.1f; // size in unity units for indicators along the line

	public Color[] colors = new Color[5] { Color.yellow, Color.magenta, Color.cyan, Color.blue, Color.red };

	public RunMode runMode = RunMode.none;

	/// <summary>
	/// Sampling rate used by LateUpdate: at 30 the interval is 1/30 ≈ 0.033 s. Awake and
	/// StartRecording overwrite it from RunManager, and loading takes the saved value unless that
	/// is 0.
	/// </summary>
	public int crumbsPerSecond = 30;

	/// <summary>
	/// Where the character is placed before copying; captured from ResetManager when recording
	/// starts and stored with the run.
	/// </summary>
	public LocationCrumb _startLocationCrumb;
	/// <summary>
	/// Time.time when recording began; runTimer subtracts it, so every crumb time is relative to
	/// the start of recording.
	/// </summary>
	private float _recordStartTime;
	private float _normalisedReplayTime;
	private int _crumbsCount;
	public Spline _mainSplineScript;
	/// <summary>
	/// SetObjectRecorderObjects binds indexes 0 to 3, with index 0 on the board; runTimeLength,
	/// crumbsCount and the trim offset all read index 0.
	/// </summary>
	public ObjectRecorder[] _objectRecorders;
	public TouchRecorder _touchRecorder;
	public Transform _cubeSplinePos;
	public PlayerEventRecorder _playerEventRecorder;
	int _currentColor;

	/// <summary>
	/// Besides trick markers, BuildSuperSplines adds its spline pellets here, so DestroyRunMarkers
	/// removes both kinds.
	/// </summary>
	public List<GameObject> _runMarkers; // container for TrickZoneTriggers as well as spline highlights
	/// <summary>
	/// Filled by SetFountainObject with the fountain's previous target so the stop methods can hand
	/// it back.
	/// </summary>
	Transform _cachedPlayerTransform;

	public Action<bool> onRunCompleteE;

	float _recordRunTime;
	/// <summary>
	/// Time accumulated since the last stored crumb; LateUpdate resets it to 0 after each sample.
	/// </summary>
	float _cycleTime;
	public bool _recording;
	GameObject superSplineObject;  // containing the spline component
	GameObject splinesNode; // container for any splines for usability and easy handling
	private bool _stayedWithinRunBounds = true;

	// Properties...........................................................................................................
	public float runTimeLength { get { return _objectRecorders[0].runTimeLength; } }// total time length of any single replay (replays loop)

	/// <summary>
	/// The setter looks up the renderer on the built spline object if none is cached and does
	/// nothing when neither exists; the getter expects the renderer to be set.
	/// </summary>
	public Material splineMat 
	{
		get { return splineMeshRenderer.material;  }
		set
		{ 
			if(splineMeshRenderer == null && superSplineObject  != null)
			{
				splineMeshRenderer = superSplineObject.GetComponent<MeshRenderer>();
			}

			if(splineMeshRenderer != null)
			{
				splineMeshRenderer.material = value;
			}
		}
	}

	/// <summary>
	/// Elapsed time since createdAt, shortened by TimeSpanToString; if createdAt was never set it
	/// stays 0, the span is measured from year 1, and the result is a very large day count.
	/// </summary>
	public string age
	{
		get
		{
			TimeSpan temptimeSpan = DateTime.Now.ToUniversalTime() - new DateTime(createdAt);
			return TimeSpanToString(temptimeSpan);
		}
	}

	// would be nice if the run marked the exact time to which it belongs at the moment it is created.
	public void MarkCurrentTime()
	{
		// Stores UTC ticks, which matches age subtracting from the current UTC time.
		createdAt = System.DateTime.Now.ToUniversalTime().Ticks;
	}

	// Converts a TimeSpan ie. a duration in time to a more-glanceable string
	public string TimeSpanToString(TimeSpan timeIn)
	{
		// Returns only the largest non-zero unit, truncated: 1 day 5 hours gives "1d", 3 hours 50
		// minutes gives "3h", and anything under a minute gives "0m".
		if(timeIn.Days > 0)
		{		
			return timeIn.Days.ToString() + "d";
		}
		else if(timeIn.Hours > 0)
		{			
			return timeIn.Hours.ToString() + "h";
		}
		else
		{			
			return timeIn.Minutes.ToString() + "m";
		}
	}

	public Transform boardTransform
	{ 
		get
		{
			return PlayerController.Instance.boardTransform; 
		}
	} // access to whichever ObjectRecorder has recorded the board

	public int crumbsCount { get {return _objectRecorders[0].crumbsCount;	} } // all should have the same number of recs
	/// <summary>
	/// Seconds since StartRecording; LateUpdate stamps each crumb with this value.
	/// </summary>
	public float runTimer { get { return Time.time - _recordStartTime; } }

	public List<Trick> trickList { get {return _playerEventRecorder.trickList; }}
	public string[] trickNameArray { get {return _playerEventRecorder.trickNameArray; }}
	public int noOfTricks { get {return _playerEventRecorder.trickList.Count; }}
	public List<Vector3> jumpList { get { return _playerEventRecorder.GetJumpList();} }

	public bool isPlayerCopyingRun { get {return runMode == RunMode.playerDoingRun; } } // used for default action vs actions determined by the run

	public LocationCrumb startLocationCrumb {get {return _startLocationCrumb;} }

	/// <summary>
	/// True when there is no saved string or the board recorder holds no crumbs; reading it needs
	/// at least one recorder in _objectRecorders.
	/// </summary>
	public bool isNullOrEmpty { get{ return (runSerializedString == string.Empty || runSerializedString == null || crumbsCount == 0 ? true : false);} }
	//..................................................................................................................

	void Start ()
	{
		// Start runs after Awake, so the recorders are already bound to their transforms before
		// recording begins.
		if(recordOnStart)
		{
			StartRecording();
		}
	}

	public void Initialize()
	{
		Debug.Log("Initialize : Run");

		// Binds the recorders to the player's board, camera and shoes and copies the sampling
		// settings onto them.
		SetObjectRecorderObjects();
	}

	public void OnEnterInspectorMode()
	{
		HouseKeeping.Instance.TimeScaleNormal () ; // seems to need resetting when entering Run Replay class??

		// Plays the browser version of the replay, which refreshes the trick list and does not
		// show the spline.
		PlayRunBrowserReplay();
	}

	private bool superSplinesAreBuilt
	{
		// Only checks for the main spline; BuildSuperSplines sets it, and the play and copy
		// methods call BuildSuperSplines when it is missing.
		get{ return _mainSplineScript != null;}
	}

	public void StartCopyingRun()
	{
		Debug.Log("StartCopyingRun : Run");

		// Activates the trick zones so they react while the player copies the run; StopCopyingRun
		// deactivates them again.
		foreach(TrickZoneTrigger trickZoneTrigger in trickZoneTriggerList)
		{
			trickZoneTrigger.isActive = true;
		}

		if(!superSplinesAreBuilt)
		{
			BuildSuperSplines();
		}

		// The current stance is cached before the character is moved to the start crumb, and
		// StopCopyingRun restores it with RetrieveCurrentStance.
		PlayerController.Instance.resetManager.CacheCurrentStance();
		PlayerController.Instance.resetManager.SetCharacterToCrumb(_startLocationCrumb);

		_stayedWithinRunBounds = true ; // reset test for mistakes when you jump off the run.  This is separate from the actions test
		runMode = RunMode.playerDoingRun;
		// Each player action is checked against the recorded events from here on; the handler must
		// be removed by StopCopyingRun or OnDisable, and subscribing twice would run the check
		// twice per event.
		EventManager.onRunActionE += TestRunEventAgainstNextEventInList;
		_playerEventRecorder.ResetActionsLeftToCopy();

		UIManager.Instance.SetRunBackward(trickList);

		// The path is hidden while copying, unlike PlayReplay, which shows it.
		SetSplineInVisible();
	}

	public void StopCopyingRun()
	{
		Debug.Log("StopCopyingRun : Run");

		PlayerController.Instance.resetManager.RetrieveCurrentStance();

		foreach(TrickZoneTrigger t in trickZoneTriggerList)
		{
			t.isActive = false;
		}
		
		// remember to set timeScaleNormal!!
		runMode = RunMode.none;

		EventManager.onRunActionE -= TestRunEventAgainstNextEventInList;
	}

	void OnDisable()
	{
		// Removes both handlers whichever mode was active; removing a handler that is not
		// subscribed has no effect on a C# event.
		EventManager.onRunActionE -= TestRunEventAgainstNextEventInList;
		EventManager.onRunActionE -= TestForEndOfSetRun;
	}

	void IncrementTrickInRunCopy(int no)
	{
	}

	public void PlayReplay()
	{
		Debug.Log("PlayReplay : Run");
		
		// Builds the spline and markers on first use, starts every recorder's replay together so
		// they stay in step, then points the fountain at the board recorder's replay dummy.
		if(!superSplinesAreBuilt)
		{
			BuildSuperSplines();
		}

		UIManager.Instance.SetRunBackward(trickList);

		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].PlayReplay();	}
		_touchRecorder.PlayReplay();
		_playerEventRecorder.PlayReplay();

		runMode = RunMode.playingReplay;

		SetSplineVisible ();

		 SetFountainObject(_objectRecorders[0].replayObjectDummy);

	}

	private void PlayRunBrowserReplay()
	{
		Debug.Log("PlayRunBrowserReplay : Run");


		if(!superSplinesAreBuilt)
		{
			BuildSuperSplines();
		}
		
		UIManager.Instance.SetRunBackward(trickList);
		// The trick list is refreshed before the event recorder starts its browser replay.
		_playerEventRecorder.RefreshTrickList();
		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].PlayReplay();	}
		_touchRecorder.PlayReplay();
		_playerEventRecorder.PlayRunBrowserReplay();
		
		runMode = RunMode.playingReplay;
				
			SetFountainObject(_objectRecorders[0].replayObjectDummy);
		
	}
	
	private void SetFountainObject(Transform theTransform)
	{
		Debug.Log("SetFountainObject : Run");

		// Swaps the fountain's player transform for the given one and remembers the previous
		// target in _cachedPlayerTransform.
		FountainFader fountainFaderScript = GameObject.FindWithTag("Environment").GetComponentInChildren<FountainFader>();

		if(fountainFaderScript != null)
		{

			_cachedPlayerTransform = fountainFaderScript.playerTransform;
			fountainFaderScript.playerTransform = theTransform;
		}
	}

	private void ResetFountainObjectToPlayer()
	{
		Debug.Log("ResetFountainObjectToPlayer : Run");

		// Goes through SetFountainObject, so the transform being replaced is cached in turn; this
		// only restores the player if a replay set the fountain target first.
		SetFountainObject(_cachedPlayerTransform);
	}

	public void StopRunBrowserReplay()
	{
		Debug.Log("StopRunBrowserReplay : Run");

		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].StopReplay();	}
		_touchRecorder.StopReplay();
		_playerEventRecorder.StopRunBrowserReplay();

		runMode = RunMode.none;
		ResetFountainObjectToPlayer();
	}

	public void PauseReplay()
	{
		// Pauses every recorder together so they stay aligned on the same replay time;
		// UnPauseReplay resumes them the same way.
		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].PauseReplay();	}
		_touchRecorder.PauseReplay ();
		_playerEventRecorder.PauseReplay ();

		runMode = RunMode.pausedReplay;
	}

	public void UnPauseReplay()
	{
		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].UnPauseReplay();	}
		_touchRecorder.UnPauseReplay ();
		_playerEventRecorder.UnPauseReplay ();

		runMode = RunMode.playingReplay;
	}

	public bool isReplayPlaying {get{ return runMode == RunMode.playingReplay; } }

	public void StopReplay()
	{
		Debug.Log("StopReplay : Run");

		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].StopReplay();	}
		_touchRecorder.StopReplay();
		_playerEventRecorder.StopReplay();

		runMode = RunMode.none;
		ResetFountainObjectToPlayer();
	}

	void DestroyRunMarkers()
	{
		// Destroys every marker and pellet and empties the trigger list, but only when _runMarkers
		// exists; a null list leaves trickZoneTriggerList untouched.
		if(_runMarkers != null)
		{		
			foreach(GameObject gameObj in _runMarkers)
			{			
				FenreNor.DestroyGameObjectWithMeshes(gameObj);			
			}

			_runMarkers.Clear();
			trickZoneTriggerList.Clear();
		}
	}
		
	public void StartRecording()
	{
		// Removes the spline and markers of any earlier take so the new recording starts without
		// them.
		FenreNor.DestroyGameObjectWithMeshes(splinesNode);				
		DestroyRunMarkers();

		// Stance is stored in upper case, and that form is what gets saved with the run.
		stance = PlayerController.Instance.stance.ToString().ToUpper();
		_startLocationCrumb = ResetManager.Instance.currentLocationCrumb;
		crumbsPerSecond = RunManager.Instance.crumbsPerSecond;

		StartObjectRecordersRecording();
		_playerEventRecorder.StartRecording();

		// While recording, any landing event ends the run through TestForEndOfSetRun.
		EventManager.onRunActionE += TestForEndOfSetRun;
				
		// The start time is set after the recorders start, so crumbs taken from the next
		// LateUpdate on are timed from here.
		_recordStartTime = Time.time;
		_recording = true ;
	}

	public void StopRecording()
	{
		Debug.Log("StopRecording : Run");

		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].StopRecording();	}
		_touchRecorder.StopRecording();
		_playerEventRecorder.StopRecording();

		_recording = false;

		EventManager.onRunActionE -= TestForEndOfSetRun;
			
		// Trimming needs the finished crumb lists, so it runs after every recorder has stopped.
		TrimStartOfRun ();
	}

	public void StoreRecordedRun()
	{
	}

	public void SetRunMarkersVisible()
	{
		Debug.Log("SetRunMarkersVisible : Run");

		foreach(GameObject gObj in _runMarkers)
		{
			gObj.active = true;
		}

	}
	public void SetRunMarkersInVisible()
	{
		Debug.Log("SetRunMarkersInVisible : Run");


		foreach(GameObject gObj in _runMarkers)
		{			
			gObj.active =false;			
		}
	}

	public void SetSplineVisible()
	{
		Debug.Log("SetSplineVisible : Run");

		// Needs the spline to have been built; _mainSplineScript is null until BuildSuperSplines
		// runs.
		_mainSplineScript.gameObject.active = true;
		
		_mainSplineScript.GetComponent<MeshRenderer>().enabled = true;
	}

	public void SetSplineInVisible()
	{
		Debug.Log("SetSplineInVisible : Run");


		_mainSplineScript.gameObject.active = false;

		_mainSplineScript.GetComponent<MeshRenderer>().enabled = false;
	}

	// we made YET ANOTHER leap-frog!?!
	void SetObjectRecorderObjects()
	{
		// Expects at least four recorders in this order: board, main camera, left shoe, right
		// shoe.
		_objectRecorders[0].recordedObject = PlayerController.Instance.boardTransform;
		_objectRecorders[1].recordedObject = PlayerController.Instance.mainCameraTransform;
		_objectRecorders[2].recordedObject = PlayerController.Instance.leftShoeMeshTransform;
		_objectRecorders[3].recordedObject = PlayerController.Instance.rightShoeMeshTransform;

		// Only the first four recorders get the parent run and the sampling settings; any further
		// recorder keeps its own values.
		for (int i = 0; i < 4; i++ )
		{
			_objectRecorders[i].parentRun = this;
			_objectRecorders[i].minCrumbInterval = minCrumbInterval;
			_objectRecorders[i].impulseNodeThresshhold = impulseNodeThresshhold;
		}
			
		// The touch recorder shares the same minimum interval as the object recorders.
		_touchRecorder.minCrumbInterval = minCrumbInterval;
	}

	// had a monumental headache with timing bugs - they were in the RunManager - this causes it to reconnect after structure is reloaded.  
	// theoretically shouldn't happen (it only recurs on app quit, so....
	void OnLevelWasLoaded()
	{
		Debug.Log("OnLevelWasLoaded : Run");
		// Rebinds the recorders to the transforms of the newly loaded level.
		SetObjectRecorderObjects();
	}
		
	void TestWithinSplineBounds()
	{
		// Finds the normalized parameter on the main spline closest to the board; during a copy
		// Update calls this every frame.
		float param = _mainSplineScript.GetClosestPointParam(boardTransform.position, 1, 0.0f, 1, 0.01f);
		// Shifts the parameter forward, so the marker sits slightly ahead of the closest point
		// along the path.
		param += 0.020f ; // offset artificially???
		Vector3 splinePoint = _mainSplineScript.GetPositionOnSpline(param);
		_cubeSplinePos.position = splinePoint;

		Vector3 tangent = _mainSplineScript.GetTangentToSpline(param);
		// A zero tangent gives no direction to face, so the marker keeps its previous orientation
		// in that case.
		if(tangent != Vector3.zero)
		{
			_cubeSplinePos.forward = tangent;
		}
		Vector3 delta = boardTransform.position - splinePoint;

		bool atTheEnd = Mathf.Approximately(param, 1);
		if (atTheEnd)
		{
		}
	}

	void TestForEndOfSetRun(RunEvent testEvent)
	{
		// During recording, the first landing event reports the run as complete and successful.
		if (testEvent.isLand)
		{
				OnRunComplete(true);
		}
	}

	void TestRunEventAgainstNextEventInList(RunEvent incomingEvent)
	{
		// A mismatch reports failure, and both checks then run, so one event can report false and
		// afterwards true if no actions remain.
		if(!_playerEventRecorder.TestRunEventAgainstNextEventInList(incomingEvent))
		{
			OnRunComplete(false);
		}
		if(_playerEventRecorder.noRemainingActions)
		{
			OnRunComplete(true);
		}
	}

	void OnRunComplete(bool didSucceed)
	{
		// With no subscriber, completion is silently ignored.
		if(onRunCompleteE != null)
		{
			onRunCompleteE(didSucceed);
		}
	}

	void Awake()
	{
		Debug.Log("Awake : Run");

		// Binds recorders before anything else; crumbsPerSecond and the spline marker then come
		// from the RunManager singleton, which must already exist.
		Initialize();

		crumbsPerSecond = RunManager.Instance.crumbsPerSecond;
		_cubeSplinePos =  RunManager.Instance.cubeSplinePos;
	}

	void Update ()
	{
		// Spline tracking only happens while the player is copying the run.
		if (runMode == RunMode.playerDoingRun)
		{
			TestWithinSplineBounds();
		}
	}

	void StartObjectRecordersRecording()
	{
		// Starts the object recorders and the touch recorder; the event recorder is started
		// separately in StartRecording.
		for (int i = 0; i < _objectRecorders.Length; i++ )	{ _objectRecorders[i].StartRecording();	}
		_touchRecorder.StartRecording();
	}

	void LateUpdate () 
	{
		if(_recording)
		{
			// Sampling is frame-based: at 60 fps with 30 crumbs per second a crumb is taken about
			// every second frame.
			_cycleTime += Time.deltaTime;
			if(_cycleTime >= (1f/crumbsPerSecond))
			{
				foreach(ObjectRecorder recorder in _objectRecorders)
				{
					// Every recorder gets a crumb with the same timestamp and its count rises by
					// one, which keeps all counts equal.
					recorder.StoreCrumbAtTime(runTimer);
					recorder.crumbsCount ++;
				}
				_touchRecorder.StoreCrumbAtTime(runTimer);
				_touchRecorder.crumbsCount++;

				// The leftover beyond the interval is dropped rather than carried over, so the
				// real rate can fall below crumbsPerSecond on uneven frame times.
				_cycleTime = 0f;
			}
		}
	}



	void TrimStartOfRun()
	{		
		// Finds the first crumb where the board has moved away from its starting spot and cuts the
		// stationary crumbs before it from all recorders.
		int theTrimStart = 0;
		bool foundTrimStart = false;
		// scan to find the recording to compare start times
		for(int i = 0; i < _objectRecorders.Length; i ++)
		{
			if(_objectRecorders[i].recordedObject == PlayerController.Instance.boardTransform)
			{
				// Compares each later position with the first one; the first j whose next crumb is
				// more than 0.05 units away is taken. For example, if crumb 5 is the first one to
				// move, j is 4.
				for(int j = 0; j<_objectRecorders[i].crumbsCount-1; j++)
				{
					if(Vector3.Distance(_objectRecorders[i].positions[0], _objectRecorders[i].positions[j+1]) > 0.05F)
					{
						// The smallest j across matching recorders wins, and the break stops
						// scanning at the first movement.
						if(!foundTrimStart || (foundTrimStart && j < theTrimStart))
						{
							theTrimStart = j;
						}
						foundTrimStart = true ;
						break ;	
					}
				}
			}
		}

		// Removes theTrimStart - 1 crumbs: with theTrimStart 4, three are cut and original crumbs
		// 3 and 4 stay as still frames before the first moving crumb 5. With theTrimStart 1,
		// nothing is cut but times are still shifted.
		if(foundTrimStart && theTrimStart > 0)
		{
			for(int i = 0; i < _objectRecorders.Length; i ++)
			{
				// Skips any recorder whose count is too small for the removal, so RemoveRange is
				// never asked for more items than the lists hold.
				if(_objectRecorders[i].crumbsCount >= theTrimStart -1) // take one more than original to start
				{
					_objectRecorders[i].positions.RemoveRange(0,theTrimStart - 1);
					_objectRecorders[i].rotations.RemoveRange(0,theTrimStart - 1);
					_objectRecorders[i].times.RemoveRange(0,theTrimStart - 1);
					_objectRecorders[i].crumbsCount -= (theTrimStart - 1);
				}
			}

			if(_touchRecorder.crumbsCount >= theTrimStart -1) // take one more than original to start
			{
				_touchRecorder.touchesCrumbs.RemoveRange(0,theTrimStart - 1);
				_touchRecorder.crumbsCount -= (theTrimStart - 1);
			}
			
			// now offset the event times to match the board time - frankly we should be doing this on the object recorders in the first place!!

			float timeOffset = _objectRecorders[0].times[0];

			// The first remaining time of recorder 0 becomes the new zero, and it is subtracted
			// from event, crumb and touch times so all of them stay on the same timeline.
			foreach(RunEvent evt in _playerEventRecorder.runEventList)
			{					
				evt.SubtractActionTime(timeOffset);
			}

			for(int i = 0; i < _objectRecorders.Length; i ++)
			{
				for(int j = 0; j < _objectRecorders[i].times.Count; j++)
				{
					_objectRecorders[i].times[j] -= timeOffset;
				}
			}

			for(int i = 0; i < _touchRecorder.touchesCrumbs.Count; i++)
			{
				_touchRecorder.touchesCrumbs[i].theTime -= timeOffset;
			}

		}		
	}

	/// <summary>
	/// Builds a RunStruct from the current fields and the recorders and returns it as a string that
	/// FillRunDataFromSerializedString can read back; retrievals, popularity and gameVersionString
	/// are not included.
	/// </summary>
	public string SerializeRunData()
	{
		Debug.Log("SerializeRunData : Run");

		// PROBLEM : cannot serialize unity vectors.  Need to convert them to something else...
		// may need to get this away from the monobehavior classes and set up simple serializable classes.

		RunStruct tempRunStruct;

		tempRunStruct = new RunStruct();

		tempRunStruct.hasBeenBeaten = hasBeenBeaten;

		tempRunStruct.crumbsPerSecond = crumbsPerSecond;

		// Unity vectors cannot be stored directly, so the start crumb goes through its
		// serializable form, and loading casts it back.
		tempRunStruct.startLocationCrumbSerializable = (LocationCrumbSerializable)_startLocationCrumb;

		tempRunStruct.stance = stance;

		tempRunStruct.ownerName = ownerName;

		tempRunStruct.plays = plays;

		tempRunStruct.objectId = objectId;
		tempRunStruct.eloRank = eloRank;
		tempRunStruct.winPoints = winPoints;
		tempRunStruct.losePoints = losePoints;
		tempRunStruct.stars = stars;
		tempRunStruct.createdAt = createdAt;
		tempRunStruct.runClass = runClass;
		tempRunStruct.gameMode = gameMode;

		tempRunStruct.boardModelPath = boardModelPath ;
		tempRunStruct.shoeModelPath = shoeModelPath ;

		// Events are stored as objects; only crumb data is packed into bytes.
		tempRunStruct.playerEventRecorderStruct.runEventArray = _playerEventRecorder.runEventList.ToArray();

		tempRunStruct.objectRecorderStructs = new ObjectRecorderStruct[_objectRecorders.Length];

		byte[] floatToBytes ;

		// Store positions sets for every object recorder
		for (int i = 0; i < _objectRecorders.Length; i ++ )
		{
			tempRunStruct.objectRecorderStructs[i].objectName = _objectRecorders[i].name;
			tempRunStruct.objectRecorderStructs[i].objectTag = _objectRecorders[i].tag;
			tempRunStruct.objectRecorderStructs[i].recordedObjectTag = _objectRecorders[i].recordedObject.tag;
			tempRunStruct.objectRecorderStructs[i].crumbsCount = _objectRecorders[i].crumbsCount;	

			List<byte> tempBytes = new List<byte>() ;
			
			// Each crumb adds 12 bytes, x then y then z, 4 bytes per float; 100 crumbs give 1200
			// bytes. Rotations take 16 bytes and times 4 bytes per crumb.
			for (int j = 0; j < _objectRecorders[i].crumbsCount; j++)
			{
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].positions[j].x);

				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempBytes.Add(floatToBytes[k]);
				}

				floatToBytes = convertFloatToByteArray(_objectRecorders[i].positions[j].y);
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempBytes.Add(floatToBytes[k]);
				}
				
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].positions[j].z);
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempBytes.Add(floatToBytes[k]);
				}
			} 

			tempRunStruct.objectRecorderStructs[i].positions = new byte[tempBytes.Count];
			
			for(int j = 0; j < tempBytes.Count; j ++)
			{
				tempRunStruct.objectRecorderStructs[i].positions[j] = tempBytes[j];
			}

			tempBytes.Clear();

			List<byte> tempQuatBytes = new List<byte>() ;

			// The recorder's own rotation list is replaced with the result before packing, so
			// serializing also changes the in-memory rotations.
			_objectRecorders[i].rotations = Mathd.EnsureQuaternionListContinuity(_objectRecorders[i].rotations);
			for (int j = 0; j < _objectRecorders[i].crumbsCount; j++)
			{
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].rotations[j].x);
				
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempQuatBytes.Add(floatToBytes[k]);
				}
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].rotations[j].y);

				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempQuatBytes.Add(floatToBytes[k]);
				}
				
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].rotations[j].z);
				
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempQuatBytes.Add(floatToBytes[k]);
				}
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].rotations[j].w);
				
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempQuatBytes.Add(floatToBytes[k]);
				}
				
			} 
			
			tempRunStruct.objectRecorderStructs[i].rotations = new byte[tempQuatBytes.Count];
			
			for(int j = 0; j < tempQuatBytes.Count; j ++)
			{
				tempRunStruct.objectRecorderStructs[i].rotations[j] = tempQuatBytes[j];
			}
			
			tempQuatBytes.Clear();
			

			List<byte> tempTimeBytes = new List<byte>() ;
			
			for (int j = 0; j < _objectRecorders[i].crumbsCount; j++)
			{
				floatToBytes = convertFloatToByteArray(_objectRecorders[i].times[j]);
				
				for(int k = 0 ; k < floatToBytes.Length; k++)
				{
					tempTimeBytes.Add(floatToBytes[k]);
				}
			} 
			
			tempRunStruct.objectRecorderStructs[i].times = new byte[tempTimeBytes.Count];
			
			for(int j = 0; j < tempTimeBytes.Count; j ++)
			{
				tempRunStruct.objectRecorderStructs[i].times[j] = tempTimeBytes[j];
			}
			
			tempTimeBytes.Clear();
		}
		
		tempRunStruct.touchRecorderStruct = new TouchRecorderStruct();

		List<byte> tempTouch1Bytes = new List<byte>() ;
		// Each touch crumb adds 8 bytes per touch (x and y) and 4 for its time; touchesDown stores
		// one byte per crumb.
		for (int j = 0; j < _touchRecorder.crumbsCount; j++)
		{
			floatToBytes = convertFloatToByteArray(_touchRecorder.touchesCrumbs[j].touch1pos.x);
			
			for(int k = 0 ; k < floatToBytes.Length; k++)
			{
				tempTouch1Bytes.Add(floatToBytes[k]);
			}
			floatToBytes = convertFloatToByteArray(_touchRecorder.touchesCrumbs[j].touch1pos.y);
			
			for(int k = 0 ; k < floatToBytes.Length; k++)
			{
				tempTouch1Bytes.Add(floatToBytes[k]);
			}
		} 
		
		tempRunStruct.touchRecorderStruct.positionsTouch1 = new byte[tempTouch1Bytes.Count];
		
		for(int j = 0; j < tempTouch1Bytes.Count; j ++)
		{
			tempRunStruct.touchRecorderStruct.positionsTouch1[j] = tempTouch1Bytes[j];
		}
		
		tempTouch1Bytes.Clear();
		
		List<byte> tempTouch2Bytes = new List<byte>() ;
		for (int j = 0; j < _touchRecorder.crumbsCount; j++)
		{
			floatToBytes = convertFloatToByteArray(_touchRecorder.touchesCrumbs[j].touch2pos.x);
			
			for(int k = 0 ; k < floatToBytes.Length; k++)
			{
				tempTouch2Bytes.Add(floatToBytes[k]);
			}
			floatToBytes = convertFloatToByteArray(_touchRecorder.touchesCrumbs[j].touch2pos.y);
			
			for(int k = 0 ; k < floatToBytes.Length; k++)
			{
				tempTouch2Bytes.Add(floatToBytes[k]);
			}
		} 
		
		tempRunStruct.touchRecorderStruct.positionsTouch2 = new byte[tempTouch2Bytes.Count];
		
		for(int j = 0; j < tempTouch2Bytes.Count; j ++)
		{
			tempRunStruct.touchRecorderStruct.positionsTouch2[j] = tempTouch2Bytes[j];
		}
		
		tempTouch2Bytes.Clear();

		List<byte> tempTouchTimeBytes = new List<byte>() ;
		for (int j = 0; j < _touchRecorder.crumbsCount; j++)
		{
			floatToBytes = convertFloatToByteArray(_touchRecorder.touchesCrumbs[j].theTime);
			
			for(int k = 0 ; k < floatToBytes.Length; k++)
			{
				tempTouchTimeBytes.Add(floatToBytes[k]);
			}
		} 
		
		tempRunStruct.touchRecorderStruct.times = new byte[tempTouchTimeBytes.Count];
		
		for(int j = 0; j < tempTouchTimeBytes.Count; j ++)
		{
			tempRunStruct.touchRecorderStruct.times[j] = tempTouchTimeBytes[j];
		}
		
		tempTouchTimeBytes.Clear();

		// The array is sized by the number of touch crumbs, while the loop fills only the first
		// crumbsCount of them.
		tempRunStruct.touchRecorderStruct.touchesDown = new byte[_touchRecorder.touchesCrumbs.Count];
		for (int j = 0; j < _touchRecorder.crumbsCount; j++)
		{
			tempRunStruct.touchRecorderStruct.touchesDown[j] = _touchRecorder.touchesCrumbs[j].touchesDown;			
		}

		tempRunStruct.touchRecorderStruct.crumbsCount = _touchRecorder.crumbsCount;

		// The struct is XML-serialized, compressed, and the compressed result is XML-serialized
		// again; DeserializeRunData undoes the three steps in reverse order.
		var compressedString = ZipHelper.CompressString(XMLTools.XmlSerializeToString(tempRunStruct));

		return XMLTools.XmlSerializeToString(compressedString);
	}

	byte[] convertFloatToByteArray(float input)
	{
		// BitConverter uses the machine's byte order, and the reading side relies on the same
		// order.
		return BitConverter.GetBytes(input);
	}

	float convertByteArrayToFloat(byte[] input)
	{
		
		// Reads the first four bytes of the array as a float and logs it.
		float theOutput = BitConverter.ToSingle(input, 0);
		
		Debug.Log(theOutput);

		return theOutput;
	}

	void MakeTrick3DSymbols()
	{
		
		// Rebuilds trick markers from the jump positions, one per jump, after removing the old
		// markers and pellets.
		DestroyRunMarkers();

		for (int i = 0; i < jumpList.Count; i++ )
		{
			if(_runMarkers == null)
			{
				_runMarkers = new List<GameObject>();
			}
			// Each marker is registered both in _runMarkers, for destruction, and in
			// trickZoneTriggerList, for activation during copying.
			GameObject gObj = Instantiate(trickSymbol3DPrefab, jumpList[i], Quaternion.identity) as GameObject;
			TrickZoneTrigger triggerObj = gObj.GetComponent<TrickZoneTrigger>();
			_runMarkers.Add(gObj);
			trickZoneTriggerList.Add(triggerObj);
			gObj.transform.parent = transform;
			triggerObj.run = this;
			triggerObj.isActive = false; // set to true for appropriate run type in event manager StartRunSignal
		}
		
	}

	public bool FillRunDataFromSerializedString(String inputString)
	{
		// The string is stored and old markers destroyed before validation, so both stay changed
		// even when this returns false.
		runSerializedString = inputString;
		
		// need to destroy all superSpline-related gameobjects
		if(_runMarkers != null)
		{		
			foreach(GameObject gameObj in _runMarkers)
			{			
				FenreNor.DestroyGameObjectWithMeshes(gameObj);			
			}
			
			_runMarkers.Clear();
		}
		else
		{
			_runMarkers = new List<GameObject>();
		}

		int tempGameMode = gameMode; // a little hack to alter the deserialization of boards and shoes in learning mode to be consistent when reloading learning run
		RunStruct tempRunStruct = DeserializeRunData(inputString);
		if(tempRunStruct.playerEventRecorderStruct.runEventArray == null || tempRunStruct.playerEventRecorderStruct.runEventArray.Length > 200 || tempRunStruct.objectRecorderStructs == null) // return if nullish array (string decrypt error, etc.) or if there are too many events, in which case assume script injection.
		{
			return false ;
		}
		// The gameMode saved before deserializing overrides the stored one.
		tempRunStruct.gameMode = tempGameMode;

		if(_playerEventRecorder == null)
		{
			Debug.LogError("_playerEventRecorder  is NULL");
		}

		_playerEventRecorder.runEventList = new List<RunEvent>();
		_playerEventRecorder.runEventList = tempRunStruct.playerEventRecorderStruct.runEventArray.ToList();	

		// A saved rate of 0 means none was recorded, so the RunManager rate is used.
		crumbsPerSecond = (tempRunStruct.crumbsPerSecond == 0) ? RunManager.Instance.crumbsPerSecond : tempRunStruct.crumbsPerSecond;

		_startLocationCrumb = (LocationCrumb)tempRunStruct.startLocationCrumbSerializable;
		hasBeenBeaten = tempRunStruct.hasBeenBeaten;
		stance = tempRunStruct.stance;
		plays = tempRunStruct.plays;

		ownerName = tempRunStruct.ownerName == null ? "Null" : tempRunStruct.ownerName;
		objectId = tempRunStruct.objectId == null ? "Null" : tempRunStruct.objectId;
		eloRank = tempRunStruct.eloRank;

		gameMode = tempRunStruct.gameMode;


		// In game mode 3 the board and shoe come from the menus' random picks instead of the saved
		// paths.
		if(gameMode == 3)
		{
			boardModelPath = UIManager.Instance.boardMenuManager.randomBoardPath;
			shoeModelPath = UIManager.Instance.shoeMenuManager.randomShoePath;
		}
		else
		{
			boardModelPath = tempRunStruct.boardModelPath;
			shoeModelPath = tempRunStruct.shoeModelPath;
		}

		winPoints = tempRunStruct.winPoints;
		losePoints = tempRunStruct.losePoints;
		stars = tempRunStruct.stars;
		createdAt = tempRunStruct.createdAt;
		runClass = tempRunStruct.runClass == null ? string.Empty : tempRunStruct.runClass;

		Debug.Log("tempRunStruct.objectRecorderStructs" + tempRunStruct.objectRecorderStructs.Length);
		Debug.Log("_objectRecorders.length" + _objectRecorders.Length);

		// Only as many recorders as both the data and this Run have are filled; for example, 5
		// stored and 4 present means 4.
		int recorderCount = Mathf.Min(tempRunStruct.objectRecorderStructs.Length, _objectRecorders.Length);

		for(int i = 0; i < recorderCount; i ++)
		{
			// Rebinds each recorder to the scene object carrying the saved tag; if none exists it
			// keeps its current object, and if several exist the first is used.
			GameObject[] objArray = GameObject.FindGameObjectsWithTag(tempRunStruct.objectRecorderStructs[i].recordedObjectTag);

			if(objArray.Length > 1)
			{
				Debug.LogError("too many objects with this tag!! " + objArray.Length + " " + tempRunStruct.objectRecorderStructs[i].recordedObjectTag);
			}

			if(objArray.Length > 0)
			{
				_objectRecorders[i].recordedObject = objArray[0].transform;
			}

			Quaternion[] tempQuats;
			
			tempQuats = ConvertFloatArrayToQuat(convertByteArrrayToFloats(tempRunStruct.objectRecorderStructs[i].rotations));
			
			List<Quaternion> quatList = tempQuats.OfType<Quaternion>().ToList();
			_objectRecorders[i].rotations = quatList;		

			Vector3[] tempPositions;
			
			tempPositions = ConvertFloatArrayToVector3(convertByteArrrayToFloats(tempRunStruct.objectRecorderStructs[i].positions));
			
			List<Vector3> vectList = tempPositions.OfType<Vector3>().ToList();
			_objectRecorders[i].positions = vectList;

			float[] tempTimes;
			
			tempTimes = convertByteArrrayToFloats(tempRunStruct.objectRecorderStructs[i].times);
			
			List<float> floatList = tempTimes.OfType<float>().ToList();
			_objectRecorders[i].times = floatList;

			// The count is capped by the shortest decoded list: a stored count of 100 with only 98
			// decoded positions gives 98.
			int availableCrumbs = Mathf.Min(vectList.Count, Mathf.Min(quatList.Count, floatList.Count));
			_objectRecorders[i].crumbsCount = Mathf.Clamp(tempRunStruct.objectRecorderStructs[i].crumbsCount, 0, availableCrumbs);

		}

		// Touch data is replaced only when all four arrays hold data; otherwise the previous touch
		// crumbs stay.
		if(tempRunStruct.touchRecorderStruct.positionsTouch1 != null && tempRunStruct.touchRecorderStruct.positionsTouch1.Length > 0&&
		   tempRunStruct.touchRecorderStruct.positionsTouch2 != null && tempRunStruct.touchRecorderStruct.positionsTouch2.Length > 0 &&
		   tempRunStruct.touchRecorderStruct.times != null && tempRunStruct.touchRecorderStruct.times.Length > 0 &&
		   tempRunStruct.touchRecorderStruct.touchesDown != null && tempRunStruct.touchRecorderStruct.touchesDown.Length > 0 )
		{
			Vector2[] tempTouch1;
			
			tempTouch1 = ConvertFloatArrayToVector2(convertByteArrrayToFloats(tempRunStruct.touchRecorderStruct.positionsTouch1));
			
			List<Vector2> touch1List = tempTouch1.OfType<Vector2>().ToList();

			Vector2[] tempTouch2;
			
			tempTouch2 = ConvertFloatArrayToVector2(convertByteArrrayToFloats(tempRunStruct.touchRecorderStruct.positionsTouch2));
			
			List<Vector2> touch2List = tempTouch2.OfType<Vector2>().ToList();

			float[] tempTimes;
			
			tempTimes = convertByteArrrayToFloats(tempRunStruct.touchRecorderStruct.times);
			
			List<float> floatList = tempTimes.OfType<float>().ToList();

			List<byte> tdList = tempRunStruct.touchRecorderStruct.touchesDown.OfType<byte>().ToList();

			List<TouchRecorder.TouchesCrumb> tempCrumbs = new List<TouchRecorder.TouchesCrumb>();
			// A crumb is built only where every list has an entry at that index, so the result is
			// as long as the shortest list.
			for( int i = 0; i < touch1List.Count; i++)
			{
 
				if( touch1List.Count > i && touch2List.Count > i && floatList.Count > i && tdList.Count > i)
				{
					tempCrumbs.Add(new TouchRecorder.TouchesCrumb(floatList[i],touch1List[i], touch2List[i], tdList[i]));
				}
			}

			_touchRecorder.crumbsCount = Mathf.Clamp(tempRunStruct.touchRecorderStruct.crumbsCount, 0, tempCrumbs.Count);
			_touchRecorder.touchesCrumbs = tempCrumbs;
		}

		// Curves are rebuilt only for the recorders filled above; the touch recorder is rebuilt
		// separately.
		for(int i = 0; i < recorderCount; i ++)
		{		

			_objectRecorders[i].BuildAnimationCurves();
		}

		if(_touchRecorder != null)
		{
			_touchRecorder.BuildAnimationCurves();
		}

		// build the spline from the run data - could do this in a resource to save rebuilding maybe...	
		BuildSuperSplines();
		return true ;
	}

	Vector2[] ConvertFloatArrayToVector2(float[] floatArray)
	{
		// Trailing floats that do not make a whole vector are dropped: 5 floats give 2 vectors.
		int count = floatArray.Length / 2 ;
		Vector2[] outputArray = new Vector2[count];
		for(int i = 0; i < count; i ++)
		{
			outputArray[i] = new Vector2(floatArray[i*2],floatArray[i*2+1]);
		}
		return outputArray;	
	}

	Vector3[] ConvertFloatArrayToVector3(float[] floatArray)
	{
		// Groups floats in threes: 10 floats give 3 vectors and the last float is ignored.
		int count = floatArray.Length / 3 ;
		Vector3[] outputArray = new Vector3[count];
		for(int i = 0; i < count; i ++)
		{
			outputArray[i] = new Vector3(floatArray[i*3],floatArray[i*3+1],floatArray[i*3+2]);
		}
		return outputArray;
	}

	Quaternion[] ConvertFloatArrayToQuat(float[] floatArray)
	{	
		// Groups floats in fours as x, y, z, w, matching the packing order in SerializeRunData.
		int count = floatArray.Length / 4 ;
		Quaternion[] outputArray = new Quaternion[count];
		for(int i = 0; i < count; i ++)
		{
			outputArray[i] = new Quaternion(floatArray[i*4],floatArray[i*4+1],floatArray[i*4+2],floatArray[i*4+3]);

		}
		return outputArray;
	}

	float[] convertByteArrrayToFloats(byte[] inputBytes)
	{
		// Missing data decodes to an empty array, giving empty lists and a crumb count of 0 later.
		if(inputBytes == null)
		{
			return new float[0];
		}
		// Bytes past the last multiple of four are ignored: 14 bytes give 3 floats.
		int length = inputBytes.Length;	
		float[] floats = new float[length/4];
		for (int n = 0; n < length/4 ; n++ )
		{
			floats[n] = BitConverter.ToSingle(inputBytes, n*4);
		}
		return floats;
	}

	RunStruct DeserializeRunData(String inputString) 
	{
		try
		{
			// Any failure, including data that cannot be read as a run, yields a default RunStruct
			// whose null arrays make FillRunDataFromSerializedString return false; only
			// XmlException is caught here.
			byte[] ba = XMLTools.XmlDeserializeFromString<byte[]>(inputString);
			string decompressed = ZipHelper.UncompressString(ba);
			if( XMLTools.XmlCanDeserializeFromString<RunStruct> (decompressed) )
			{
				Debug.Log("can deserialize run");
				return XMLTools.XmlDeserializeFromString<RunStruct> (decompressed);
			} else {
			return new RunStruct();
			}
		}
		catch (XmlException) 
		{	
			Debug.LogError("Error in run data.");
			return new RunStruct();
		}

	}

	void BuildSuperSplines()
	{
		Debug.Log ("BuildSuperSplines : Run");

		// Markers are rebuilt first, because the pellets below are added to the same _runMarkers
		// list.
		MakeTrick3DSymbols();

		ObjectRecorder _skateoardSplineObjectRecorder = null;
		// scan to find the recording tagged as the skateboard path and use it for the spline
		for(int i = 0; i < _objectRecorders.Length; i ++)
		{			
			// The last recorder with this tag is used; the spline build that follows expects at
			// least one.
			if(_objectRecorders[i].tag == "SkateboardPath")
			{
				_skateoardSplineObjectRecorder = _objectRecorders[i];
			}
		}

		// Any previous spline container is destroyed so rebuilding never stacks duplicate splines.
		FenreNor.DestroyGameObjectWithMeshes(splinesNode);		
		splinesNode = new GameObject();
		splinesNode.transform.parent = transform;
		splinesNode.name = "Splines";

		// Uses every stored position, not crumbsCount, so each position needs a matching rotation.
		superSplineObject = BuildASuperSpline(_skateoardSplineObjectRecorder.positions, _skateoardSplineObjectRecorder.rotations, _skateoardSplineObjectRecorder.positions.Count, "Main_Spline");
		superSplineObject.transform.parent = splinesNode.transform;

		_mainSplineScript = superSplineObject.GetComponent<Spline>();

		splineMeshRenderer = superSplineObject.GetComponent<MeshRenderer>();

		float	splineLength = _mainSplineScript.Length;
		// Pellets are placed every splinePelletSpacing along the spline: a length of 2.35 with 0.1
		// spacing gives 23, and the loop from 1 places 22 pellets from 0.1 to 2.2.
		int numberOfPelletBlobs = (int) (splineLength / splinePelletSpacing);
		if(numberOfPelletBlobs > 0)
		{			
			for(int i = 1; i < numberOfPelletBlobs; i ++)
			{
				float param = _mainSplineScript.ConvertDistanceToNormalizedParameter(i * splinePelletSpacing);
				Vector3 positionOnSpline = _mainSplineScript.GetPositionOnSpline(param);					
				GameObject tr = Instantiate(splinePelletPrefab, positionOnSpline, Quaternion.identity) as GameObject;
				_runMarkers.Add(tr);
					tr.transform.parent = splinesNode.transform;
				tr.transform.forward = _mainSplineScript.GetTangentToSpline(param);
			}
		}
	}

	int GetNodeIntFromNearestPoint(Vector3 point)
	{
		// Finds the segment containing the closest point and returns the index of its start node
		// in the node list.
		SplineNode currentNode = _mainSplineScript.GetSplineSegment(_mainSplineScript.GetClosestPointParam(point, 3, 0.0f, 1, 0.01f)).StartNode;
		List<SplineNode> tempList = _mainSplineScript.splineNodesArray;
		for(int i = 0; i < tempList.Count; i ++)
		{	
			if(tempList[i] == currentNode)
			{
				return i;
			}
		}

		// Returns 0 when no node matches, which looks the same as the first node.
		Debug.LogError("could not find nearest node!!");		
		return 0;
	}

	GameObject BuildASuperSpline(List<Vector3> positions, List<Quaternion> rotations, int count, string name)
	{		
		GameObject sp = Instantiate(superSplinePrefab, Vector3.zero, Quaternion.identity) as GameObject;

		sp.name = name;
		Spline spl = sp.GetComponent<Spline>();

		// Nodes are placed 0.025 units below the recorded positions.
		Vector3 fromBoard =  new Vector3(0, -0.025F, 0);

		// Adds one node per crumb, taking the position and rotation at the same index; rotations
		// must hold at least count entries.
		for(int i = 0; i < count; i ++ )
		{	
			GameObject sn = spl.AddSplineNode();

			sn.transform.parent = sp.transform;
			sn.name = "Node "+ i;
			sn.transform.position = positions[i] + fromBoard; // allows for spline to be below ground in places
			sn.transform.rotation = rotations[i];
		}

		// The spline is updated only once, after all nodes are placed.
		spl.UpdateSpline();	
		return sp;
	}



	public void SetSplineZeroSegment()
	{
		if(_mainSplineScript != null)
		{		
			SplineMesh mesh = _mainSplineScript.gameObject.GetComponent<SplineMesh>();
			
			if(mesh != null)
			{
				// Setting zero segments and rebuilding leaves the spline mesh empty, while the
				// spline itself is kept.
				mesh.segmentCount = 0;
				mesh.UpdateMesh();
			}
		}
	}

	/// <summary>
	/// Saved form of one ObjectRecorder: raw float bytes for positions (12 per crumb), rotations
	/// (16 per crumb) and times (4 per crumb), plus the tag used to rebind it on load.
	/// </summary>
	[System.Serializable]
	public struct ObjectRecorderStruct
	{
		public string 	objectName;
		public string 	objectTag;
		public string	recordedObjectTag;
		public int 		crumbsCount;
		public byte[] 	positions;
		public byte[] 	rotations;
		public byte[] 	times;
	}

	/// <summary>
	/// Wraps the event list as an array so it can be XML-serialized.
	/// </summary>
	[System.Serializable]
	public struct PlayerEventRecorderStruct
	{
		public RunEvent[] runEventArray;
	}

	/// <summary>
	/// Everything a saved run holds; SerializeRunData fills it and FillRunDataFromSerializedString
	/// reads it back field by field.
	/// </summary>
	[System.Serializable]
	public struct RunStruct
	{
		public ObjectRecorderStruct [] objectRecorderStructs;
		public TouchRecorderStruct 	touchRecorderStruct;
		public PlayerEventRecorderStruct playerEventRecorderStruct;

		public int 				crumbsPerSecond;

		public LocationCrumbSerializable 	startLocationCrumbSerializable;

		public string 			stance;
		public string 			boardModelPath;
		public string 			shoeModelPath;

		public bool 		 	hasBeenBeaten;

		public string 		 	ownerName ;
		public string		 	objectId ;
		public float		 	eloRank;
		public int 			 	plays;

		public float		 	winPoints;
		public float 		 	losePoints;
		public int			 	stars;

		public long			 	createdAt ;

		public string		 	runClass ; // a unique descriptive name for the run

		public int				gameMode;
	}	

	/// <summary>
	/// Saved touch data: times as 4 bytes per crumb, each touch position as 8 bytes per crumb,
	/// touchesDown as one byte per crumb.
	/// </summary>
	[System.Serializable]
	public struct TouchRecorderStruct
	{
		public byte[] times;
		public byte[] positionsTouch1;
		public byte[] positionsTouch2;
		public byte[] touchesDown;
		public int crumbsCount;
	}
}
