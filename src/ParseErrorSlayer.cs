/*
 * A debug test panel of on-screen buttons, each firing one Parse call (login, logout, sign-up,
 * saves, queries, cloud functions), mostly from a coroutine that polls the returned Task once per
 * frame and then logs whether it faulted. Login chains into a cloud high-score fetch, whose
 * parallel "result" and "ranks" lists become leaderboard rows instantiated under a UITable. A
 * separate cloud path turns run bundles into Run objects through CreateRunFromParseBundle. The
 * shared state is Parse's static current user, the leaderboard array, and the userItem and counter
 * fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Parse;
using System.Collections;
using System.Threading.Tasks;
using System.Linq;
using FacebookPOCHelpers;

public class ParseErrorSlayer : MonoBehaviour {

	/// <summary>
	/// Button edge length in a 640-pixel-wide reference layout; _size rescales it to the real
	/// screen width.
	/// </summary>
	public int size;
	/// <summary>
	/// Gap in actual screen pixels between buttons; it is added after scaling, so it does not
	/// change with resolution.
	/// </summary>
	public int space;
	/// <summary>
	/// Incremented once per finished login attempt and logged before the increment, so the first
	/// attempt prints 0.
	/// </summary>
	public int counter=0;
	public string testUserName;
	public GameObject leaderBoardItemPrefab;
	public GameObject userItemPrefab;
	public LeaderBoardItem userItem;
	public UITable table;
	/// <summary>
	/// One entry per leaderboard row, filled by index in RefreshHighScores and replaced on each
	/// refresh.
	/// </summary>
	private LeaderBoardItemSerializable[] serializableItemArray;
	public GameObject runObjectPrefab;

	/// <summary>
	/// Distance from one grid cell's origin to the next: scaled button size plus unscaled spacing.
	/// </summary>
	private int _increment { get{
			return (_size + space);
		} }
	/// <summary>
	/// Example: size 100 on a 1280-pixel-wide screen gives 1280 * 100 / 640 = 200 pixels. The float
	/// math keeps the ratio from truncating to zero, and the result is truncated to int afterwards.
	/// </summary>
	private int _size{ get{
			return (int)((float)Screen.width*((float)size/640f)); 
		} }

	/// <summary>
	/// Lays the buttons out in a grid four columns wide; column and row multiply _increment, so row
	/// 2 column 3 sits at (3*_increment, 2*_increment).
	/// </summary>
	void OnGUI () {
		if(GUI.Button(new Rect(0, 0, _size, _size), "Login")) {
			LoginUser();
		}

		if(GUI.Button(new Rect(1*_increment, 0, _size, _size), "Logout")) {
			LogoutUser();
		}	

		if(GUI.Button(new Rect(2*_increment, 0, _size, _size), "User Save")) {
			UserSave();
		}		

		if(GUI.Button(new Rect(3*_increment, 0, _size, _size), "Obj Save")) {
			ObjSave();
		}	

		if(GUI.Button(new Rect(0*_increment, 1*_increment, _size, _size), "Analytics")) {
			Analytics();
		}	

		if(GUI.Button(new Rect(1*_increment, 1*_increment, _size, _size), "Remote Log")) {
			RemoteLog();
		}	

		if(GUI.Button(new Rect(2*_increment, 1*_increment, _size, _size), "Sign up")) {
			UserSignup();
		}	

		if(GUI.Button(new Rect(3*_increment, 1*_increment, _size, _size), "Register Device")) {
			RegisterDevice();
		}		
		if(GUI.Button(new Rect(0*_increment, 2*_increment, _size, _size), "UpdateRunPlays")) {
			UpdateRunPlays();
		}
		
		if(GUI.Button(new Rect(1*_increment, 2*_increment, _size, _size), "CurrentUserSave")) {
			CurrentUserSave();
		}
		
		if(GUI.Button(new Rect(2*_increment, 2*_increment, _size, _size), "CoroutCrash")) {
			CoroutineCrash();
		}
		if(GUI.Button(new Rect(3*_increment, 2*_increment, _size, _size), "StoreLocally")) {
			StoreLocally();
		}
		if(GUI.Button(new Rect(0*_increment, 3*_increment, _size, _size), "60 Tasks")) {
			TaskBomb();
		}
		
	}

	void Start (){

	}



	void RemoteLog(){
		StartCoroutine(RemoteLogCo());
	}
	/// <summary>
	/// Yields one frame before starting the save, then polls IsCompleted each frame so the main
	/// thread never blocks on the Task; faulted and successful saves both reach the final log.
	/// </summary>
	IEnumerator RemoteLogCo(){
		ParseObject remoteLog = new ParseObject("RemoteLogs");
		remoteLog.Add("Player", "test_slayer");
		
		yield return null;
		Task logTask = remoteLog.SaveAsync();
		while (!logTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("Remote log completed! task faulted:" + logTask.IsFaulted);
	}
	void Analytics(){
		Dictionary<string,string> aDict = new Dictionary<string, string> {
			{"Level", null}, {"Triggered By", "test script"}
		};
	}	
	void ObjSave(){
		StartCoroutine(ObjSaveCo());
	}
	IEnumerator ObjSaveCo(){
		ParseObject crashLogTo = new ParseObject("CrashLogs");
		crashLogTo.Add("Device", "iPhoneYo");
		
		yield return null;
		Task saveTask = crashLogTo.SaveAsync();
		while (!saveTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
	}

	void UserSave(){
		StartCoroutine(UserSaveCo());
	}
	IEnumerator UserSaveCo(){
		ParseUser user = new ParseUser();
		user.Username = "test";
		user.Password = "test";
		user.Email = "test";
		user["boardSelection"] = "yoyo";
		yield return null;
		Task saveTask = user.SaveAsync();
		while (!saveTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
	}



	
	void LoginUser(){
		StartCoroutine(LoginUserCo());
	}
	/// <summary>
	/// Logs in using testUserName as both username and password, then saves eloRank and loads the
	/// high scores, in that order.
	/// </summary>
	IEnumerator LoginUserCo(){
		ParseObject queryResult = null;
		
		Debug.Log("login ");
		// The Task is polled rather than awaited, so a failed login does not throw here; its
		// exceptions are only read from InnerExceptions below.
		Task<ParseUser> logInTask = ParseUser.LogInAsync(testUserName, testUserName);
		while (!logInTask.IsCompleted) {
			yield return null;	
		}

		if(ParseUser.CurrentUser!=null && !ParseUser.CurrentUser.IsAuthenticated)
			Debug.Log("currenyuser!=null and isauthenticated");

		Debug.Log("Finished login yo - ParseUser.CurrentUser:"+ParseUser.CurrentUser+" logInTask.IsFaulted:"+logInTask.IsFaulted+" ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser == null ? false : ParseUser.CurrentUser.IsAuthenticated));
		Debug.Log("logins:"+(counter++));
		if (logInTask.IsFaulted){
			foreach (var e in logInTask.Exception.InnerExceptions) {
				Debug.Log(e.Message);
			}
		}

		// Sets eloRank on the current user, if any, and waits for the save before loading the high
		// scores.
		if (ParseUser.CurrentUser != null) {
			ParseUser.CurrentUser ["eloRank"] = 5;
			Task eloTask = ParseUser.CurrentUser.SaveAsync();

			while (!eloTask.IsCompleted) {
				yield return null;	
			}
		}
		// Yielding the nested coroutine holds this one until the high-score fetch and table
		// rebuild finish, so the warning below is logged last.
		yield return StartCoroutine (GetHighScores ());
		Debug.LogWarning("eloRank0");
	}

	/// <summary>
	/// Calls the "getHighScoresTable" cloud function until a call ends without faulting. The
	/// continuation's cast of t.Result throws if the call failed or returned a non-dictionary,
	/// which faults the continuation task and triggers another call. There is no cap on attempts.
	/// </summary>
	IEnumerator GetHighScores ()
	{
		Debug.Log("Getting high scores 0");
		Dictionary<string,object> _getHighScoresResponse = null;
		bool trying = true;
		while (trying) {
			var task = ParseCloud
				.CallFunctionAsync<object>("getHighScoresTable", null)
				.ContinueWith (t => _getHighScoresResponse = (Dictionary<string, object>)t.Result);
			while (task.IsCompleted == false)
					yield return null;
			if (task.IsFaulted == false) {
				trying = false;
			}
		}
		// The rows are built only when the response holds a non-empty "ranks" list; otherwise each
		// failing condition is logged in turn to show which part was missing.
		if (_getHighScoresResponse != null && _getHighScoresResponse.ContainsKey ("ranks") && ((List<object>)_getHighScoresResponse ["ranks"]).Count > 0) {
			Debug.Log ("cloudmanager - RefreshHighScores");
			RefreshHighScores (_getHighScoresResponse);
		} else {
			Debug.LogError ("cloudmanager - RefreshHighScores gethighscoresresponse " + _getHighScoresResponse);
			if (_getHighScoresResponse != null) {
				Debug.LogError ("cloudmanager - RefreshHighScores contains ranks " + _getHighScoresResponse.ContainsKey ("ranks"));
				Debug.LogError ("cloudmanager - RefreshHighScores coynt > 0 " + (_getHighScoresResponse.ContainsKey ("ranks") && ((List<object>)_getHighScoresResponse ["ranks"]).Count > 0));
			}
		}
	}
	
	/// <summary>
	/// Expects "result" (ParseUser entries) and "ranks" (numbers) as parallel lists, with rank i
	/// belonging to user i; the array is sized from "result", so "ranks" must be at least as long.
	/// </summary>
	public void RefreshHighScores (Dictionary<string,object> dict)
	{
		if (dict.ContainsKey ("ranks") && dict.ContainsKey ("result")) {
			serializableItemArray = new LeaderBoardItemSerializable[((List<object>)dict ["result"]).Count];
			// Rows flagged destroyOnRefresh are removed before new ones are added. Unity's Destroy
			// takes effect at the end of the frame, so the old rows still exist while the new ones
			// are created.
			LeaderBoardItem[] items = GetComponentsInChildren<LeaderBoardItem> ();
			foreach (LeaderBoardItem item in items) {
				if (item.destroyOnRefresh) {
					Destroy (item.gameObject);
				}
			}
			
			for (int i = 0; i < ((List<object>)dict ["result"]).Count; i++) {		
				ParseUser user = (ParseUser)((List<object>)dict ["result"]) [i];
				// Convert.ToInt32 accepts either long or double from the cloud payload, where a
				// direct unboxing cast would require the exact boxed type.
				int tempRank = Convert.ToInt32 (((List<object>)dict ["ranks"]) [i]);
				Debug.Log ("RefreshHighScores tempRank" + tempRank);
				Debug.Log ("RefreshHighScores user alias" + user ["userAlias"].ToString ());
				if (!user.ContainsKey ("profilePictureURL")) {
					Debug.LogError ("Does not contain profile picture Key user name" + user.Username);
				}
				// Each user must have "userAlias", "eloRank" and "gcId"; only "profilePictureURL"
				// is optional and falls back to an empty string.
				LeaderBoardItemSerializable newItem = new LeaderBoardItemSerializable (user ["userAlias"].ToString (), Convert.ToSingle (user ["eloRank"]), user.ContainsKey ("profilePictureURL") ? user ["profilePictureURL"].ToString () : string.Empty, tempRank, user.Username, user ["gcId"].ToString());
				
				CreateUIPanel (i, newItem, IsUser (newItem));
				
				serializableItemArray [i] = newItem;
			}
		}
	}
	private bool IsUser (LeaderBoardItemSerializable thisUser)
	{
		// An empty username never counts as the local player, even if the stored "userName"
		// preference is also empty.
		return thisUser.userName != string.Empty && thisUser.userName == PlayerPrefs.GetString ("userName");
	}
	/// <summary>
	/// Builds one UI row from the player prefab when it is the local user, otherwise from the
	/// generic row prefab, and places it under the table.
	/// </summary>
	private void CreateUIPanel (int tableRank, LeaderBoardItemSerializable newSerializableItem, bool isUser)
	{
		Transform newPanelTransform;
		if (!isUser)
			newPanelTransform = ((GameObject)Instantiate (leaderBoardItemPrefab, table.transform.position, table.transform.rotation)).transform;
		else
			newPanelTransform = ((GameObject)Instantiate (userItemPrefab, table.transform.position, table.transform.rotation)).transform;
		
		newPanelTransform.parent = table.transform;
		// Reparenting keeps world scale, so local scale is reset to one to keep the row's own size
		// inside the table.
		newPanelTransform.localScale = Vector3.one;
		// Names rows "AA", "AB", "AC"... by index (rank 0 gives 65, 'A'), so sorting by name
		// matches insertion order. Past index 25 the character leaves the A–Z range.
		newPanelTransform.name = "A" + ((char)(65 + tableRank));
		
		LeaderBoardItem newPanel = newPanelTransform.GetComponent<LeaderBoardItem> ();
		if (isUser)
			userItem = newPanel;
		
		newPanel.name = newSerializableItem.name.ToUpper ();
		newPanel.profilePictureURL = newSerializableItem.profilePictureURL;
		newPanel.score = newSerializableItem.score;
		newPanel.place = newSerializableItem.place;
		newPanel.serializableItem = newSerializableItem;
		newPanel.gcId = newSerializableItem.gcId;

		ResetTablePositions ();
		
	}
	
	public void ResetTablePositions ()
	{
		// Sets the flag that asks the table to lay out its children again; each row added sets it
		// again.
		table.repositionNow = true;
	}


	/// <summary>
	/// Sends fixed filter parameters to "getTopRunsOfTheDay" and repeats the call until it does not
	/// fault. It then hands the list response to the run-building coroutine.
	/// </summary>
	IEnumerator GetTopRunsOfTheDay(){
		Debug.Log("Getting high scores 0 GetTopRunsOfTheDay");
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("levelName", "MACBA_Final");
		parameters.Add("gameMode", (int)GameMode.RECORDED_LINE);
		parameters.Add("limit", 15);
		parameters.Add("eloRank", 50);
		parameters.Add("gameVersionString", "1.6.0.8");
		List<object> _getRunsResponse = null;
		
		Debug.Log("is IsFaulted 1");
		bool trying = true;
		while (trying) {
			Debug.Log("trying" + Time.realtimeSinceStartup);
			var task = ParseCloud
				.CallFunctionAsync<object>("getTopRunsOfTheDay", parameters)
				.ContinueWith (t => _getRunsResponse = (List<object>)t.Result);
			while (task.IsCompleted == false)
				yield return null;
			// A cancelled task is not faulted, so cancellation also ends the loop, leaving the
			// response at whatever the continuation assigned, possibly null.
			if (task.IsFaulted == false) {
				trying = false;
			}
			if (task.IsCanceled || task.IsFaulted) {
				Debug.Log("is IsFaulted " + task.IsFaulted);
				Debug.Log("is IsCanceled " + task.IsCanceled);
			}
		}
		
		Debug.Log("is IsFaulted 2");
		StartCoroutine (DoCreateBrowseListFromRunBundles (_getRunsResponse));
	}
	
	/// <summary>
	/// For each bundle it fetches the embedded "theRun" object if its data is not yet loaded,
	/// builds a Run from it, and totals lengths. Example with lengths 10 and 20: runningTotal 30,
	/// tooLongCount 1, tooLongTotal 5 (the excess over 15).
	/// </summary>
	IEnumerator DoCreateBrowseListFromRunBundles(List<object> runBundles)
	{
		float runningTotal = 0;
		float tooLongTotal = 0;
		int tooLongCount = 0;
		
		for(int i = 0; i < runBundles.Count; i++){
			Dictionary<string, object> runParseBundle = (Dictionary<string,object>)runBundles[i];
			ParseObject theRun = new ParseObject("Run");
			theRun = (ParseObject)runParseBundle["theRun"];
			// Fetching first means the field reads in CreateRunFromParseBundle see server data,
			// not an empty pointer object.
			Task t = theRun.FetchIfNeededAsync();
			while(!t.IsCompleted){
				yield return null;		
			}
			Run newRun = CreateRunFromParseBundle(runParseBundle, "Run_Browser_Run_" + i, theRun);
			
			newRun.runType = RunType.publicRun;

			Debug.Log("end retrieving run" + newRun.name);
			if(newRun.runTimeLength > 15f){
				tooLongCount++;
				tooLongTotal += (newRun.runTimeLength - 15f);
			}
			runningTotal+=newRun.runTimeLength;
			Debug.Log("runningTotal+=" + runningTotal);
			yield return null;
		}
	}


	
	/// <summary>
	/// Instantiates the run prefab as a child of this object at local origin with no rotation; the
	/// prefab must carry a Run component.
	/// </summary>
	public Run CreateEmptyRun(string name){
		Run run = (Instantiate(runObjectPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Run>();
		run.transform.parent = transform;
		run.transform.localPosition = Vector3.zero;
		run.transform.localRotation = Quaternion.identity;
		
		run.name = name;
		return run;
	}  
	
	public Run CreateRunFromParseBundle(Dictionary<string,object> runParseBundle, string name, ParseObject theRun){
		// The Run exists before validation, so a bundle missing required keys still yields an
		// empty named Run rather than null.
		Run run = CreateEmptyRun(name); //run was instantiated from here

		// All of these keys must be present before any field is read; the early returns keep the
		// casts below from failing on missing entries.
		if(!runParseBundle.ContainsKey ("theRun") || !runParseBundle.ContainsKey ("winPoints") || !runParseBundle.ContainsKey ("losePoints") || !runParseBundle.ContainsKey ("stars")) {
			return run;
		}	
		if (!theRun.ContainsKey ("gameMode") || 
		    !theRun.ContainsKey ("runData") || 
		    !theRun.ContainsKey ("ownerName") || 
		    !theRun.ContainsKey ("eloRank") || 
		    !theRun.ContainsKey ("plays") || 
		    !theRun.ContainsKey ("popularity") || 
		    !theRun.ContainsKey ("retrievals") || 
		    !theRun.ContainsKey ("gameVersionString") || 
		    !theRun.ContainsKey ("stance")) {
			return run;
		}
		// Parse hands back whole numbers as long and decimals as double. Counts are unboxed as long;
		// a rank or points value may come as either, so it is converted.
		run.gameMode = (int)(long)theRun["gameMode"];
		
		run.FillRunDataFromSerializedString((string)theRun["runData"]);
		
		// An empty or null owner name is stored as the literal "NO NAME".
		if (string.IsNullOrEmpty((string)theRun["ownerName"])){
			run.ownerName = "NO NAME";
		}else{
			run.ownerName = (string)theRun ["ownerName"];
		}
		run.objectId = theRun.ObjectId;
		
		run.eloRank = Convert.ToSingle(theRun ["eloRank"]);
		run.winPoints = Convert.ToSingle(runParseBundle ["winPoints"]);
		run.losePoints = Convert.ToSingle(runParseBundle ["losePoints"]);
		run.stars = (int)(long)runParseBundle ["stars"];
		run.plays = (int)(long)theRun ["plays"];
		// Popularity is accepted as either a long or a double, checked by its runtime type before
		// unboxing.
		run.popularity = (theRun["popularity"]).GetType() == typeof(long) ? (long)theRun["popularity"] : (float)(double)theRun["popularity"];
		run.retrievals = (int)(long)theRun ["retrievals"];
		run.gameVersionString = (string)theRun ["gameVersionString"];
		// CreatedAt is a nullable DateTime; its Ticks value is stored as the run's creation stamp.
		run.createdAt = theRun.CreatedAt.Value.Ticks;
		run.stance = (string)theRun ["stance"];
		
		// runClass is optional and left unset when absent.
		if (runParseBundle.ContainsKey ("runClass")) { 
			run.runClass = (string)runParseBundle ["runClass"];
		}

		return run;
	}
	
	/// <summary>
	/// Logs out synchronously and logs the current user afterwards, with a null guard so the
	/// IsAuthenticated read cannot throw.
	/// </summary>
	void LogoutUser(){
		ParseUser.LogOut();
		
		Debug.Log("logged out user:" + ParseUser.CurrentUser + "   isnull:" + (ParseUser.CurrentUser == null) + "     ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser == null ? false : ParseUser.CurrentUser.IsAuthenticated));
	}
	/// <summary>
	/// The asynchronous logout, polled each frame like the other coroutines; no button here starts
	/// it.
	/// </summary>
	IEnumerator LogoutUserCo(){
		ParseObject queryResult = null;
		
		Debug.Log("logout ");
		Task logoutTask = ParseUser.LogOutAsync();
		while (!logoutTask.IsCompleted) {
			yield return null;	
		}

		Debug.Log("Finished out you");		
	}

	
	void UserSignup(){
		StartCoroutine(UserSignupCo());
	}
	/// <summary>
	/// Signs up a user whose username and password are both testUserName, with an e-mail address
	/// built from the same value.
	/// </summary>
	IEnumerator UserSignupCo(){
		ParseUser user = new ParseUser();
		user.Username = testUserName;
		user.Password = testUserName;
		user.Email = testUserName + "@" + testUserName + ".com";
		Debug.Log("about to sign up");
		yield return null;
		Task SignupTask = user.SignUpAsync();
		while (!SignupTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("Signup attempt completed! task faulted:" + SignupTask.IsFaulted);
		
		//you will pick up the current user from here
		Debug.Log("Currentuser:" + ParseUser.CurrentUser + "   isnull:" + (ParseUser.CurrentUser == null) + "     ParseUser.CurrentUser.IsAuthenticated:" + (ParseUser.CurrentUser == null ? false : ParseUser.CurrentUser.IsAuthenticated));
	}

	void RegisterDevice(){
		var deviceType = "ios";
		
		Dictionary<string,object> parameters = new Dictionary<string, object> {
			{"deviceType", deviceType},
			{"deviceToken", "12345"}
		};
		
		// Fire-and-forget: nothing waits on this Task, and the continuation logs only on success,
		// so failures produce no output.
		ParseCloud.CallFunctionAsync<string>("registerADevice", parameters)
			.ContinueWith(t1 => {
			if (!t1.IsFaulted) Debug.Log("Registered for push ");
		});
	}
	void UpdateRunPlays(){
		StartCoroutine(UpdateRunPlaysCo());
	}
	/// <summary>
	/// Queries "Run" objects whose objectId is in a list that includes a null entry; matches go to
	/// RunManager.Instance.UpdateSavedRuns.
	/// </summary>
	IEnumerator UpdateRunPlaysCo(){		
		Debug.Log("updating run plays");
		List<string> objectIds = new List<string>();
		objectIds.Add("aoeu");
		objectIds.Add(null);
		ParseQuery<ParseObject> query = ParseObject.GetQuery("Run").WhereContainedIn("objectId", objectIds);
		IEnumerable<ParseObject> obj = null;
		
		// If the query faults, reading t.Result throws inside the continuation, so obj stays null
		// and the update step is skipped.
		Task queryTask = query.FindAsync().ContinueWith(t => {
			obj = t.Result;
		});
		while (!queryTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("run plays retrieved " + (obj == null));
		
		if (obj != null) {
			List<ParseObject> objList = obj.ToList<ParseObject>();
			Debug.Log("count:" + objList.Count);
			if (objList != null) {
				RunManager.Instance.UpdateSavedRuns (objList);
			}
		}
	}
	void CurrentUserSave(){
		StartCoroutine(CurrentUserSaveCo());
	}
	/// <summary>
	/// Returns at once when no user is logged in; otherwise it changes boardSelection, waits a
	/// frame, and saves.
	/// </summary>
	IEnumerator CurrentUserSaveCo(){
		Debug.Log("saving current user");
		if (ParseUser.CurrentUser == null) yield break;
		ParseUser.CurrentUser["boardSelection"] = "yoyo2";
		yield return null;
		Task saveTask = ParseUser.CurrentUser.SaveAsync();
		while (!saveTask.IsCompleted) {
			yield return null;	
		}
		Debug.Log("save attempt completed! task faulted:" + saveTask.IsFaulted);
	}
	void CoroutineCrash(){
		StartCoroutine(CoroutineCrashCo());
	}
	/// <summary>
	/// The single yield makes the following code run a frame later, resumed by Unity's coroutine
	/// scheduler instead of inside the button handler.
	/// </summary>
	IEnumerator CoroutineCrashCo(){
		yield return null;
		GameObject test = null;
		Debug.Log(test.name);
	}
	/// <summary>
	/// Reads profile fields from the logged-in user into PlayerPrefs, falling back to PlayerManager
	/// values for any key the user object lacks. Only runs for a non-null, authenticated user.
	/// </summary>
	public void StoreLocally(){
		if(ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated){
			PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.Username.ToString());
			PlayerPrefs.SetString("testPref", (ParseUser.CurrentUser.ContainsKey("userAlias") ? ParseUser.CurrentUser["userAlias"].ToString() : PlayerManager.userAlias));
			PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("hasLinkedWithFacebook") ? ((bool)ParseUser.CurrentUser["hasLinkedWithFacebook"] == true ? 1 : 0) : 0);
			PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("hasLinkedWithFacebook") ? ((bool)ParseUser.CurrentUser["hasLinkedWithFacebook"] == true ? 1 : 0) : 0);
			PlayerPrefs.SetString("testPref", ParseUser.CurrentUser.ContainsKey("profilePictureURL") ? ParseUser.CurrentUser["profilePictureURL"].ToString() : string.Empty);
			PlayerPrefs.SetFloat("testPref", ParseUser.CurrentUser.ContainsKey("eloRank") ? Convert.ToSingle(ParseUser.CurrentUser["eloRank"]) : PlayerManager.eloRank);
			PlayerPrefs.SetString("testPref", "1");
			PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("stars") ? Convert.ToInt32(ParseUser.CurrentUser["stars"]) : PlayerManager.stars);
			PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("stance") ? Convert.ToInt32(ParseUser.CurrentUser["stance"]) : PlayerManager.stance);
			// Stores 1 only when the server value converts to 1; any other server value, or a
			// missing key, falls back to PlayerManager.tutorialComplete.
			PlayerPrefs.SetInt("testPref", ParseUser.CurrentUser.ContainsKey("Tutorial_Complete") ? Convert.ToInt32(ParseUser.CurrentUser["Tutorial_Complete"]) == 1 ? 1 : PlayerManager.tutorialComplete : PlayerManager.tutorialComplete);		
			
			if (ParseUser.CurrentUser .ContainsKey ("FaveRunsStored")) {
				// A stored map may come back as Dictionary<string,int> or as
				// Dictionary<string,object>; the second form is converted through
				// DictStringIntFromParseObject.
				Dictionary <string,int> faveRunsStored = ParseUser.CurrentUser ["FaveRunsStored"] is Dictionary <string,int> ? ParseUser.CurrentUser ["FaveRunsStored"] as Dictionary <string,int> : DictStringIntFromParseObject (ParseUser.CurrentUser ["FaveRunsStored"] as Dictionary <string,object>);
			}
			if (ParseUser.CurrentUser .ContainsKey ("PublicRunsCompleted")) {
				Dictionary <string,int> publicRunsCompleted = ParseUser.CurrentUser ["PublicRunsCompleted"] is Dictionary <string,int> ? ParseUser.CurrentUser ["PublicRunsCompleted"] as Dictionary <string,int> : DictStringIntFromParseObject (ParseUser.CurrentUser ["PublicRunsCompleted"] as Dictionary <string,object>);
			}
			if (ParseUser.CurrentUser .ContainsKey ("GearPurchaseList")) {
				Dictionary <string,int> gearPurchaseList = ParseUser.CurrentUser ["GearPurchaseList"] is Dictionary <string,int> ? ParseUser.CurrentUser ["GearPurchaseList"] as Dictionary <string,int> : DictStringIntFromParseObject (ParseUser.CurrentUser ["GearPurchaseList"] as Dictionary <string,object>);
			}
			if (ParseUser.CurrentUser .ContainsKey ("ChallengeList")) {
				Dictionary <string,int> challengeStatusDict = ParseUser.CurrentUser ["ChallengeList"] is Dictionary <string,int> ? ParseUser.CurrentUser ["ChallengeList"] as Dictionary <string,int> : DictStringIntFromParseObject (ParseUser.CurrentUser ["ChallengeList"] as Dictionary <string,object>);
			}
			
			PlayerPrefs.SetString("testPref", (ParseUser.CurrentUser.ContainsKey("shoeSelection") ? ParseUser.CurrentUser["shoeSelection"].ToString() : PlayerManager.shoeSelection));		
			PlayerPrefs.SetString("testPref", (ParseUser.CurrentUser.ContainsKey("boardSelection") ? ParseUser.CurrentUser["boardSelection"].ToString() : PlayerManager.boardSelection));
			
			PlayerPrefs.SetString("testPref", (ParseUser.CurrentUser.ContainsKey("lastPlayedLevel") ? ParseUser.CurrentUser["lastPlayedLevel"].ToString() : PlayerManager.lastPlayedLevel));
			
			
		} else {
			Debug.Log ("no current user!");
		}
	}
	
	/// <summary>
	/// Passes the map to DHTools.DictConvert and returns its result unchanged.
	/// </summary>
	public static Dictionary<string,int>DictStringIntFromParseObject (Dictionary<string,object> inputObj)
	{
		return DHTools.DictConvert(inputObj);
		
	}
	
	/// <summary>
	/// Starts two copies of the same query coroutine in the same frame, so their Parse requests run
	/// at the same time.
	/// </summary>
	void TaskBomb(){
		for(int i = 0; i < 2; i++){
			StartCoroutine(TaskBombCo());
		}
	}
	IEnumerator TaskBombCo(){
		// Looks up users whose username equals one fixed numeric string.
		ParseQuery < ParseUser > query = ParseUser.Query.WhereEqualTo ("username", "100000000000000000001");
		IEnumerable<ParseUser> results = null;
		
		Task queryTask = query.FindAsync().ContinueWith (t => {
			return;
		});
		while (!queryTask.IsCompleted) {
			yield return null;	
		}
		if(queryTask.IsFaulted){
			Debug.Log("bomb done IsFaulted:" + queryTask.IsFaulted);
		}
	}
}
