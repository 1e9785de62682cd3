/*
 * Exercises the Parse SDK through four IMGUI buttons: a user query run as a coroutine, a sign-up
 * with fixed fields, a login, and a level load. Each Parse call returns a task whose ContinueWith
 * callback logs the result, or logs each ParseException's message and code. A successful login
 * chains into GetHighScores, which round-trips the returned list through MiniJSONFenretec. GetRun
 * counts completed queries toward reps, and TestFinish then logs the time elapsed since
 * startDateTime.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;
using System;

public class ParseTest : MonoBehaviour {
	public int testPos;
	public int reps;
	int runCounter;
	DateTime startDateTime;
	string persistentPath;

	public string str1;
	public string str2;
	public string str3;

	void Start () {
		// Kept across scene loads. The path is read here on the main thread, and GetRunsForLevel's
		// task callback uses this cached copy instead of calling the Unity API.
		DontDestroyOnLoad(gameObject);
		persistentPath = Application.persistentDataPath;
	}
	
	void OnGUI () {
		if (GUI.Button(new Rect(10, 10, 150, 100), "Store new obj")) {
			// Runs as a coroutine so it can poll the task once per frame.
			StartCoroutine (CheckNameMatch ());
		}
		if (GUI.Button(new Rect(150, 10, 150, 100), "sign up")) {
			Signup();
		}
		if (GUI.Button(new Rect(10, 300, 150, 100), "load level")) {
			Application.LoadLevel ("Analytics_Final");
			// Hides this object after starting the load; DontDestroyOnLoad keeps it, inactive, in
			// the new scene.
			transform.active = false;
		}
		if (GUI.Button(new Rect(150, 300, 150, 100), "login")) {
			Login();
		}
	}

	IEnumerator CheckNameMatch()
	{
		Debug.Log("start");
		// Matches ParseUser-class objects whose username differs from one fixed value.
		var queryTest = ParseObject.GetQuery("ParseUser")
					.WhereNotEqualTo("username", "aoeu");
		IEnumerable<ParseObject> resultsTest = null;
		var queryTaskTest = queryTest.FindAsync().ContinueWith(t =>
		{
			resultsTest = t.Result;
			Debug.Log(resultsTest.ToList().Count);
		});
		
		// queryTaskTest is the continuation task, so this loop exits only after the callback has
		// stored the results.
		while (!queryTaskTest.IsCompleted) 
		{
			yield return null;
		}
		
		// A failed query leaves resultsTest null, and there is no count to log.
		if (resultsTest != null) Debug.LogError("resultsTest.ToList().Count:"+resultsTest.ToList().Count);
		// Pauses the editor once the query has finished.
		Debug.Break();
		
	}
	private float tickTime { get { return (float)System.DateTime.Now.Ticks; } }
	void Login()
	{
		Debug.Log("logging in");
		ParseUser.LogInAsync("G:0000000000","YOUR_PASSWORD").ContinueWith(queryTask =>
		{
			// On failure, the task's AggregateException holds the errors; each is cast to
			// ParseException so its message and code can be logged.
			if (queryTask.IsFaulted || queryTask.IsCanceled)
			{
				foreach (var e in queryTask.Exception.InnerExceptions) {
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}
			}
			else
			{
				Debug.Log("login success");
				// The high-score request runs only after a successful login.
				AfterLogin();
			}
		});
	}
	void Signup()
	{
		var user = new ParseUser()
		{
			Username = "unityTest",
			Password = "unityTest",
			Email = "email@example.com"
		};
		// The custom field is set before SignUpAsync so it is saved with the new user.
		user["eloRank"] = 1400;
		Debug.Log("Signing up");
		var task = user.SignUpAsync().ContinueWith(u =>
		{
			if (u.IsFaulted || u.IsCanceled)
			{
				foreach (var e in u.Exception.InnerExceptions) 
				{
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}
			}
			else
			{
				Debug.Log("sign up success");
			}
		});
	}
	void AfterLogin()
	{
		GetHighScores();
	}
	void DoTest()
	{
		Debug.Log ("Doing test");
		var queryTest = new Dictionary<string, object>();
		ParseCloud.CallFunctionAsync<string>("fuckingTest", queryTest).ContinueWith(t => 
		                                                                    {
			Debug.Log("Test result "+ t.Result);
		});

	}
	void GetHighScores()
	{
		Debug.Log("Getting high scores 0");
		var queryTest = new Dictionary<string, object>();
		ParseCloud.CallFunctionAsync<object> ("getHighScoresTable", queryTest).ContinueWith(t =>
		{
			Debug.Log("continue");
			if (t.IsFaulted || t.IsCanceled)
			{
				Debug.Log("error");
				foreach (var e in t.Exception.InnerExceptions) {
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}
			}
			else
			{
				// The cloud result is cast to a dictionary whose "result" entry holds the score
				// list.
				IDictionary<string, object> resultDict = (Dictionary<string, object>)t.Result;
				List<object> finalResultList = (List<object>)resultDict["result"];
				Debug.Log("result:"+finalResultList);
				
				// Encodes the list to JSON and decodes it again, logging both forms.
				string tempSer = MiniJSONFenretec.jsonEncode(finalResultList);
				Debug.Log ("tempSer:"+tempSer);
				Debug.Log(MiniJSONFenretec.jsonDecode(tempSer));
			}
		});



		
	}

	void GetRunsForLevel()
	{
		// Start time for the elapsed-time log written when the callback finishes.
		startDateTime = System.DateTime.Now;
		Debug.Log("Getting runs");
		var queryTest = new Dictionary<string, object>();
		// Parameters for the cloud function: rank, result limit, game mode as an int, and level
		// name.
		queryTest.Add ("eloRank", 1400);
		queryTest.Add ("limit", 15);
		queryTest.Add ("gameMode", (int)GameMode.RECORDED_LINE);
		queryTest.Add ("levelName", "StonerPlaza_Final");
		ParseCloud.CallFunctionAsync<object> ("getEloMatchingRunsForALevel", queryTest).ContinueWith(t =>
		                                                                    {
			if (t.IsFaulted || t.IsCanceled)
			{
				foreach (var e in t.Exception.InnerExceptions) 
				{
					ParseException error = (ParseException)e;
					Debug.Log("Error message " + error.Message);
					Debug.Log("Error code: " + error.Code);
				}
			}
			else
			{
				Debug.Log("runs success");

				// Only a list result is processed; any other result is ignored.
				if (t.Result is List<object>)
				{
					Debug.Log("t:"+t);
					List<object> finalResultList = t.Result as List<object>; 
					Debug.Log ("Length:"+finalResultList.Count);
					Debug.Log ("0"+finalResultList[0]);
					Debug.Log ("1:"+(finalResultList[0] as Parse.ParseObject));
					// The first entry is treated as a dictionary whose "theRun" value is a
					// ParseObject.
					var actualResult = finalResultList[0] as Dictionary<string, object>;
					ParseObject po = (ParseObject)actualResult["theRun"];
					string tempSer = MiniJSONFenretec.jsonEncode(t.Result);
					// Writes the JSON of the whole result to a file under the persistent data
					// path.
					FileIO.WriteStringToFileFullPath(tempSer,persistentPath+"/hooby.txt");
					Debug.Log ("finished "+ DateTime.Now.Subtract(startDateTime));
				}
			}
		});

		// Logged right after the request starts, so it appears before the callback's output.
		Debug.Log ("starting");
	}

	void GetRun()
	{
		// Asks for the single Run with the highest eloRank for one level and game mode.
		ParseQuery<ParseObject> query1 = ParseObject.GetQuery("Run")
			.WhereEqualTo("levelName", "StonerPlaza_Final")
			.OrderByDescending("eloRank")
			.WhereEqualTo("gameMode", (int)GameMode.RECORDED_LINE)
			.Limit(1);
		var resultsTask = query1.FindAsync().ContinueWith(t =>
		                                    {
			IEnumerable<ParseObject> results = t.Result;
			Debug.Log(runCounter);
			// Counts completed queries; TestFinish logs the elapsed time when the count reaches
			// reps.
			runCounter++;
			TestFinish(runCounter,reps);
		});
	}

	void TestFinish(int counter, int target)
	{
		// Exact equality, so the time is logged once, when counter reaches target.
		if (counter == target)
		{
			Debug.Log ("finished "+ DateTime.Now.Subtract(startDateTime));
		}
	}
	
}
