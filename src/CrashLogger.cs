using System;
using System.Collections;
using System.Text;
using UnityEngine;
using MiniJSONJoey;

public class CrashLogger : MonoBehaviour 
{
	/// <summary>
	/// Subscribes to AppDomain.UnhandledException once per Awake, so every extra instance that
	/// wakes adds another handler and each crash is logged again. OnDestroy takes it off.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(gameObject.transform.root.gameObject);  // If put on scene holder in the scene will keep us alive across scenes

		AppDomain currentDomain = AppDomain.CurrentDomain; //gets host environment of domain
		currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler); //sets method to exectute on event unhandled exception

		Debug.Log("Stored serialized crash log:" + PlayerPrefs.GetString("ManagedCodeCrashLogs"));
	}

	void OnDestroy(){
		AppDomain.CurrentDomain.UnhandledException -= MyHandler;
	}

	void MyHandler(object sender, UnhandledExceptionEventArgs args){
		Exception ex =  (Exception) args.ExceptionObject;
		Debug.Log("crash!:" + ex.ToString());

		string st = ex.ToString();
		// Newlines are escaped so the stack trace stays on one line inside the stored JSON string.
		st = st.Replace(Environment.NewLine, "\\n");

		Console.WriteLine("ToString: " + ex.ToString());
		 
		Hashtable crashLog = new Hashtable();
		TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById("GMT");
		DateTime gmtNow = TimeZoneInfo.ConvertTime(DateTime.Now, zone);
		crashLog.Add("Date", gmtNow);
		crashLog.Add("Device", SystemInfo.deviceModel);
		crashLog.Add("OS", SystemInfo.operatingSystem);
		crashLog.Add("Player", PlayerManager.userAlias);
		crashLog.Add("Build", CurrentBundleVersion.version);
		// In the OS X editor the free-space query is skipped and "NA" is stored in its place.
		crashLog.Add("FreeSpaceMB", Application.platform == RuntimePlatform.OSXEditor ? "NA" : i_disk.freeSpace().ToString());
		crashLog.Add("CrashLog", st);

		string jsonCrashLog = Json.Serialize( crashLog );
		// Each crash replaces the previous entry under this key, so only the latest crash is kept.
		PlayerPrefs.SetString("ManagedCodeCrashLogs", jsonCrashLog);

		Debug.Log("__________");
		Debug.Log("Serialized:" + jsonCrashLog);
	}
}
