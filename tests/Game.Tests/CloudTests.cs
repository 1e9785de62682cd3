using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 20: the boot, the leaderboard, runs to the cloud, logs, save items, the Parse test panels, analytics, the reset.</summary>
public class CloudTests : EngineTest, IDisposable
{
	public CloudTests()
	{
		ThreadPool.SetMinThreads(16, 16); // for Parse's continuations: the test host keeps pool threads busy
		ParseServer.Reset();
		Prime31.PlayGameServices.signOut();
		Prime31.EtceteraAndroid.alerts.Clear();
		Host.ipAddress = "10.0.0.2";
		Host.levels = new[] { "Boot", "Analytics_Final", "MACBA_Final", "Berrics_Final", "LES_Final", "Tutorial_Final" };
	}

	public void Dispose()
	{
		Host.ipAddress = null;
	}

	static bool TickUntil(Func<bool> done, int frames = 1000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Host.Tick();
			if (!done()) Thread.Sleep(1);
		}
		return done();
	}

	static ParseUser SignUp(string name, string alias = null, double elo = 0, string password = "pw", bool picture = true)
	{
		ParseUser user = new ParseUser { Username = name, Password = password };
		if (alias != null)
		{
			user["userAlias"] = alias;
			user["eloRank"] = elo;
			if (picture) user["profilePictureURL"] = "pic-" + name;
			user["gcId"] = "gc-" + name;
		}
		user.SignUpAsync().Wait();
		return user;
	}

	static void Player(string name, string alias, double elo, bool picture = true)
	{
		SignUp(name, alias, elo, picture: picture);
		ParseUser.LogOut();
	}

	static List<ParseObject> All(string className)
	{
		return ParseObject.GetQuery(className).FindAsync().Result.ToList();
	}

	static GameObject Go(string name, Transform parent, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		return go;
	}

	static GameObject RowPrefab()
	{
		GameObject prefab = Host.Prefab("Row");
		LeaderBoardItem item = prefab.AddComponent<LeaderBoardItem>();
		item.destroyOnRefresh = true;
		item.nameLabel = Go("Name", prefab.transform).AddComponent<UILabel>();
		item.scoreLabel = Go("Score", prefab.transform).AddComponent<UILabel>();
		item.placeLabel = Go("Place", prefab.transform).AddComponent<UILabel>();
		return prefab;
	}

	static LeaderBoardManager Board()
	{
		LeaderBoardManager board = Make<LeaderBoardManager>();
		board.table = Go("Table", board.transform).AddComponent<UITable>();
		board.leaderBoardItemPrefab = RowPrefab();
		board.userItemPrefab = RowPrefab();
		return board;
	}

	static string[] Rows(Component board)
	{
		return board.GetComponentsInChildren<LeaderBoardItem>()
			.Select(r => r.gameObject.name + " " + r.nameLabel.text + " " + r.scoreLabel.text + " " + r.placeLabel.text).ToArray();
	}

	static GameObject RunPrefab()
	{
		GameObject prefab = Host.Prefab("Run");
		Run run = prefab.AddComponent<Run>();
		run.recordOnStart = false;
		run._objectRecorders = new[] { "SkateboardPath", "CameraPath", "LeftShoePath", "RightShoePath" }
			.Select(tag => Go(tag, prefab.transform, tag).AddComponent<ObjectRecorder>()).ToArray();
		foreach (ObjectRecorder recorder in run._objectRecorders) recorder.replayObjectDummy = Go("Dummy", recorder.transform).transform;
		run._touchRecorder = Go("Touches", prefab.transform).AddComponent<TouchRecorder>();
		run._playerEventRecorder = Go("Events", prefab.transform).AddComponent<PlayerEventRecorder>();
		(run.superSplinePrefab = Host.Prefab("Spline")).AddComponent<Spline>().gameObject.AddComponent<MeshRenderer>();
		(run.trickSymbol3DPrefab = Host.Prefab("TrickZone")).AddComponent<TrickZoneTrigger>();
		run.splinePelletPrefab = Host.Prefab("Pellet");
		return prefab;
	}

	/// <summary>What a level's scene holds for the cloud: the skater, the runs, the UI with its leaderboard, housekeeping.</summary>
	static UIManager Level()
	{
		PlayerController pc = Make<PlayerController>();
		pc.boardTransform = Go("Board", pc.transform, "Skateboard").transform;
		pc.mainCameraTransform = Go("Camera", pc.transform, "MainCamera").transform;
		pc.leftShoeMeshTransform = Go("LeftShoe", pc.transform, "LeftShoe").transform;
		pc.rightShoeMeshTransform = Go("RightShoe", pc.transform, "RightShoe").transform;
		RunManager runs = Make<RunManager>();
		runs.cubeSplinePos = Go("Cube", null).transform;
		(runs.parseErrorSlayer = Make<ParseErrorSlayer>()).runObjectPrefab = RunPrefab();
		runs.parseErrorSlayer.enabled = false;
		Make<HouseKeeping>();
		UIManager ui = Make<UIManager>();
		ui.M50Manager = Make<UIM50Manager>();
		ui.leaderBoardManager = Board();
		return ui;
	}

	/// <summary>A run of three crumbs along x from x0.</summary>
	static Run NewRun(float x0)
	{
		Run run = ((GameObject)UnityEngine.Object.Instantiate(RunPrefab(), Vector3.zero, Quaternion.identity)).GetComponent<Run>();
		foreach (ObjectRecorder recorder in run._objectRecorders)
		{
			recorder.positions = Enumerable.Range(0, 3).Select(i => new Vector3(x0 + i, 0, 0)).ToList();
			recorder.rotations = Enumerable.Repeat(Quaternion.identity, 3).ToList();
			recorder.times = new List<float> { 0, 0.5f, 1 };
			recorder.crumbsCount = 3;
		}
		run._startLocationCrumb = new LocationCrumb(Stances.regular, false, true, new Vector3(x0, 0, 0), Quaternion.identity);
		run.FillRunDataFromSerializedString(run.SerializeRunData());
		return run;
	}

	static void StoreRun(string level, string owner, double elo, string runData)
	{
		ParseObject run = new ParseObject("Run");
		foreach (var field in new Dictionary<string, object> { { "levelName", level }, { "gameMode", 0 }, { "runData", runData },
			{ "ownerName", owner }, { "eloRank", elo }, { "plays", 0 }, { "popularity", 0 }, { "retrievals", 0 },
			{ "gameVersionString", "1.0" }, { "stance", "REGULAR" } })
			run[field.Key] = field.Value;
		run.SaveAsync().Wait();
	}

	/// <summary>
	/// The managers that outlive a level load (CloudManager keeps their root), the load of the
	/// player's last level, that level's scene; then frames until the loading screen fades.
	/// </summary>
	static UIManager Boot(string level)
	{
		PlayerManager.userAlias = "Me";
		PlayerManager.eloRank = 1200;
		PlayerManager.stars = 7;
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<CloudManager>();
		managers.AddComponent<PlayerManager>();
		managers.AddComponent<SaveItemManager>().levelNames = new[] { level };
		LoadingScreenManager loading = managers.AddComponent<LoadingScreenManager>();
		Application.LoadLevel(level);
		Host.Tick();
		UIManager ui = Level();
		Assert.True(TickUntil(() => !loading.isLoadingNewLevel));
		return ui;
	}

	[Fact]
	public void BootThroughSignIn()
	{
		Level(); // a run is made on the skater's transforms
		string runA = NewRun(1).SerializeRunData(), runB = NewRun(5).SerializeRunData();
		Host.Reset();
		Player("amy", "Amy", 1350.5);
		Player("bob", "Bob", 1180.25);
		Player("cat", "Cat", 1502.75);
		StoreRun("Berrics_Final", "Amy", 1350, runA);
		StoreRun("Berrics_Final", "Bob", 1180.25, runB);
		StoreRun("Berrics_Final", "Cat", 1502.75, "damaged");
		StoreRun("LES_Final", "Cat", 1502.75, runA);

		PlayerManager.stance = 5; // no such stance: the sanity check starts it again from 0
		UIManager ui = Boot("Berrics_Final");
		Assert.Equal("G:" + Environment.UserName, ParseUser.CurrentUser.Username);
		Assert.Equal("7 0", string.Join(" ", new[] { "stars", "stance" }.Select(k => All("_User").Single(u => u["userAlias"].Equals("Me"))[k])));
		Assert.Equal(new[] { "AA CAT SCORE: 1503 1st", "AB AMY SCORE: 1350 2nd", "AC ME SCORE: 1200 3rd", "AD BOB SCORE: 1180 4th" }, Rows(ui.leaderBoardManager));
		Assert.Equal("AC", ui.leaderBoardManager.userItem.gameObject.name);
		Assert.Equal(new[] { "Bob", "Amy" }, RunManager.Instance.browseRunList.Select(r => r.ownerName));
		Assert.True(RunManager.cachedLevelRunsExist);
		Assert.Equal("y", PlayerPrefs.GetString("WithGCGPGS"));
		Assert.Contains("GPGSLogin", GameAnalyticsSDK.GameAnalytics.designEvents);
		Assert.True(TickUntil(() => Host.Log().Any(l => l.StartsWith("Game version is up to date."))));

		// A second level in the same session: the user stays signed in and that level's runs come.
		Application.LoadLevel("LES_Final");
		Host.Tick();
		Level();
		Assert.True(TickUntil(() => !LoadingScreenManager.Instance.isLoadingNewLevel));
		Assert.Equal("G:" + Environment.UserName, ParseUser.CurrentUser.Username);
		Assert.Equal(new[] { "Cat" }, RunManager.Instance.browseRunList.Select(r => r.ownerName));
	}

	/// <summary>No connection; or the account's password is not the one the device keeps. No player has a rank.</summary>
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BootGoesOnWithoutACloudUser(bool offline)
	{
		Host.rethrowExceptions = false;
		if (offline) Host.ipAddress = "0.0.0.0";
		SignUp("G:" + Environment.UserName, password: "another");
		ParseUser.LogOut();
		PlayerPrefs.SetString("userName", "G:" + Environment.UserName);
		PlayerPrefs.SetString("userPassword", "mine");
		UIManager ui = Boot("LES_Final");
		Assert.Null(ParseUser.CurrentUser);
		Assert.Contains(offline ? "Error: no web connection" : "Error: Parse sign in failed: Account already exists for this username.", Host.Log());
		Assert.Equal(offline ? string.Empty : "y", PlayerPrefs.GetString("WithGCGPGS"));
		Assert.Empty(Rows(ui.leaderBoardManager));
		Assert.Empty(RunManager.Instance.browseRunList);
		Assert.DoesNotContain(Host.Log(), l => l.StartsWith("Exception"));
	}

	[Fact]
	public void BootVersionCheck()
	{
		ParseObject version = ParseObject.GetQuery("CurrentGameVersion").GetAsync("FK1D90huJZ").Result;
		version["bundleVersion"] = "1.1";
		version["isCompulsory"] = true;
		version.SaveAsync().Wait();
		Boot("Tutorial_Final");
		Assert.True(TickUntil(() => Prime31.EtceteraAndroid.alerts.Count == 1));
		Assert.Equal("Game Upgrade Available!", Prime31.EtceteraAndroid.alerts[0][0]);
		Prime31.EtceteraAndroidManager.PressAlertButton();
		Host.Tick();
		Assert.Contains("OpenURL: http://www.appstore.com/skater", Host.Log());
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(GameObject)));
	}

	/// <summary>A request counts as pending from Start to Stop, then as fetched until Reset.</summary>
	[Fact]
	public void CloudQueueAccounting()
	{
		CloudManager.CloudCallback callback = new CloudManager.CloudCallback();
		Assert.False(callback.isPending || callback.wasFetched);
		callback.Start();
		Assert.True(callback.isPending && !callback.wasFetched);
		callback.Stop();
		Assert.True(!callback.isPending && callback.wasFetched);
		callback.Reset();
		Assert.False(callback.isPending || callback.wasFetched);
		// The queue is done once nothing is pending, while a level loads.
		Make<LoadingScreenManager>().isLoadingNewLevel = true;
		CloudManager cloud = Make<CloudManager>();
		cloud.getHighScores();
		Assert.True(TickUntil(() => cloud.callbackPendingCount == 0) && cloud.needsToInitialize);
	}

	[Fact]
	public void Leaderboard()
	{
		PlayerPrefs.SetString("userName", "bob");
		LeaderBoardManager board = Board();
		Host.Tick();
		Player("amy", "Amy", 1350.5);
		Player("bob", "Bob", 1180);
		Player("cat", "Cat", 999, picture: false);
		List<object> users = All("_User").Cast<object>().ToList();
		board.RefreshHighScores(new Dictionary<string, object> { { "result", users }, { "ranks", new List<object> { 1L, 12L, 23L } } });
		board.SetUserElo(1234.5f);
		Host.Tick();
		Assert.Equal(new[] { "AA AMY SCORE: 1350 1st", "AB BOB SCORE: 1234 12th", "AC CAT SCORE: 999 23rd" }, Rows(board));
		Assert.Equal("bob gc-bob", board.userItem.serializableItem.userName + " " + board.userItem.gcId);

		// The next scene rebuilds the saved table, then a refresh replaces it.
		Host.Reset();
		board = Board();
		Host.Tick();
		Assert.Equal(new[] { "AA AMY SCORE: 1350 1st", "AB BOB SCORE: 1180 12th", "AC CAT SCORE: 999 23rd" }, Rows(board));
		board.RefreshHighScores(new Dictionary<string, object> { { "result", users.Take(1).ToList() }, { "ranks", new List<object> { 4L } } });
		Host.Tick();
		Assert.Equal(new[] { "AA AMY SCORE: 1350 4th" }, Rows(board));
	}

	[Fact]
	public void SubmitAndUpdateRun()
	{
		Application.LoadLevel("MACBA_Final");
		Host.Tick();
		UIManager ui = Level();
		SignUp("me", "Me", 1210.5);
		RunBarTest slot = Go("Slot", ui.M50Manager.transform).AddComponent<RunBarTest>();
		slot.runBarSprite = slot.gameObject.AddComponent<UISprite>();
		slot.runCategoryEnum = RunBarTest.RunCategory.saveSlot;
		slot.userRunSaveSlot = 2;
		slot.run = NewRun(1);
		CloudManager cloud = Make<CloudManager>();
		cloud.submitRun(slot.run.SerializeRunData(), true, "REGULAR", 0, 4, 2);
		cloud.submitRun("other", false, "GOOFY", 0, 1, 3);
		Assert.True(TickUntil(() => !string.IsNullOrEmpty(slot.run.objectId)));
		Assert.Equal(2, All("Run").Count);
		ParseObject run = ParseObject.GetQuery("Run").GetAsync(slot.run.objectId).Result;
		Assert.Equal("MACBA_Final Me 1210.5 0 True 4 REGULAR 1.0", string.Join(" ", new[] { "levelName", "ownerName", "eloRank", "plays", "wasSuccessful", "noOfTricks", "stance", "gameVersionString" }.Select(k => run[k])));
		Assert.Equal(new[] { run.ObjectId }, RunManager.Instance.savedRunIdList);

		cloud.updateRun(run.ObjectId, true);
		cloud.updateRun(run.ObjectId, false);
		cloud.updateRun("none", true);
		Assert.True(TickUntil(() => Host.Log().Count(l => l == "run updated") == 3));
		Assert.Equal(2L, ParseObject.GetQuery("Run").GetAsync(run.ObjectId).Result["plays"]);
	}

	[Fact]
	public void Logs()
	{
		PlayerManager.userAlias = "Crashy";
		CrashLogger logger = Make<CrashLogger>();
		// The handler CrashLogger gives the runtime for an exception nothing caught.
		typeof(CrashLogger).GetMethod("MyHandler", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(logger, new object[] { null, new UnhandledExceptionEventArgs(new InvalidOperationException("boom"), true) });

		// The next launch sends the stored crash, and a remote log.
		Host.Reset();
		CloudManager cloud = Make<CloudManager>();
		cloud.RemoteCrashLog();
		cloud.RemoteLog("hello");
		Assert.True(TickUntil(() => All("CrashLogs").Count == 1 && All("RemoteLogs").Count == 1 && PlayerPrefs.GetString("ManagedCodeCrashLogs") == string.Empty));
		ParseObject crash = All("CrashLogs")[0];
		Assert.Equal("Crashy " + CurrentBundleVersion.version, crash["Player"] + " " + crash["Build"]);
		Assert.StartsWith("System.InvalidOperationException: boom", (string)crash["CrashLog"]);
		Assert.True(crash.ContainsKey("Date") && crash.ContainsKey("FreeSpaceMB"));
		Assert.Equal("hello Crashy", All("RemoteLogs")[0]["RemoteLog"] + " " + All("RemoteLogs")[0]["Player"]);

		// A stored log that is not JSON is not sent, and stays.
		PlayerPrefs.SetString("ManagedCodeCrashLogs", "crash {");
		cloud.RemoteCrashLog();
		Host.Tick(3);
		Assert.Single(All("CrashLogs"));
		Assert.Equal("crash {", PlayerPrefs.GetString("ManagedCodeCrashLogs"));
	}

	/// <summary>The device's progress, and the cloud's, higher for some values and lower for others.</summary>
	static ParseUser Progress()
	{
		PlayerManager.stars = 12;
		PlayerManager.eloRank = 1300.5f;
		PlayerManager.stance = 1;
		PlayerManager.shoeSelection = "shoeA";
		PlayerManager.boardSelection = "boardB";
		PlayerManager.lastPlayedLevel = "MACBA_Final";
		foreach (string key in new[] { "Deck1", "Kickflip10" }) PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("MACBA_Final_faveRunsStored", 3);
		PlayerPrefs.SetInt("MACBA_Final_publicRunsCompleted", 5);
		ParseUser user = SignUp("me");
		user["stars"] = 20;
		user["eloRank"] = 1250.25;
		user["Tutorial_Complete"] = 1;
		user["shoeSelection"] = "shoeCloud";
		user["GearPurchaseList"] = new Dictionary<string, int> { { "Deck1", 0 }, { "Deck2", 1 } };
		user["ChallengeList"] = new Dictionary<string, int> { { "Grind5", 0 } };
		user["FaveRunsStored"] = new Dictionary<string, int> { { "MACBA_Final", 9 } };
		user["PublicRunsCompleted"] = new Dictionary<string, int> { { "MACBA_Final", 2 }, { "LES_Final", 2 } };
		return user;
	}

	static readonly string[] keys = { "stars", "eloRank", "stance", "Tutorial_Complete", "shoeSelection", "boardSelection", "lastPlayedLevel",
		"GearPurchaseList", "ChallengeList", "FaveRunsStored", "PublicRunsCompleted" };

	/// <summary>The user's values as ints, whatever shape they come in.</summary>
	static string Show(ParseUser user)
	{
		return string.Join(" ", keys.Select(k => !(user[k] is IDictionary) ? k + "=" + user[k] : k + "{" + string.Join(",",
			DHTools.DictConvert((Dictionary<string, object>)MiniJSONJoey.Json.Deserialize(MiniJSONJoey.Json.Serialize(user[k]))).Select(e => e.Key + ":" + e.Value)) + "}"));
	}

	const string Migrated = "stars=20 eloRank=1300.5 stance=1 Tutorial_Complete=1 shoeSelection=shoeA boardSelection=boardB lastPlayedLevel=MACBA_Final " +
		"GearPurchaseList{Deck1:1,Deck2:1} ChallengeList{Grind5:0,Kickflip10:1} FaveRunsStored{MACBA_Final:9,LES_Final:0} PublicRunsCompleted{MACBA_Final:5,LES_Final:2}";

	static SaveItem[] Changes()
	{
		return new SaveItem[] {
			new StanceSaveItem(0), new EloRankSaveItem(15.5f), new StarsSaveItem(-4), new TutorialCompleteSaveItem(1),
			new ShoeSelectionSaveItem("shoeZ"), new BoardSelectionSaveItem("boardZ"), new LastPlayedLevelSaveItem("LES_Final"),
			new GearPurchaseListSaveItem("Deck2"), new GearPurchaseListSaveItem("Deck3"), new ChallengeListSaveItem("Grind5"), new ChallengeListSaveItem("Spin"),
			new FaveRunsStoredSaveItem("MACBA_Final", 1), new FaveRunsStoredSaveItem("Berrics_Final", 1),
			new PublicRunCompleteSaveItem("r1", "LES_Final", true), new PublicRunCompleteSaveItem("r2", "LES_Final", false), new PublicRunCompleteSaveItem("r3", "MACBA_Final", true) };
	}

	const string Applied = "stars=16 eloRank=1316 stance=0 Tutorial_Complete=1 shoeSelection=shoeZ boardSelection=boardZ lastPlayedLevel=LES_Final " +
		"GearPurchaseList{Deck1:1,Deck2:1,Deck3:0} ChallengeList{Grind5:1,Kickflip10:1,Spin:0} FaveRunsStored{MACBA_Final:10,LES_Final:0,Berrics_Final:0} " +
		"PublicRunsCompleted{MACBA_Final:6,LES_Final:3}";

	/// <summary>Migrate keeps the higher of the cloud and the device; Apply marks or counts on a listed key, and a new one takes the device's own state.</summary>
	[Fact]
	public void SaveItems()
	{
		ParseUser user = Progress();
		SaveItemManager manager = Make<SaveItemManager>();
		manager.levelNames = new[] { "MACBA_Final", "LES_Final" };
		manager.gearPaths = new[] { "Deck1", "Deck2" };
		manager.challenges = new[] { "Kickflip10" };
		bool? migrated = null;
		manager.MigratePlayerStoredInCloud(ok => migrated = ok);
		Assert.True(TickUntil(() => migrated != null) && migrated.Value);
		Assert.Equal(Migrated, Show(user));
		foreach (SaveItem item in Changes()) item.Apply(user);
		Assert.Equal(Applied, Show(user));
	}

	/// <summary>A user read back from the server holds long and Dictionary of object, not what the game set; the rules hold the same.</summary>
	[Fact]
	public void SaveItemsOnTheServersShapes()
	{
		ParseUser user = Progress();
		user.SaveAsync().Wait();
		user = ParseUser.LogInAsync("me", "pw").Result;
		Assert.IsType<Dictionary<string, object>>(user["GearPurchaseList"]);
		StarsSaveItem.Migrate(user);
		EloRankSaveItem.Migrate(user);
		StanceSaveItem.Migrate(user);
		TutorialCompleteSaveItem.Migrate(user);
		ShoeSelectionSaveItem.Migrate(user);
		BoardSelectionSaveItem.Migrate(user);
		LastPlayedLevelSaveItem.Migrate(user);
		foreach (string gear in new[] { "Deck1", "Deck2" }) GearPurchaseListSaveItem.Migrate(gear, user);
		ChallengeListSaveItem.Migrate("Kickflip10", user);
		foreach (string level in new[] { "MACBA_Final", "LES_Final" })
		{
			FaveRunsStoredSaveItem.Migrate(level, user);
			PublicRunCompleteSaveItem.Migrate(level, user);
		}
		Assert.Equal(Migrated, Show(user));
		user.SaveAsync().Wait();
		user = ParseUser.LogInAsync("me", "pw").Result;
		foreach (SaveItem item in Changes()) item.Apply(user);
		Assert.Equal(Applied, Show(user));
	}

	static void ClickButton(int column, int row)
	{
		// ParseErrorSlayer's buttons are 100 px with a 10 px gap on the 1280 px screen.
		Host.Click(column * 110 + 50, row * 110 + 50);
		Host.Tick(5);
	}

	[Fact]
	public void ParseTestPanels()
	{
		Host.rethrowExceptions = false;
		Player("amy", "Amy", 1350.5);
		Player("bob", "Bob", 1180.25);
		Player("cat", "Cat", 999, picture: false);
		SignUp("G:0000000000", password: "another");
		ParseUser.LogOut();
		Make<RunManager>();
		Make<UIManager>().M50Manager = Make<UIM50Manager>();
		ParseErrorSlayer slayer = Make<ParseErrorSlayer>();
		slayer.size = 50;
		slayer.space = 10;
		slayer.testUserName = "slayer";
		slayer.table = Go("Table", slayer.transform).AddComponent<UITable>();
		slayer.leaderBoardItemPrefab = slayer.userItemPrefab = RowPrefab();
		Host.Tick();

		ClickButton(1, 2); // CurrentUserSave with no user
		ClickButton(0, 0); // Login with no account: the high scores all the same
		Assert.True(TickUntil(() => Rows(slayer.table).Length == 3));
		ClickButton(2, 1); // Sign up
		ClickButton(0, 0); // Login: sets eloRank 5, then the high scores
		Assert.True(TickUntil(() => Host.Log().Count(l => l == "Warning: eloRank0") == 2));
		Host.Tick();
		Assert.Equal(new[] { "AA AMY SCORE: 1350 1st", "AB BOB SCORE: 1180 2nd", "AC CAT SCORE: 999 3rd" }, Rows(slayer.table));
		for (int i = 2; i < 12; i++) ClickButton(i % 4, i / 4); // User Save ... StoreLocally
		ClickButton(0, 3); // 60 Tasks
		ClickButton(1, 0); // Logout
		Assert.Null(ParseUser.CurrentUser);
		Assert.Equal("5 yoyo2", string.Join(" ", new[] { "eloRank", "boardSelection" }.Select(k => All("_User").Single(u => u["username"].Equals("slayer"))[k])));
		Assert.Equal("1 1 1", All("CrashLogs").Count + " " + All("RemoteLogs").Count + " " + All("_Installation").Count);
		string[] log = Host.Log();
		Assert.Contains("save attempt completed! task faulted:True", log); // a user that never signed up
		Assert.Contains("count:0", log); // UpdateRunPlays: no such runs
		Assert.Contains("CoroutineCrashCo", Assert.Single(log, l => l.StartsWith("Exception")));
		slayer.enabled = false;

		ParseTest panel = Make<ParseTest>();
		Host.Tick();
		foreach (var button in new[] { (100, 50, "Error: resultsTest.ToList().Count:0"), (250, 50, "sign up success"),
			(250, 50, "Error code: 202"), (250, 350, "Error code: 101") }) // signed up twice; the wrong password
		{
			Host.Click(button.Item1, button.Item2);
			Assert.True(TickUntil(() => Host.Log().Contains(button.Item3)));
		}
		Host.Click(100, 350);
		Host.Tick();
		Assert.Equal("Analytics_Final", Application.loadedLevelName);
		Assert.True(panel != null && !panel.gameObject.activeSelf);
	}

	/// <summary>LogKinesisEvent's record: 19 fields, each closed by '|'; the join date and user id are the signed-in user's.</summary>
	[Fact]
	public void Analytics()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		GameObject go = new GameObject("Analytics");
		go.SetActive(false);
		go.AddComponent<AnalyticsManager>().poolid = "us-east-1:pool";
		go.AddComponent<FlurryInit>().flurryAndroidOverridingKey = "ANDROID-KEY";
		FlurryInit blank = go.AddComponent<FlurryInit>();
		blank.flurryAPIKey = "API-KEY";
		blank.flurryAndroidOverridingKey = string.Empty;
		go.AddComponent<ParseAnalyticsManager>();
		go.SetActive(true);
		AnalyticsManager.LogKinesisEvent("Game Started", 1, 2, 3, 4, "a", null, "c", null, 7, -2);
		ParseUser me = SignUp("me");
		AnalyticsManager.LogKinesisEvent("Run Copied");
		string file = Path.Combine(Application.persistentDataPath, "Firehose", AnalyticsManager.streamname + ".txt");
		Assert.False(File.Exists(file)); // the SDK sends from its dispatcher
		Host.Tick();
		Thread.CurrentThread.CurrentCulture = culture; // LogKinesisEvent sets the thread's date format
		Assert.Equal(new[] { "ANDROID-KEY", "API-KEY" }, FlurryAgent.Instance.sessionKeys);
		Assert.Contains(Host.Log(), l => l.StartsWith("put recordSuccessfully put record"));
		string[] first = File.ReadAllLines(file)[0].Split('|'), second = File.ReadAllLines(file)[1].Split('|');
		Assert.Equal(20, first.Length);
		Assert.Equal("android|Game Started|mockId|1|2|3|4|mockId", string.Join("|", first.Take(9).Where((f, i) => i != 1)));
		Assert.Equal("mockId|a|_|c|_|_|dev_channel|7|-2|", string.Join("|", first.Skip(10)));
		Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d $", first[1]);
		Assert.Equal("Run Copied|-1|-1|-1|-1", string.Join("|", second.Skip(2).Where((f, i) => i != 1).Take(5)));
		Assert.Equal(me.CreatedAt.Value.ToString("yyyy-MM-dd HH:mm:ss ") + " " + me.ObjectId, second[9] + " " + second[15]);
	}

	[Fact]
	public void ResetGameManagerClearsTheSceneAndLoadsAnalytics()
	{
		Host.levels = new[] { "Boot", "Analytics_Final" };
		GameObject parse = new GameObject("ParseInitializeBehaviour"), prime = new GameObject("prime[31]"), ui = new GameObject("UI");
		Go("GPGManager", prime.transform);
		Go("Panel", ui.transform);
		foreach (GameObject kept in new[] { parse, prime, ui }) UnityEngine.Object.DontDestroyOnLoad(kept);
		new GameObject("Player");
		Time.timeScale = 0.25f;
		Make<ResetGameManager>();
		Func<string> scene = () => string.Join(",", ((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))).Select(g => g.name));

		Host.Tick(2);
		Assert.Equal("ParseInitializeBehaviour,prime[31],GPGManager,ResetGameManager", scene());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Boot", Application.loadedLevelName);
		Host.Tick();
		Assert.Equal("Analytics_Final", Application.loadedLevelName);
		Assert.Equal("ParseInitializeBehaviour,prime[31],GPGManager", scene());
	}
}
