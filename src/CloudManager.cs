/*
 * Runs the game's online layer on Parse: Initialize logs out any current user, optionally signs in
 * to Google Play Games services, then has PlayerManager start cloud services, checks the game
 * version and migrates stored player data. Top runs for a level and the high score table are
 * fetched through cloud functions, and CloudCallback flags record each request as idle, pending or
 * fetched. Each finished fetch calls TryInitQueue, which builds the run list from the online
 * response or from disk and refreshes high scores. Once nothing is pending during a level load, it
 * updates saved run data and fades out. Network calls are coroutines that poll a Task each frame
 * and retry on fault; runs, remote logs and crash logs are also sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Parse;
using Prime31;

using LitJson;
using System.Threading.Tasks;

/// <summary>
/// Used as a singleton through Instance; Awake keeps the instance's root alive across scene loads.
/// </summary>
public class CloudManager : MonoBehaviour
{
    #region Fields and Class View

    /// <summary>
    /// Sent with every submitted run under the "isLiveVersion" key.
    /// </summary>
    public bool isLiveVersion = false; //set to false if in dev phase.
    /// <summary>
    /// Gates the FenreNor.Log trace lines throughout the class.
    /// </summary>
    public bool debugCloudEvents = false;

    private float GCTimeoutStartTime = 0;
    private bool GCTimeOutRunning = false;

    //*** useful vars ***
    bool isInitializingApp = false;
    bool initQueue = false;
    /// <summary>
    /// Stamped when a run build starts; RunsFinishedBuilding logs the elapsed real time since then.
    /// </summary>
    private float _runProcessStartTime = 0.0f;

    /// <summary>
    /// True while RunManager is building a run list. It keeps TryUpdateUI from starting a second
    /// build and makes TryInitQueue hold back the fade out. RunsFinishedBuilding and ResetCallbacks
    /// clear it.
    /// </summary>
    bool _runsHaveStartedBuildingAfterCallback = false;

    /// <summary>
    /// Lets only the first login result, success or failure, go on to AfterGameCenterLoginOrGPG.
    /// </summary>
    bool _gameCenterOrGPGLoginResultFired = false;
    /// <summary>
    /// Awake clears this when connectionAvailable is false.
    /// </summary>
    public bool cloudFeaturesEnabled = true; //specific in settings


    /// <summary>
    /// Three-state request flag. After Reset it is idle (neither pending nor fetched), after Start
    /// it is pending, and after Stop it is fetched. Stop on an idle flag leaves it idle, because
    /// wasFetched also needs _required, which only Start sets.
    /// </summary>
    public class CloudCallback : MonoBehaviour {
        private bool _pending = false;
        private bool _required = false;

        public CloudCallback() { }
        public bool isPending { get { return _required && _pending; } }
        public bool wasFetched { get { return _required && !_pending; } }
        public void Start() { _required = true; _pending = true; }
        public void Stop() { _pending = false; }
        public void Reset() { _required = false; _pending = false; }

        private void CheckTimeOut()
        {
            if (isPending)
            {
                Debug.LogError("TIME OUT OF:" + this);
            }
        }
    }

    private CloudCallback _matchesCallback = new CloudCallback();

    /// <summary>
    /// Fetched runs (online or cached) still block, not only in-flight requests, until their flags
    /// are reset. That happens in TryUpdateUI's online branch or in RunsFinishedBuilding, so the
    /// queue waits for the build. Fetched high scores do not block because TryUpdateUI resets them
    /// at once.
    /// </summary>
    private bool noCallbacksPending
    {
        get
        {
            return !(
                _matchesCallback.isPending ||
                _runsOnlineCallback.isPending ||
                _runsOnlineCallback.wasFetched ||
                _runsCachedCallback.isPending ||
                _runsCachedCallback.wasFetched ||
                _friendsCallback.isPending ||
                _highScoresCallback.isPending
            );
        }
    }

    /// <summary>
    /// Counts only in-flight requests, from 0 to 5; fetched flags are not counted, unlike
    /// noCallbacksPending.
    /// </summary>
    public int callbackPendingCount
    {
        get
        {
            return (_matchesCallback.isPending ? 1 : 0) + 
                   (_runsOnlineCallback.isPending ? 1 : 0) + 
                   (_runsCachedCallback.isPending ? 1 : 0) + 
                   (_friendsCallback.isPending ? 1 : 0) + 
                   (_highScoresCallback.isPending ? 1 : 0);
        }
    }


    /// <summary>
    /// Online means runs requested from the server; cached means runs already saved on disk for the
    /// level.
    /// </summary>
    private CloudCallback _runsOnlineCallback = new CloudCallback();
    private CloudCallback _runsCachedCallback = new CloudCallback();

    private CloudCallback _friendsCallback = new CloudCallback();
    private CloudCallback _highScoresCallback = new CloudCallback();

    private CloudCallback _friendsCallbackSecondBit = new CloudCallback();


    //*** NETWORKING! ***

    private List<Match> CurrentMatchesList = new List<Match>();

    //*** CALLBACK DATA ***

    string _deviceToken = null;

    /// <summary>
    /// Filled by getHighScoresCo. TryUpdateUI expects a "ranks" entry holding a List&lt;object&gt;.
    /// </summary>
    Dictionary<string, object> _getHighScoresResponse = null;
    /// <summary>
    /// Filled by GetRunsForIncomingLevelCo and handed to RunManager to build the browse list.
    /// </summary>
    List<object> _getRunsResponse = null;

    public void PingMe()
    {
        Debug.Log("ping cloud manager");
    }

    private static CloudManager _instance = null;

    /// <summary>
    /// Creates a host GameObject on first access. AddComponent runs Awake, which also assigns
    /// _instance and marks the object DontDestroyOnLoad.
    /// </summary>
    public static CloudManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var cloudGo = new GameObject("_CloudManagerGameObject");
                _instance = cloudGo.AddComponent<CloudManager>();
            }
            return _instance;
        }
    }
    #endregion

    // PUBLIC

    public void TryInitQueue()
    {
        // Called after each fetch completes and after run building finishes. It does nothing while
        // a scene is initializing or while UIManager or HouseKeeping is missing.
        Debug.Log("TryInitQueue: CloudManager");

        if (!LoadingScreenManager.Instance.sceneIsInitializing)
        {
            if (
                   UIManager.Instance == null ||
                   HouseKeeping.Instance == null
               ) { return; }

            // Runs first so a just-fetched response is consumed before noCallbacksPending is
            // checked. For example, fetched online runs start a build and reset their flag, and
            // the build flag then holds back the fade until RunsFinishedBuilding calls back here.
            TryUpdateUI();

            if (noCallbacksPending && LoadingScreenManager.Instance.isLoadingNewLevel)
            {
                StartCoroutine(UpdateRunPlays());


                // Reports cloud completion once per Initialize; clearing the flag also lets
                // InitializeCo run again.
                if (isInitializingApp)
                {
                    HouseKeeping.Instance.OnCloudComplete();
                    isInitializingApp = false;
                }


                // While a build is in progress the fade is left to the TryInitQueue call made by
                // RunsFinishedBuilding.
                if (!_runsHaveStartedBuildingAfterCallback)
                {
                    HouseKeeping.Instance.DoFadeOut();
                }
            }
        }
    }


    /// <summary>
    /// Fetches the Run objects whose ids are in the saved list and passes them to RunManager. It
    /// retries while the query faults and the device is online, and gives up when offline, leaving
    /// results null.
    /// </summary>
    private IEnumerator UpdateRunPlays()
    {
        Debug.Log("UpdateRunPlays: CloudManager");

        List<string> objectIds = RunManager.Instance.savedRunIdList;

        var query = ParseObject.GetQuery("Run")
                    .WhereContainedIn("objectId", objectIds);
        IEnumerable<ParseObject> results = null;

        bool trying = true;
        while(trying)
        {
            // Reading t.Result on a faulted query rethrows inside the continuation, so quaryTask
            // faults too and IsFaulted reflects the query's own failure.
            Task quaryTask = query.FindAsync().ContinueWith(t =>
                        {
                            results = t.Result;
                        }
            );
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if( quaryTask.IsFaulted && NetTool.IsConnected() )
            {
                // keep trying
            } else
            {
                trying = false;
            }
        } 

        if (results != null)
        {
            var objList = results.ToList();
            // ToList never returns null, so any non-null result, even an empty one, is passed on.
            if ( objList != null )
            {
                RunManager.Instance.UpdateSavedRuns(objList);
            }
        }
    }

    public void ResetRunsOnlineCallback()
    {
        _runsOnlineCallback.Reset();
    }

    /// <summary>
    /// Clears the build flag and both run flags so noCallbacksPending can become true, then reruns
    /// the queue, which can now fade out.
    /// </summary>
    public void RunsFinishedBuilding()
    {
        Debug.Log("_________________ Run processing time:" + (Time.realtimeSinceStartup - _runProcessStartTime));

        _runsHaveStartedBuildingAfterCallback = false;

        _runsOnlineCallback.Reset();
        _runsCachedCallback.Reset();
        
        TryInitQueue();
    }

    /// <summary>
    /// Same test TryInitQueue uses before finishing a level load.
    /// </summary>
    public bool needsToInitialize {
        get {
            return noCallbacksPending && LoadingScreenManager.Instance.isLoadingNewLevel;
        }
    }

    //PRIVATE
    void TryUpdateUI()
    {
        // With a connection and a response, runs are built from the online bundles and the flag is
        // reset at once. Offline, or when the call gave a null result, runs are built from disk
        // and the online flag stays fetched until RunsFinishedBuilding.
        if(_runsOnlineCallback.wasFetched && _runsHaveStartedBuildingAfterCallback == false)
        {
            if (connectionAvailable && _getRunsResponse != null)
            {

                _runProcessStartTime = Time.realtimeSinceStartup;
                if (debugCloudEvents){
                    FenreNor.Log(Time.realtimeSinceStartup + "  -------------------------\n");}
                if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  Building runs from online");}

                _runsHaveStartedBuildingAfterCallback = true;

                RunManager.Instance.CreateBrowseListFromRunBundles(_getRunsResponse);
                ResetRunsOnlineCallback();
            }
            else
            {
                _runProcessStartTime = Time.realtimeSinceStartup;
                if (debugCloudEvents){
                    FenreNor.Log(Time.realtimeSinceStartup + "  -------------------------\n");
                }
                if (debugCloudEvents){
                    FenreNor.Log(Time.realtimeSinceStartup + "  Building runs from disk");
                }

                _runsHaveStartedBuildingAfterCallback = true;

                RunManager.Instance.BuildRunListFromCachedFilesForLevel();
            }
        }

        // Set by AfterInit when cached runs exist. If an online build already started above, the
        // build flag skips this block.
        if(_runsCachedCallback.wasFetched && _runsHaveStartedBuildingAfterCallback == false)
        {
            _runProcessStartTime = Time.realtimeSinceStartup;
            if (debugCloudEvents){
                FenreNor.Log(Time.realtimeSinceStartup + "  -------------------------\n");
            }
            if (debugCloudEvents){
                FenreNor.Log(Time.realtimeSinceStartup + "  Building runs from disk");
            }

            _runsHaveStartedBuildingAfterCallback = true;

            RunManager.Instance.BuildRunListFromCachedFilesForLevel();
        }


        // Refreshes only when "ranks" holds at least one entry, but resets the flag either way so
        // the same response is not shown again.
        if(_highScoresCallback.wasFetched)
        {
            if (_getHighScoresResponse != null && _getHighScoresResponse.ContainsKey("ranks") && ((List<object>)_getHighScoresResponse["ranks"]).Count > 0)
            {
                UIManager.Instance.RefreshHighScores(_getHighScoresResponse);
            }
            _highScoresCallback.Reset();
        }
    }


    /// <summary>
    /// Returns the tracked requests to idle before a new Initialize. _runsCachedCallback is left as
    /// it is.
    /// </summary>
    private void ResetCallbacks()
    {
        _matchesCallback.Reset();
        _friendsCallback.Reset();
        _runsOnlineCallback.Reset();
        _runsHaveStartedBuildingAfterCallback = false;
        _highScoresCallback.Reset();
    }

    private string cachedRemotLog = string.Empty;

    /// <summary>
    /// Sends any stored crash log, then the cached remote log text, emptying the cache after
    /// queuing it.
    /// </summary>
    private void SendRemoteLogs(){
        RemoteCrashLog();
        if (cachedRemotLog != string.Empty){
            RemoteLog(cachedRemotLog);
            cachedRemotLog = string.Empty;
        }  
    }

    public void Initialize()
    {
        StartCoroutine(InitializeCo());
    }



    /// <summary>
    /// Guarded by isInitializingApp, so a second call before TryInitQueue finishes the first does
    /// nothing.
    /// </summary>
    private IEnumerator InitializeCo()
    {
        Debug.Log("InitializeCo : CloudManager");

        if ( !isInitializingApp )
        {
            Debug.Log("InitializeCo isInitializingApp == false: CloudManager");
            isInitializingApp = true;

            SendRemoteLogs();


            if (debugCloudEvents) {FenreNor.Log(Time.realtimeSinceStartup + "  INITIALIZE, obj name:" + gameObject.name);}

            SaveItemManager.Instance.PlayerProgressDataSanityCheck();

            if ( ParseUser.CurrentUser != null )
            {


                // Waits for logout to finish, retrying until it does not fault; unlike the fetch
                // loops, this loop does not check the connection.
                bool trying = true;
                while(trying)
                {
                    Task logOutTask = ParseUser.LogOutAsync();
                    while(!logOutTask.IsCompleted)
                    {
                        yield return null;
                    }
                    if(logOutTask.IsFaulted )
                    {
                        // keep trying
                    } else
                    {
                        trying = false;
                    }
                }
                
            }
            



            ResetCallbacks();
            Debug.Log("InitializeCo after ResetCallbacks : CloudManager");

            if ( connectionAvailable )
            {

                // With an authenticated user already present, game services sign-in is skipped and
                // init is reported done.
                if ( ParseUser.CurrentUser != null && ParseUser.CurrentUser.IsAuthenticated)
                {
                    if (debugCloudEvents){
                        FenreNor.Log(Time.realtimeSinceStartup + "  CM INitialize (if Android) ParseUser!=null");
                    }

                    if (debugCloudEvents){
                        FenreNor.Log(Time.realtimeSinceStartup + "  on after init complete");
                    }
                    LoadingScreenManager.Instance.OnCloudAdapterInitComplete();
                }
                else { 
                    Debug.Log( "xx 1 " + PlayerPrefs.GetString( "WithGCGPGS" ) );
                    // Defaults to "y" when unset. AfterGameCenterLoginOrGPG stores "n" when
                    // sign-in did not succeed, so the next launch skips the sign-in attempt and
                    // goes straight on.
                    if ( PlayerPrefs.GetString( "WithGCGPGS", "y" ).Equals( "y" ) )
                    {
                        Debug.Log("xx 2");
                        // Handlers are hooked before the sign-in call so a quick result event is
                        // not missed.
                        registerGCGPGHandlers();
                        loginWithGameCenterOrGPG();
                        Time.timeScale = 1.0f;
                    }
                    else 
                    {
                        AfterGameCenterLoginOrGPG();
                    }
                }
            }
            else
            {       
                // Offline, init is reported complete without starting cloud services.
                LoadingScreenManager.Instance.OnCloudAdapterInitComplete();
            }
        }

        
    }

    /// <summary>
    /// PlayerManager's init raises CloudServicesInitializationEvent, subscribed in OnEnable. That
    /// leads to migration, then AfterMigrate and OnCloudAdapterInitComplete, while the version
    /// check runs alongside.
    /// </summary>
    private void InitializeCloudAdapter()
    {
        if (debugCloudEvents){
            FenreNor.Log(Time.realtimeSinceStartup + "  ATTEMPTING TO INITIALIZE");
        }
        //***Parse Initialization***

        PlayerManager.Instance.InitUserAndCloudServices();
        StartCoroutine(CheckGameVersionIsCurrentCo());
    }

    /// <summary>
    /// Loads one CurrentGameVersion object by id, retrying while the call faults, with no
    /// connection check. Any difference from the device's short version string counts as a
    /// mismatch; versions are not ordered.
    /// </summary>
    private IEnumerator CheckGameVersionIsCurrentCo()
    {
        // Check if version is up to date
        ParseQuery<ParseObject> queryTest = ParseObject.GetQuery("CurrentGameVersion");
        ParseObject resultsTest = null;

        bool trying = true;
        while(trying)
        {
            Task quaryTask = queryTest.GetAsync("FK1D90huJZ").ContinueWith(t =>
                             {
                                 resultsTest = t.Result;
                             }
            );
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if(quaryTask.IsFaulted)
            {
                // keep trying
            } else
            {
                trying = false;
            }

        }

        if (resultsTest != null && resultsTest.ContainsKey("bundleVersion"))
        {
            if (CurrentBundleVersion.shortVersion != (string)resultsTest["bundleVersion"])
            {
                // Only a compulsory mismatch shows the alert and hooks its button to the upgrade
                // handler.
                if ((bool)resultsTest["isCompulsory"])
                {

                    Debug.Log("Game version does not match current live version. Version match is compulsory for this version! (Game update required)");

                    EtceteraAndroidManager.alertButtonClickedEvent += OnGameUpgradeOkButtonClicked;
                    EtceteraAndroid.showAlert("Game Upgrade Available!", "", "Download");
                }
                else
                {
                    Debug.Log("Game version does not match current live version but version match is not compulsory. (No game update required)");
                }
            }
            else
            {
                Debug.Log("Game version is up to date.  Device:" + CurrentBundleVersion.shortVersion + " Latest:" + resultsTest["bundleVersion"]);
            }
        }
        else
        {
            Debug.LogError("Parse bundle version fetch returned null");
        }
    }

    /// <summary>
    /// Opens the store page, destroys every GameObject found, then loads scene index 1.
    /// </summary>
    void OnGameUpgradeOkButtonClicked(string unused)
    {
        Application.OpenURL("http://www.appstore.com/skater");

        GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach(GameObject go in objs)
        {
            FenreNor.DestroyGameObjectWithMeshes(go);
        }
        
        Application.LoadLevel(1); //intro level to try to release all memory and objs.
    }
    

    // CALLBACK EVENT HANDLERS

    // Event Handlers
    private void initCloudServicesEventHandler(bool unused)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  init complete, migrating");}

        // AfterMigrate is the callback that continues the init chain once migration finishes.
        SaveItemManager.Instance.MigratePlayerStoredInCloud(AfterMigrate);
    }

    private void AfterMigrate(bool unused)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  AfterMigrate");}
        // This is the usual point where the loading screen learns cloud init is done when a
        // connection exists.
        LoadingScreenManager.Instance.OnCloudAdapterInitComplete();
        RegisterForPushNotifications();
    }

    public void AfterInit(bool unused)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  afterinit");}

        // No runs are requested after the "Tutorial_Final" level.
        if(PlayerManager.lastPlayedLevel != "Tutorial_Final")
        {
            // With no cached runs for the level they are fetched online. Otherwise Start then Stop
            // marks the cached flag fetched at once (Start sets _required, so Stop leaves
            // wasFetched true), and the queue builds from disk right away.
            if (firstTimeLoadingIncomingLevel)
            {
                GetRunsForIncomingLevel();

            } else
            {
                _runsCachedCallback.Start();
                _runsCachedCallback.Stop();
                TryInitQueue();
            }
        }

        // High scores are fetched only as part of app initialization.
        if (isInitializingApp)
        {
            getHighScores();
            if(Prime31.PlayGameServices.isSignedIn())
            {

            }
        }
    }

    private bool firstTimeLoadingIncomingLevel {
        get {return RunManager.cachedLevelRunsExist == false;}
    }

    /// <summary>
    /// Continues without sign-in if no result arrived. Unhooking the handlers keeps a late result
    /// from starting the chain a second time.
    /// </summary>
    private void timeOutGCGPGRespond()
    {
        GCTimeOutRunning = false;
        if ( !_gameCenterOrGPGLoginResultFired )
        {
            RemoteLog("Game services login timed out!");
            unRegisterGCGPGHandlers();
            EtceteraAndroid.showAlert("Google Play Services Frozen?", "Timed out waiting for response. " +
                "Please check your Game Center app.", "Continue");
            AfterGameCenterLoginOrGPG();
        }
    }



    private void loginWithGameCenterOrGPG()
    {
        Debug.Log("CM loginWithGameCenterOrGPG");
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  GC log in");}


        // Not signed in: silent authentication reports back through the GPGManager events hooked
        // in InitializeCo. Already signed in: the success handler runs directly.
        if(!Prime31.PlayGameServices.isSignedIn())
        {
            if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  authenticating");}

            //silent signon
            Prime31.PlayGameServices.attemptSilentAuthentication();
            Prime31.PlayGameServices.enableDebugLog(true);
            
        }

        else
        {
            if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  already authenticated");}
            loginWithGameCenterOrGPGEventHandler();
        }
    }



    /// <summary>
    /// Matches the authentication-succeeded event signature and forwards to the parameterless
    /// handler.
    /// </summary>
    private void loginWithGameCenterOrGPGEventHandler(string playerId)
    {
        Debug.Log("loginWithGameCenterOrGPGEventHandler " + playerId );

        loginWithGameCenterOrGPGEventHandler();
    }


     private void loginWithGameCenterOrGPGEventHandler()
     {
        Debug.Log("loginWithGameCenterOrGPGEventHandler ");

        //check whether video capture is supported
        Debug.Log("check capture" + Time.realtimeSinceStartup  );
        // The capture check only logs its outcome; nothing else waits on it.
        VideoCaptureWrapper.checkCapture((ok) => {
            if ( ok )
            {
                Debug.Log("supportedcapture" + Time.realtimeSinceStartup  );
            }
            else
            {
                Debug.Log("unsupportedcapture" + Time.realtimeSinceStartup  );
            }

        });
 
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  GC logged in");}
        // Whichever of success or failure fires first proceeds; a later result is ignored.
        if(!_gameCenterOrGPGLoginResultFired)
        {
            _gameCenterOrGPGLoginResultFired = true;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GPGSLogin");

            AfterGameCenterLoginOrGPG();
        }
     }

    private void loginWithGameCenterOrGPGFailedEventHandler(string msg)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "GC log in failed! msg:" + msg);}

        if(!_gameCenterOrGPGLoginResultFired)
        {
            _gameCenterOrGPGLoginResultFired = true;
            if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "Now do after GC..");}
            AfterGameCenterLoginOrGPG();
        }
    }

    /// <summary>
    /// Records whether sign-in succeeded, which decides at the next InitializeCo whether sign-in is
    /// tried, then continues to cloud init whatever the outcome.
    /// </summary>
    private void AfterGameCenterLoginOrGPG()
    { 
        if ( Prime31.PlayGameServices.isSignedIn() )
        { //make sure next time we attempt to login with GC, we also have a fallback to the cached gpg details.
            PlayerPrefs.SetString( "WithGCGPGS", "y" );
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString( "WithGCGPGS", "n" );
            PlayerPrefs.Save();
        }
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  after GC login");}

        InitializeCloudAdapter();
    }

    private void RegisterForPushNotifications()
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  Register for push");}
    }

    private void registerDeviceEventHandler(string deviceToken)
    {
        StartCoroutine(registerDeviceEventHandlerCo(deviceToken));
    }

    private IEnumerator registerDeviceEventHandlerCo(string deviceToken)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  Registered for push");}

        // The device type sent is always "ios", whatever the platform.
        string deviceType = "ios";

        var userDetails = new Dictionary<string, object>();
        userDetails.Add("deviceType", deviceType);
        userDetails.Add("deviceToken", deviceToken);

        bool trying = true;
        while(trying)
        {
            Task quaryTask = ParseCloud.CallFunctionAsync<string>("registerADevice", userDetails).ContinueWith(t1 => {
                if (!t1.IsFaulted) Debug.Log("Registered for push ");
                         } 
            );
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if(quaryTask.IsFaulted)
            {
                // keep trying
            } else
            {
                trying = false;
            }
        }
    }

    private void pushNotificationReceivedEventHandler()
    {
    }

    public void GetUserProfileImage()
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  -------------------------\n");}
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  ==> Getting Player Profile Image...");}

        // Requests the local player's avatar; the resulting URL is handled by
        // getUserProfileImageEventHandler.
        Prime31.PlayGameServices.loadProfileImageForUri(Prime31.PlayGameServices.getLocalPlayerInfo().validAvatarSource);
    }

    private void getUserProfileImageEventHandler(String url)
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  -------------------------  \n");}
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  ==> Player profile photo received at " + url);}

        String playerId = Prime31.PlayGameServices.getLocalPlayerInfo().playerId;;
        // Stores the URL only when it contains the local player's id, so images for other players
        // are not saved.
        if (url.Contains(playerId))
        {
            PlayerPrefs.SetString("playerProfilePicURL", url);
        }
    }

    public void getHighScores()
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  Get high scores");}

        // Marked pending before the coroutine starts so the queue waits for it; Stop is reached
        // after a call that does not fault, or once the device reports no connection.
        _highScoresCallback.Start();

        StartCoroutine(getHighScoresCo());
    }

    /// <summary>
    /// Retries while the call faults and the device is online. On a fault the response field keeps
    /// whatever an earlier call stored, and the flag still goes to fetched.
    /// </summary>
    private IEnumerator getHighScoresCo()
    {
        bool trying = true;
        while(trying)
        {
            Task quaryTask = ParseCloud.CallFunctionAsync<object>("getHighScoresTable", null).ContinueWith(t => {
                            _getHighScoresResponse = (Dictionary<string, object>)t.Result;
                         }
            );
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if(quaryTask.IsFaulted && NetTool.IsConnected())
            {
                // keep trying
            } else
            {
                trying = false;
            }
        }

        _highScoresCallback.Stop();
        TryInitQueue();
    }

    public void GetRunsForIncomingLevel()
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  Get runs");}

        _runsOnlineCallback.Start();

        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  ------------------------- Get runs for level\n");}
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  ==> Getting Elo Ranked Runs for... " + Application.loadedLevelName);}

        // The online flag is already pending, so the queue waits for this coroutine.
        StartCoroutine(GetRunsForIncomingLevelCo());
    }

    private IEnumerator GetRunsForIncomingLevelCo()
    {
        var parameters = new Dictionary<string, object>();
        // Keys the request on the last played level and the player's eloRank rather than on the
        // loaded scene.
        parameters.Add("levelName", PlayerManager.lastPlayedLevel);
        parameters.Add("gameMode", (int)GameMode.RECORDED_LINE);
        parameters.Add("limit", 15);
        parameters.Add("eloRank", PlayerManager.eloRank);
        parameters.Add("gameVersion", 0);
        parameters.Add("gameVersionString", CurrentBundleVersion.shortVersion);


        bool trying = true;
        while(trying)
        {
            Task quaryTask = ParseCloud.CallFunctionAsync<object>("getTopRunsOfTheDay", parameters).ContinueWith(t => {
                                    _getRunsResponse = (List<object>)t.Result;
                               }

            );
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if(quaryTask.IsFaulted && NetTool.IsConnected())
            {
                // keep trying
            } else
            {
                trying = false;
            }

        }

        // A call that returns without faulting but gives a null result, or that faults with no
        // connection, still marks runs fetched; TryUpdateUI then falls back to disk.
        _runsOnlineCallback.Stop();
        TryInitQueue();
    }

    public void submitRun(string runData, bool successful, string stance, int gameMode, int noOfTricks, int saveSlot, Match theMatch = null)
    {
        StartCoroutine(SubmitRunCo(runData, successful, stance, gameMode, noOfTricks, saveSlot, theMatch));
    }

    /// <summary>
    /// Wraps the run fields in a nested "moveDataObject"; levelName here is the currently loaded
    /// scene. It retries until the call does not fault, with no connection check, then attaches the
    /// returned ObjectId to the run in the given save slot.
    /// </summary>
    private IEnumerator SubmitRunCo(string runData, bool successful, string stance, int gameMode, int noOfTricks, int saveSlot, Match theMatch = null)
    {
        var parameters = new Dictionary<string, object>();
        var moveData = new Dictionary<string, object>();
        moveData.Add("saveSlot", saveSlot);
        moveData.Add("runData", runData);
        moveData.Add("wasSuccessful", successful);
        moveData.Add("stance", stance);
        moveData.Add("gameMode", gameMode);
        moveData.Add("levelName", Application.loadedLevelName);
        moveData.Add("gameVersion", 0);
        moveData.Add("gameVersionString", CurrentBundleVersion.shortVersion);
        moveData.Add("isLiveVersion", isLiveVersion);
        moveData.Add("noOfTricks", noOfTricks);
        parameters.Add("moveDataObject", moveData);

        ParseObject returnedRun = null;


        bool trying = true;
        while(trying)
        {
            Task quaryTask = ParseCloud.CallFunctionAsync<object>("submitRun", parameters).ContinueWith(t =>
         {
             // A non-ParseObject result makes this cast throw, which faults quaryTask and causes a
             // retry.
             returnedRun = (ParseObject)t.Result;
         });
            while(!quaryTask.IsCompleted)
            {
                yield return null;
            }
            if(quaryTask.IsFaulted)
            {
                // keep trying
            } else
            {
                trying = false;
            }

        }

        if (returnedRun != null)
        {
            UIManager.Instance.M50Manager.AffixObjectIdToRunInSlot(saveSlot, returnedRun.ObjectId);
        }
    }

    public void updateRun(string objectId, bool didSucceed)
    {
        StartCoroutine(updateRunCo(objectId, didSucceed));
    }

    /// <summary>
    /// Makes a single attempt with no retry; the outcome only produces a log line.
    /// </summary>
    private IEnumerator updateRunCo(string objectId, bool didSucceed)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("runId", objectId);
        parameters.Add("didSucceed", didSucceed);
        Task queryTask = ParseCloud.CallFunctionAsync<object>("onRunCompleted", parameters).ContinueWith(t => {
            Debug.Log("run updated");
                     } 
        );
        while(!queryTask.IsCompleted)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Stored crash logs are a JSON object saved in PlayerPrefs; an empty string means nothing is
    /// waiting.
    /// </summary>
    public void RemoteCrashLog()
    {
        //check if the crashes log flag is empty
        if (PlayerPrefs.GetString("ManagedCodeCrashLogs") != string.Empty && PlayerPrefs.GetString("ManagedCodeCrashLogs") != null)
        {
            StartCoroutine(RemoteCrashLogCo());
        }
    }

    private IEnumerator RemoteCrashLogCo()
    {
        Debug.Log("about to send crash logs to Parse");
        // Deserializes the stored crash logs; if they are not a JSON object, theDict is null and
        // nothing is sent or cleared.
        var theDict = MiniJSONGallalia.Json.Deserialize(PlayerPrefs.GetString("ManagedCodeCrashLogs")) as Dictionary<string,object>;
        ParseObject crashLog = new ParseObject("CrashLogs");

        if (theDict != null)
        {
            foreach (KeyValuePair<string, object> entry in theDict)
            {
                // Each value is cast to string, so a non-string value throws here and ends the
                // coroutine before anything is saved.
                crashLog.Add(entry.Key, (string)entry.Value);
            }

            ParseObject resultsTest = null;

            bool trying = true;
            while(trying)
            {
                Task queryTask = crashLog.SaveAsync();
                while(!queryTask.IsCompleted)
                {
                    yield return null;
                }
                if(queryTask.IsFaulted)
                {
                    // keep trying
                } else
                {
                    trying = false;
                }
            }
            // Cleared only after a save that did not fault, so unsent logs stay for the next
            // Initialize.
            PlayerPrefs.SetString("ManagedCodeCrashLogs", string.Empty);
            Debug.Log("logs sent to Parse! xx");
        }
    }

    //log whatever you want remotely
    public void RemoteLog(string logText)
    {
        StartCoroutine(RemoteLogCo(logText));
    }

    private IEnumerator RemoteLogCo(string logText)
    {
        ParseObject remoteLog = new ParseObject("RemoteLogs");
        remoteLog.Add("Device", SystemInfo.deviceModel);
        remoteLog.Add("OS", SystemInfo.operatingSystem);
        remoteLog.Add("Player", PlayerManager.userAlias);
        remoteLog.Add("Build", CurrentBundleVersion.version);
        // Disk space is reported as "NA" in the macOS editor.
        remoteLog.Add("FreeSpaceMB", (Application.platform == RuntimePlatform.OSXEditor ? "NA" : i_disk.freeSpace().ToString()));
        remoteLog.Add( "RemoteLog", logText );
        bool trying = true;
        while(trying)
        {
            Task queryTask = remoteLog.SaveAsync();
            while(!queryTask.IsCompleted)
            {
                yield return null;
            }
            if(queryTask.IsFaulted)
            {
                // keep trying
            } else
            {
                trying = false;
            }
        }
    }

    /// <summary>
    /// Only iOS and Android can report a connection, when the local IP is neither loopback nor
    /// 0.0.0.0. Every other platform, including the editor, gets false, so Awake disables cloud
    /// features and InitializeCo takes its offline branch.
    /// </summary>
    public static bool connectionAvailable
    {
        get {
            if(Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.Android)
            {
                if(Network.player.ipAddress.ToString() != "127.0.0.1")
                {
                    if(Network.player.ipAddress.ToString() != "0.0.0.0")
                    {
                        return true;
                    }
                }
                return false;

            }
            Debug.Log("CM connection unavailable");
            return false;
        }
    }

    #region Event Hookups

    private void registerCloudHandlers()
    {
        PlayerManager.CloudServicesInitializationEvent += initCloudServicesEventHandler;  
    }

    /// <summary>
    /// Hooked in InitializeCo only when sign-in is attempted, and unhooked in OnDisable or after a
    /// timeout.
    /// </summary>
    private void registerGCGPGHandlers()
    {

        Prime31.GPGManager.authenticationSucceededEvent += loginWithGameCenterOrGPGEventHandler;
        Prime31.GPGManager.authenticationFailedEvent += loginWithGameCenterOrGPGFailedEventHandler;

        
    }

    private void unRegisterCloudHandlers()
    {
        if (debugCloudEvents){FenreNor.Log(Time.realtimeSinceStartup + "  unRegisterEventHandlers");}

        PlayerManager.CloudServicesInitializationEvent -= initCloudServicesEventHandler;

    }

    private void unRegisterGCGPGHandlers()
    {
        Debug.Log("unregister game services handlers 2");
        Debug.Log("unregister game services handlers 3 android def");
        Prime31.GPGManager.authenticationSucceededEvent -= loginWithGameCenterOrGPGEventHandler;
        Prime31.GPGManager.authenticationFailedEvent -= loginWithGameCenterOrGPGFailedEventHandler;

    }


    /// <summary>
    /// Unhooks both handler sets so events do not reach a disabled component.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("unregister game services handlers 1");
        unRegisterCloudHandlers();
        unRegisterGCGPGHandlers();
    }
    #endregion



    /// <summary>
    /// Cloud init events are hooked for as long as the component is enabled, before
    /// InitializeCloudAdapter can raise them.
    /// </summary>
    void OnEnable () { 
        registerCloudHandlers();
    }


    void Awake()
    {
        // This check runs once, so cloudFeaturesEnabled reflects the connection at startup only.
        if(!connectionAvailable)
        {
            Debug.LogError("no web connection");
            cloudFeaturesEnabled = false; //use in settings
        }

        // The first instance to wake claims the singleton; a later one leaves _instance unchanged.
        if (_instance == null)
        {
            _instance = this;
        }


        // Keeps the whole root hierarchy alive across scene loads, including LoadLevel in the
        // upgrade handler.
        DontDestroyOnLoad(transform.root.gameObject);
    }

    static Action<bool> sz;

}
