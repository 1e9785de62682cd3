using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class RunTests : UiTest
{
	readonly PlayerController pc;
	readonly ResetManager reset;
	readonly RunManager runManager;
	readonly FountainFader fountain;
	readonly List<Trick> replayed = new List<Trick>();

	static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.tag = tag;
		return go;
	}

	/// <summary>The skater, the managers a run talks to and the environment's fountain.</summary>
	public RunTests()
	{
		pc = Make<PlayerController>("Player");
		pc.boardTransform = Go("Board", pc.transform, "Skateboard").transform;
		FitBoard(pc);
		pc.mainCameraTransform = Go("Camera", pc.transform, "MainCamera").transform;
		pc.mainCameraTransform.gameObject.AddComponent<Camera>();
		pc.leftShoeMeshTransform = Go("LeftShoe", pc.transform, "LeftShoe").transform;
		pc.rightShoeMeshTransform = Go("RightShoe", pc.transform, "RightShoe").transform;
		reset = Make<ResetManager>();
		reset.resetMarker = Make<ResetMarkerBob>();
		reset.resetMarker.heightOffset = 0.5f;
		pc.resetManager = reset;
		runManager = Make<RunManager>();
		runManager.cubeSplinePos = Go("Cube").transform;
		Make<HouseKeeping>();
		MakeUIManager().M50Manager = Make<UIM50Manager>();
		TrickListManager tricks = Make<TrickListManager>();
		tricks.trickIconFSM = new PlayMakerFSM[0];
		tricks.trickIconScripts = new TrickSymbol[0];
		tricks.slotPosArray = new Transform[0];
		tricks._trickList = new List<Trick>();
		tricks.trickLabelFSM = Make<PlayMakerFSM>();
		fountain = Go("Fountain", Go("Environment", null, "Environment").transform).AddComponent<FountainFader>();
		fountain.playerTransform = pc.transform;
		PlayerManager.tutorialComplete = 1;
		Host.Tick();
	}

	static GameObject RunPrefab(bool recordOnStart)
	{
		GameObject prefab = Host.Prefab("Run");
		Run run = prefab.AddComponent<Run>();
		run.recordOnStart = recordOnStart;
		string[] tags = { "SkateboardPath", "CameraPath", "LeftShoePath", "RightShoePath" };
		run._objectRecorders = tags.Select(tag => Go(tag, prefab.transform, tag).AddComponent<ObjectRecorder>()).ToArray();
		foreach (ObjectRecorder recorder in run._objectRecorders) recorder.replayObjectDummy = Go("Dummy", recorder.transform).transform;
		run._touchRecorder = Go("Touches", prefab.transform).AddComponent<TouchRecorder>();
		run._playerEventRecorder = Go("Events", prefab.transform).AddComponent<PlayerEventRecorder>();
		run.superSplinePrefab = Host.Prefab("Spline");
		run.superSplinePrefab.AddComponent<Spline>();
		run.superSplinePrefab.AddComponent<MeshRenderer>();
		run.trickSymbol3DPrefab = Host.Prefab("TrickZone");
		run.trickSymbol3DPrefab.AddComponent<TrickZoneTrigger>();
		run.splinePelletPrefab = Host.Prefab("Pellet");
		return prefab;
	}

	static Run NewRun(bool recordOnStart)
	{
		return ((GameObject)UnityEngine.Object.Instantiate(RunPrefab(recordOnStart), Vector3.zero, Quaternion.identity)).GetComponent<Run>();
	}

	/// <summary>
	/// Ten idle frames, then the board rolls along x for a second: it leaves the ground at 0.2s
	/// turning a tre flip, slides a rail on its middle and lands, which ends the run.
	/// </summary>
	Run Record(List<bool> results = null)
	{
		Transform board = pc.boardTransform;
		board.position = new Vector3(1, 0, 1);
		Run run = NewRun(true);
		run.onRunCompleteE += ok => { if (results != null) results.Add(ok); run.StopRecording(); };
		Host.Tick(10);
		for (int f = 0; f < 60; f++)
		{
			board.position += new Vector3(0.1f, 0, 0);
			board.rotation = Quaternion.Euler(0, f * 3, 0);
			Host.SetTouches(new Touch { position = new Vector2(f, 100) });
			Deliver(f);
			Host.Tick();
		}
		Host.SetTouches();
		return run;
	}

	/// <summary>What the host delivers at that frame of the recorded run: the jump turning a tre flip, the boardslide and its end, the landing.</summary>
	void Deliver(int frame, Vector3? turn = null)
	{
		if (frame == 10)
		{
			Contact(pc, "OnCollisionExit", 9);
			Launch(pc, turn ?? new Vector3(0, 1080, 1080));
		}
		if (frame == 30) Launch(pc, Vector3.zero);
		if (frame == 40)
		{
			pc.boardTransform.GetComponent<BoardCollision>().GrindingBoard = true;
			Contact(pc, "OnCollisionEnter", 16);
		}
		if (frame == 45) Contact(pc, "OnCollisionExit", 16);
		if (frame == 59) Contact(pc, "OnCollisionEnter", 9);
	}

	Run RecordAndLoad()
	{
		Run loaded = NewRun(false);
		Assert.True(loaded.FillRunDataFromSerializedString(Record().SerializeRunData()));
		return loaded;
	}

	void OnReplayTrick(Trick trick)
	{
		replayed.Add(trick);
	}

	[Fact]
	public void RecordRun()
	{
		List<bool> results = new List<bool>();
		Run run = Record(results);

		Assert.Equal(new[] { true }, results);
		Assert.False(run._recording);
		ObjectRecorder board = run._objectRecorders[0];
		// 34 crumbs at 30 a second, less 3 of the 5 idle ones.
		Assert.Equal(31, run.crumbsCount);
		Assert.Equal(31, run._touchRecorder.touchesCrumbs.Count);
		Assert.Equal(new Vector3(1, 0, 1), board.positions[1]);
		Assert.NotEqual(new Vector3(1, 0, 1), board.positions[2]);
		Assert.Equal(0f, board.times[0]);
		Assert.Equal(new[] { "BOARDSLIDE", "360 SHUVIT KICKFLIP" }, run.trickNameArray);
		Assert.Single(run.jumpList);
		List<RunEvent> events = run._playerEventRecorder.runEventList;
		Assert.Equal(4, events.Count);
		Assert.True(events[0].isJump && events[3].isLand);
		Assert.InRange(events[0].actionTime, 0.1f, 0.3f);
		Assert.Equal(new Vector3(1, 0, 1), run.startLocationCrumb.position);
	}

	[Fact]
	public void AnIdleStartIsCutToOneStillSampleAndTheEventsMoveWithIt()
	{
		Run run = Record();
		// The board first moved at the sixth crumb: the last still one and the one before it are
		// kept, so 3 crumbs (7/60 s) are cut, from the events' times too.
		ObjectRecorder camera = run._objectRecorders[1];
		Assert.Equal(run.crumbsCount, camera.times.Count);
		Assert.Equal(0f, run._touchRecorder.touchesCrumbs[0].theTime);
		Assert.Equal(run._objectRecorders[0].times.Last(), run.runTimeLength);
		Assert.Equal(1f, run.runTimeLength, 3);
		Assert.Equal(0.2f, run._playerEventRecorder.runEventList[0].actionTime, 3);
	}

	[Fact]
	public void ARunThatMovesAtOnceKeepsEverySample()
	{
		Run run = NewRun(true);
		for (int f = 0; f < 20; f++)
		{
			pc.boardTransform.position += Vector3.forward;
			Host.Tick();
		}
		run.StopRecording();
		Assert.Equal(10, run.crumbsCount);
		Assert.Equal(1 / 60f, run._objectRecorders[0].times[0], 3);
	}

	[Fact]
	public void SaveAndLoadRun()
	{
		Run recorded = Record();
		recorded.ownerName = "ann";
		recorded.objectId = "r1";
		Run loaded = NewRun(false);
		Assert.True(loaded.FillRunDataFromSerializedString(recorded.SerializeRunData()));

		Assert.Equal(recorded.crumbsCount, loaded.crumbsCount);
		Assert.Equal(recorded._objectRecorders[0].positions[20], loaded._objectRecorders[0].positions[20]);
		Assert.Equal(pc.boardTransform, loaded._objectRecorders[0].recordedObject);
		Assert.Equal(new[] { "RunEvent", "GrindTrick", "AerialTrick", "RunEvent" }, loaded._playerEventRecorder.runEventList.Select(e => e.GetType().Name));
		Assert.Equal(recorded.trickNameArray, loaded.trickNameArray);
		Assert.Equal("ann", loaded.ownerName);
		Assert.Equal("r1", loaded.objectId);
		Assert.Equal(recorded.crumbsCount, loaded._mainSplineScript.splineNodesArray.Count);
		Assert.Equal(5.8f, loaded._mainSplineScript.Length, 1);
		Assert.Single(loaded.trickZoneTriggerList);

		string text = recorded.SerializeRunData();
		Assert.False(loaded.FillRunDataFromSerializedString(text.Substring(0, text.Length / 2)));
		for (int i = 0; i < 197; i++) recorded._playerEventRecorder.runEventList.Add(new RunEvent());
		Assert.False(loaded.FillRunDataFromSerializedString(recorded.SerializeRunData()));
		Assert.Equal(4, loaded._playerEventRecorder.runEventList.Count);
		Assert.Equal(recorded.crumbsCount, loaded.crumbsCount);
	}

	[Fact]
	public void StoredCrumbCountsAreClampedToTheDataThere()
	{
		Run recorded = Record();
		string xml = ZipHelper.UncompressString(XMLTools.XmlDeserializeFromString<byte[]>(recorded.SerializeRunData()));
		Run.RunStruct stored = XMLTools.XmlDeserializeFromString<Run.RunStruct>(xml);
		stored.objectRecorderStructs[0].crumbsCount = 500;
		stored.objectRecorderStructs[1].times = stored.objectRecorderStructs[1].times.Take(40).ToArray();
		stored.touchRecorderStruct.crumbsCount = 500;
		stored.touchRecorderStruct.touchesDown = stored.touchRecorderStruct.touchesDown.Take(5).ToArray();
		Run loaded = NewRun(false);
		Assert.True(loaded.FillRunDataFromSerializedString(XMLTools.XmlSerializeToString(ZipHelper.CompressString(XMLTools.XmlSerializeToString(stored)))));

		Assert.Equal(recorded.crumbsCount, loaded._objectRecorders[0].crumbsCount);
		Assert.Equal(10, loaded._objectRecorders[1].crumbsCount);
		Assert.Equal(5, loaded._touchRecorder.crumbsCount);
		Assert.Equal(5, loaded._touchRecorder.touchesCrumbs.Count);
	}

	[Fact]
	public void ReplayRun()
	{
		Run run = RecordAndLoad();
		Transform dummy = run._objectRecorders[0].replayObjectDummy;
		EventManager.onReplayTrickActionE += OnReplayTrick;
		try
		{
			run.PlayReplay();
			Assert.Equal(Run.RunMode.playingReplay, run.runMode);
			Assert.Same(dummy, fountain.playerTransform);
			Assert.Equal(new Vector3(1, 0, 1), dummy.position);
			Host.Tick(45);
			Assert.Equal(5.3f, dummy.position.x, 1);
			Assert.Single(replayed);

			run.PauseReplay();
			Vector3 held = dummy.position;
			Host.Tick(30);
			Assert.Equal(held, dummy.position);
			run.UnPauseReplay();
			Host.Tick(60);
			Assert.Equal(new[] { "BOARDSLIDE", "360 SHUVIT KICKFLIP", "BOARDSLIDE" }, replayed.Select(t => t.trickName));
			Assert.True((held - dummy.position).magnitude < 1e-3f);

			run.StopReplay();
			held = dummy.position;
			Host.Tick(10);
			Assert.Equal(held, dummy.position);
			Assert.Equal(Run.RunMode.none, run.runMode);
			Assert.Same(pc.transform, fountain.playerTransform);

			Time.timeScale = 0.2f;
			run.OnEnterInspectorMode();
			Assert.Equal(1f, Time.timeScale);
			Assert.True(run.isReplayPlaying);
			Assert.Same(dummy, fountain.playerTransform);
			run.StopRunBrowserReplay();
			Assert.Same(pc.transform, fountain.playerTransform);
		}
		finally
		{
			EventManager.onReplayTrickActionE -= OnReplayTrick;
		}
	}

	[Fact]
	public void CopyRun()
	{
		Run run = RecordAndLoad();
		List<bool> results = new List<bool>();
		run.onRunCompleteE += results.Add;
		run._startLocationCrumb.isSwitch = true;
		pc.stance = Stances.goofy;
		pc.boardTransform.position = new Vector3(9, 9, 9);

		run.StartCopyingRun();
		Assert.Equal(new Vector3(1, 0, 1), pc.boardTransform.position);
		Assert.Equal(Stances.regular, pc.stance);
		Assert.True(pc.isSwitch);
		Assert.False(run._mainSplineScript.gameObject.activeSelf);
		Assert.True(run.trickZoneTriggerList[0].isActive);
		Host.Tick();
		Assert.Equal(1.116f, runManager.cubeSplinePos.position.x, 2);

		pc.boardTransform.position = run.jumpList[0] + new Vector3(1.5f, 0, 0);
		for (int f = 10; f < 59; f++) { Deliver(f); Host.Tick(); }
		Assert.Empty(results);
		Deliver(59);
		Assert.Equal(new[] { true }, results);
		run.StopCopyingRun();
		Assert.Equal(Stances.goofy, pc.stance);

		// The same run without the tre flip: its landing comes where the flip should.
		results.Clear();
		run.StartCopyingRun();
		for (int f = 10; f < 60; f++) { Deliver(f, Vector3.zero); Host.Tick(); }
		Assert.Equal(new[] { false }, results);
		run.StopCopyingRun();
		Contact(pc, "OnCollisionExit", 9);
		Assert.Equal(new[] { false }, results);
	}

	[Fact]
	public void ACopyIsJudgedInTheRecordedOrder()
	{
		PlayerEventRecorder judge = Make<PlayerEventRecorder>();
		judge.runEventList = new List<RunEvent> {
			new RunEvent(RunEvent.PlayerAction.jump, Vector3.zero, 0), new ManualTrick("070"), new RunEvent(RunEvent.PlayerAction.land, Vector3.zero, 1) };
		judge.ResetActionsLeftToCopy();
		Assert.False(judge.TestRunEventAgainstNextEventInList(new RunEvent(RunEvent.PlayerAction.land, Vector3.zero, 0)));
		Assert.False(judge.TestRunEventAgainstNextEventInList(new RunEvent(RunEvent.PlayerAction.jump, new Vector3(3, 0, 0), 0)));
		Assert.True(judge.TestRunEventAgainstNextEventInList(new RunEvent(RunEvent.PlayerAction.jump, Vector3.one, 0)));
		Assert.False(judge.TestRunEventAgainstNextEventInList(new RunEvent(RunEvent.PlayerAction.land, Vector3.zero, 0)));
		Assert.False(judge.TestRunEventAgainstNextEventInList(new ManualTrick("071")));
		Assert.True(judge.TestRunEventAgainstNextEventInList(new ManualTrick("070")));
		Assert.False(judge.noRemainingActions);
		Assert.True(judge.TestRunEventAgainstNextEventInList(new RunEvent(RunEvent.PlayerAction.land, Vector3.zero, 0)));
		Assert.True(judge.noRemainingActions);
	}

	[Fact]
	public void ResetPoints()
	{
		Transform board = pc.boardTransform;
		board.position = new Vector3(3, 0, 4);
		pc.isGrounded = false;
		reset.SetLocationCrumbToCurrentBoardPos();
		Assert.Throws<NullReferenceException>(() => reset.locationCrumbAsString);
		pc.isGrounded = true;
		pc.stance = Stances.goofy;
		pc.isSwitch = true;
		reset.SetLocationCrumbToCurrentBoardPos();
		Assert.Equal(new Vector3(3, 0.5f, 4), reset.resetMarker.transform.position);
		string saved = reset.locationCrumbAsString;

		board.position = new Vector3(50, 0, 50);
		pc.isSwitch = false;
		PlayerManager.tutorialComplete = 0;
		reset.LoadLocationCrumbWithCurrentStance();
		Assert.Equal(new Vector3(3, 0, 4), board.position);
		Assert.Equal(Stances.regular, pc.stance);
		Assert.False(pc.isSwitch);
		PlayerManager.tutorialComplete = 1;
		board.position = Vector3.zero;
		pc.stance = Stances.regular;
		reset.LoadLocationCrumbFromString(saved);
		Assert.Equal(new Vector3(3, 0, 4), board.position);
		Assert.Equal(Stances.goofy, pc.stance);
		Assert.True(pc.isSwitch);

		reset.CacheCurrentStance();
		pc.stance = Stances.regular;
		reset.RetrieveCurrentStance();
		Assert.Equal(Stances.goofy, pc.stance);

		board.position = new Vector3(7, 0, 7);
		reset.SetLocationCrumbToRandomFromPublicRuns();
		Assert.Equal(new Vector3(7, 0, 7), board.position);
		Run publicRun = RecordAndLoad();
		publicRun._startLocationCrumb.isSwitch = true;
		runManager.browseRunList.Add(publicRun);
		reset.SetLocationCrumbToRandomFromPublicRuns();
		Assert.Equal(new Vector3(1, 0, 1), board.position);
		Assert.False(pc.isSwitch);
		Assert.True(publicRun.startLocationCrumb.isSwitch);

		PlayerController other = Make<PlayerController>();
		other.boardTransform = Go("OtherBoard").transform;
		other.boardTransform.position = new Vector3(-2, 0, -2);
		reset.SetLocationCrumbWithGivenPlayerController(other);
		reset.LoadLocationCrumbWithCurrentStance();
		Assert.Equal(new Vector3(-2, 0, -2), board.position);

		MyBasicGUI gui = Make<MyBasicGUI>();
		gui.GUIButtons = true;
		gui.resetPinPos = new Vector2(0.9f, 0.05f);
		board.position = new Vector3(11, 0, 12);
		Host.Click(0.92f * Screen.width, 0.07f * Screen.height);
		Host.Tick();
		Assert.Equal(new Vector3(11, 0.5f, 12), reset.resetMarker.markerPos);
		Host.Tick();
		Assert.True((new Vector3(-11, -0.5f, -12).normalized - reset.resetMarker.transform.forward).magnitude < 1e-4f);
	}

	static RunBarTest Bar(UIM50Manager m50, RunBarTest.RunCategory category, int slot)
	{
		GameObject go = Go("Bar" + slot, m50.transform);
		go.AddComponent<TweenPosition>();
		RunBarTest bar = go.AddComponent<RunBarTest>();
		bar.runBarSprite = go.AddComponent<UISprite>();
		bar.runCategoryEnum = category;
		bar.userRunSaveSlot = slot;
		bar.M50Manager = m50;
		return bar;
	}

	[Fact]
	public void RunBars()
	{
		Make<GameManager>();
		UIM50Manager m50 = UIManager.Instance.M50Manager;
		RunBarTest bar = Bar(m50, RunBarTest.RunCategory.saveSlot, 2);
		RunBarTest empty = Bar(m50, RunBarTest.RunCategory.publicRun, 5);
		Run run = RecordAndLoad();
		run.active = false;
		run.hasBeenBeaten = true;
		bar.run = run;
		Assert.Equal(0.4f, bar.runBarSprite.color.a);
		Camera camera = pc.mainCameraTransform.GetComponent<Camera>();
		camera.enabled = false;
		int selected = 0;
		Action<bool> onSelected = unused => selected++;
		EventManager.onUserRunSlotSelectedE += onSelected;
		try
		{
			bar.ActivateRunAndBar();
			Assert.True(run.active && run.isReplayPlaying && camera.enabled);
			Assert.Equal(2, m50.currentRunPos);
			Assert.True(m50.isTouchingARunBar);
			Assert.Equal(1, selected);
			bar.PauseReplay();
			Assert.Equal(Run.RunMode.pausedReplay, run.runMode);
			bar.UnPauseReplay();
			Assert.True(run.isReplayPlaying);
			bar.DeactivateRunAndBar();
			Assert.False(run.active || run.isReplayPlaying || camera.enabled);

			empty.ActivateRunAndBar();
			Assert.Equal(5, m50.currentRunPos);
			Assert.Equal(1, selected);
			Assert.False(camera.enabled);
			empty.DeactivateRunAndBar();
		}
		finally
		{
			EventManager.onUserRunSlotSelectedE -= onSelected;
		}

		m50.isTouchingARunBar = false;
		UICamera.hoveredObject = empty.gameObject;
		Host.SetTouches(new Touch());
		Host.Tick();
		UICamera.hoveredObject = null;
		Assert.Same(empty, m50.currentRunBar);
		Assert.True(m50.isTouchingARunBar);

		Go("UIRoot", null, "UIRoot").AddComponent<UIRoot>().manualHeight = 640;
		PrefabsRunPicker picker = Make<PrefabsRunPicker>();
		picker.runBarPrefabMine = Host.Prefab("Mine");
		picker.runBarPrefabFriends = Host.Prefab("Friend");
		picker.runBarPrefabStrangers = Host.Prefab("Stranger");
		picker.myRuns = 2;
		picker.friendsRuns = 1;
		picker.strangersRuns = 2;
		picker.screenWidth = 1000;
		picker.screenWidthSpacing = 0.1f;
		Host.Tick();
		Transform[] bars = picker.GetComponentsInChildren<Transform>().Skip(1).ToArray();
		Assert.Equal(new[] { -400f, -300f, -200f, -100f, 0f }, bars.Select(t => t.localPosition.x));
		Assert.All(bars, t => Assert.Equal(-640f, t.localPosition.y));
	}

	static ParseObject RunObject(string id, string runData, long plays)
	{
		ParseObject run = new ParseObject("Run");
		// The server stamps these on save.
		typeof(ParseObject).GetProperty("ObjectId").SetValue(run, id);
		typeof(ParseObject).GetProperty("CreatedAt").SetValue(run, (DateTime?)new DateTime(2020, 1, 1));
		run["gameMode"] = 0L;
		run["runData"] = runData;
		run["ownerName"] = "owner " + id;
		run["eloRank"] = 40.0;
		run["plays"] = plays;
		run["popularity"] = 1.5;
		run["retrievals"] = 0L;
		run["gameVersionString"] = "1.0";
		run["stance"] = "REGULAR";
		return run;
	}

	[Fact]
	public void RunLists()
	{
		PlayerManager.lastPlayedLevel = "MACBA_Final";
		Make<LoadingScreenManager>().sceneIsInitializing = true;
		runManager.parseErrorSlayer = Make<ParseErrorSlayer>();
		runManager.parseErrorSlayer.runObjectPrefab = RunPrefab(false);
		string runData = Record().SerializeRunData();
		List<object> bundles = new List<object>();
		foreach (string id in new[] { "a", "b", "damaged", "c" })
		{
			bundles.Add(new Dictionary<string, object> {
				{ "theRun", RunObject(id, id == "damaged" ? runData.Substring(0, 200) : runData, 3) },
				{ "winPoints", 10.0 }, { "losePoints", 5.0 }, { "stars", 2L } });
		}
		Assert.False(RunManager.cachedLevelRunsExist);

		runManager.CreateBrowseListFromRunBundles(bundles);
		Host.Tick(5);
		Assert.Equal(new[] { "a", "b", "c" }, runManager.browseRunList.Select(r => r.objectId));
		Assert.All(runManager.browseRunList, r => Assert.True(r.runType == RunType.publicRun && !r.active && r.winPoints == 10f));
		Assert.Contains(Host.Log(), line => line.Contains("Run processing time"));
		Assert.True(RunManager.cachedLevelRunsExist);
		Assert.Equal(3, Directory.GetFiles(Path.Combine(Host.dataPath, "Runs_MACBA_Final")).Length);

		LocationCrumb start = runManager.GetStartCrumbFromRandomRun();
		Assert.Equal(new Vector3(1, 0, 1), start.position);
		Assert.NotSame(runManager.browseRunList[0].startLocationCrumb, start);

		runManager.BuildRunListFromCachedFilesForLevel();
		Host.Tick(4);
		Assert.Equal(new[] { "owner a", "owner b", "owner c" }, runManager.browseRunList.Select(r => r.ownerName));
		Assert.Equal(2, Host.Log().Count(line => line.Contains("Run processing time")));

		UIM50Manager m50 = UIManager.Instance.M50Manager;
		RunBarTest slot = Bar(m50, RunBarTest.RunCategory.saveSlot, 1);
		slot.run = runManager.browseRunList[2];
		Bar(m50, RunBarTest.RunCategory.saveSlot, 2);
		m50.AffixObjectIdToRunInSlot(1, "mine");
		m50.AffixObjectIdToRunInSlot(2, "none");
		Assert.Equal("mine", slot.run.objectId);
		Assert.Equal(new[] { "mine" }, runManager.savedRunIdList);
		runManager.UpdateSavedRuns(new List<ParseObject> { RunObject("mine", runData, 12), RunObject("a", runData, 40) });
		Assert.Equal(12, slot.run.plays);
		Assert.Equal(3, runManager.browseRunList[0].plays);

		PlayerManager.lastPlayedLevel = "Tutorial_Final";
		Assert.False(RunManager.cachedLevelRunsExist);
		runManager.BuildRunListFromCachedFilesForLevel();
		Host.Tick();
		Assert.Empty(runManager.browseRunList);
		Assert.Null(runManager.GetStartCrumbFromRandomRun());
	}
}
