/*
 * Drives a ring of animated trick icons and a text label, either as tricks happen (forward) or as
 * a given trick list is worked off (backward). Initialize must run first: it builds one icon per
 * slot, places the icons and, a frame later, switches to forward mode. Forward, each trick becomes
 * a queued TrickDisplay; backward, each matching or replayed trick adds to a pending count.
 * TryDoNextMove takes one queued step, but only while the label FSM's isBusy flag is false. The
 * step moves the icons through FSM events and updates UIManager's gameplay or run-browser display.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class TrickListManager : MonoBehaviour {

	/// <summary>
	/// Only the instance with this flag writes the shared PlayMaker global slot positions.
	/// </summary>
	public bool thisOneSetsTheGlobalVars;
	
	public GameObject trickIconFSMPrefab;
	
	public PlayMakerFSM trickLabelFSM;

	public PlayMakerFSM[] trickIconFSM;
	public TrickSymbol[] trickIconScripts;
	public Transform[] slotPosArray;
	
	public enum RunDirection {
		forward, 
		backward
	}
	
	public RunDirection runDirection = RunDirection.forward;
	
	public enum TrickListType {
		gamePlay,
		runBrowser
	}
	
	public TrickListType trickListType = TrickListType.gamePlay;
	
	public bool doDebug;
	
	public UIAtlas atlas;
	
	/// <summary>
	/// In backward mode, this list holds the tricks still to be done, and the head is removed after
	/// each step. Initialize must create it before SetNewTrickList adds to it.
	/// </summary>
	public List<Trick> _trickList;
	
	private BetterList<string> _spriteNameArray; 
	
	private PlayMakerFSM _thisFSM;
	
	private static TrickListManager _instance = null;
    public static TrickListManager Instance
    {
        get
        {
            return _instance;
        }
    }
	
	public bool isPanelActive;
	
	
	/// <summary>
	/// A snapshot of one forward trick, kept in the queue until its icon move runs.
	/// </summary>
	struct TrickDisplay {
		
		public bool useTextDisplay;
		
		public string iconName;
		public string bodyRotIconName;

		public bool flipHorz;
		public bool flipVert;
		public bool bodyRotHorzFlip;
		
		public int trickCounter;

		public string trickName;
		public string cleanness;
		
	}
	
	List<TrickDisplay> forwardTrickListBuffer = new List<TrickDisplay>();
	
	/// <summary>
	/// A count of pending backward steps, not a list.
	/// </summary>
	private int _backwardTrickListBuffer;
	public int backwardTrickListBuffer{
		get { return _backwardTrickListBuffer; }
		set { _backwardTrickListBuffer = value; }
	}
	
	private bool trickDisplayIsBusy {
		get { return trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value; }
	}
	
	/// <summary>
	/// Numbers forward tricks from 1 after each EmptyTrickList, so the third trick shows "3".
	/// </summary>
	int trickCounter = 0;
	
	
	/// <summary>
	/// The icon arrays must exist before positions and modes touch them, and _trickList must exist
	/// before SetRunForward fills it.
	/// </summary>
	public void Initialize () {
		
		_trickList = new List<Trick>();
		
		CreateTrickIconFSMs();
		FillTrickNameArray();
		
		InitialiseSymbolPositions();
		SetIconsRunMode();
		
		DHTools.Instance.InvokeNextFrame(SetRunForward);
		
	}
	
	private void Awake () {
		
		// The first instance to wake becomes Instance, and later ones leave it unchanged.
		if (_instance == null) {
			_instance = this;
		}
		
		_thisFSM = gameObject.GetComponent<PlayMakerFSM>();
		
	}
	
	/// <summary>
	/// Drops both pending buffers and the counter, so queued moves are discarded. It then shrinks
	/// the icons and clears whichever UIManager display matches trickListType.
	/// </summary>
	public void EmptyTrickList () {
		
		backwardTrickListBuffer = 0;
		forwardTrickListBuffer.Clear();
		trickCounter = 0;
		
		ShrinkSymbols();
		
		if (trickListType == TrickListType.gamePlay) {
			UIManager.Instance.ClearDisplay();
		}
		
		if (trickListType == TrickListType.runBrowser) {
			UIManager.Instance.ClearRunBrowserDisplay();
		}
		
	}
	
	private void ShrinkSymbols (){
		// Indexed, so an icon read after Initialize comes from the rebuilt array.
		for (int i = 0; i < trickIconFSM.Length; i++) {
			// A null icon triggers a full Initialize, which rebuilds the arrays before the loop
			// goes on.
			if (trickIconFSM[i] == null) {
				Debug.LogError("why was this not init already?");
				Initialize();
			}
			trickIconFSM[i].FsmVariables.GetFsmInt("SlotsToMove").Value = 0;
			trickIconFSM[i].Fsm.Event("ShrinkSymbol");
		}
	}
	
	/// <summary>
	/// Only sends Scale_0 to every icon; the buffers and the list are kept.
	/// </summary>
	public void ClearTrickListInstantly () {
		SetForwardMode();
	}
	
	public void SetRunForward () {
		
		EmptyTrickList();
		if (_trickList != null) {
			_trickList.Clear();
		}
		
		runDirection = RunDirection.forward;
		// SetIconsRunMode and the final reset with false run after this, leaving every icon at
		// zero scale and overriding the scale of one set inside SetNewTrickList.
		SetNewTrickList(new List<Trick>(), false, true);
		SetIconsRunMode();
		ResetSymbolPositionsAndSizes(false);
		
	}
	
	public void SetRunBackward (List<Trick> listIn, bool showCount) {
		
		EmptyTrickList();
		SetPanelActive(true);
		
		runDirection = RunDirection.backward;
		// listIn is copied into _trickList, so removals during backward play leave the caller's
		// list unchanged.
		SetNewTrickList(listIn, showCount, true);
		SetIconsRunMode();
		ResetSymbolPositionsAndSizes(true);
	}
	
	public void SetPanelActiveTrue () {
		SetPanelActive(true);
	}
	
	public void SetPanelActive (bool isPanelActiveIn) {
		isPanelActive = isPanelActiveIn;
	}
	
	public void OnReplayStart () {
		// Replayed tricks are only heard between OnReplayStart and OnReplayStop. OnDisable also
		// unsubscribes, which has no effect if the handler was never added.
		EventManager.onReplayTrickActionE += OnReplayTrickEvent;
	}
	
	public void OnReplayStop () {
		EventManager.onReplayTrickActionE -= OnReplayTrickEvent;
	}
	
	void OnEnable () {
		EventManager.onTrickActionE += OnTrickEvent;
	}
	
	void OnDisable () {
		EventManager.onTrickActionE -= OnTrickEvent;
		OnReplayStop();
	}
	
	//run the symbols through
	void OnReplayTrickEvent (Trick newTrick) {
		// Each replayed trick advances one backward step without being tested against the head
		// trick.
		if (runDirection == RunDirection.backward) {
			if (_trickList.Count > 0) {
				CacheMoveBackwardSlot();
			}
		}
	}
	
	void OnTrickEvent (Trick newTrick) {
		
		if (isPanelActive) {
			DoTrickEvent(newTrick, true);
		}
		
	}
	
	public void DoTrickEvent (string trickIdIn, bool useTextDisplay){
		// The first two characters are parsed as an action code, so "03..." gives 3. An id shorter
		// than two characters, or with non-digits there, throws. These tricks are passed on with
		// useTextDisplay false, so they move icons but never set the label.
		int trickEventType = System.Convert.ToInt32(trickIdIn.Substring(0, 2));

		if (trickEventType == (int)RunEvent.PlayerAction.aerialTrick) {
			DoTrickEvent(new AerialTrick(trickIdIn), false);
		}
		else if (trickEventType == (int)RunEvent.PlayerAction.grind){
			DoTrickEvent(new GrindTrick(trickIdIn), false);
		}
		else if (trickEventType == (int)RunEvent.PlayerAction.manual){
			DoTrickEvent(new ManualTrick(trickIdIn), false);
		}
		else {
			Debug.LogError("can't send this type of trick event to trick display");
		}
	}
	
	void DoTrickEvent (Trick newTrick, bool useTextDisplay) {
		
		if (runDirection == RunDirection.forward) {
			
			_thisFSM.Fsm.Event("OnTrick");
			
			TrickDisplay trickDisplay = new TrickDisplay();
			trickDisplay.useTextDisplay = useTextDisplay;
			
			trickDisplay.iconName = newTrick.iconName;
			trickDisplay.bodyRotIconName = newTrick.bodyRotIconName;
			
			trickDisplay.flipHorz = newTrick.spriteHorzFlip;
			trickDisplay.flipVert = newTrick.spriteVertFlip;
			trickDisplay.bodyRotHorzFlip = newTrick.bodyRotHorzFlip;
			
			trickDisplay.trickCounter = 0;
			trickDisplay.trickName = newTrick.trickName;
			trickDisplay.cleanness = string.Empty;
			
			// The type comparison is exact: only an AerialTrick itself, not a subclass, supplies a
			// cleanness string.
			if (newTrick.GetType() == typeof(AerialTrick)){
				trickDisplay.cleanness = ((AerialTrick)newTrick).cleannessString;
			}
			
			CacheMoveForwardSlot(trickDisplay);
			
		}
		else if (runDirection == RunDirection.backward && _trickList.Count > 0) {
			// In backward mode an event advances only if the head trick's TestEvent accepts it;
			// other tricks are ignored.
			if (_trickList[0].TestEvent(newTrick)) {
				CacheMoveBackwardSlot();
			}
		}
	}
	
	private void SetNewTrickList(List<Trick> listIn, bool showCount, bool initSymbols){
		if (_trickList != null) {
			_trickList.Clear();
		}
		foreach (Trick t in listIn) {
			_trickList.Add(t);
		}
		
		ResetSymbolPositionsAndSizes(true);
		
		if (initSymbols) {
			SetSpritesForInitialList();
		}
		
		if (_trickList.Count > 0) {
			// The head trick is shown at once, with the list length as counter when showCount is
			// set. It is skipped if its name is empty.
			if (_trickList[0].trickName != string.Empty) {
				DisplayItem(showCount ? _trickList.Count.ToString() : string.Empty, _trickList[0].trickName, _trickList[0].cleannessString, false);
			}
		}
	}
	
	private void InitialiseSymbolPositions(){
		CacheSymbolPositionsToFSM();
		ResetSymbolPositionsAndSizes(false);
	}
	
	private void ResetSymbolPositionsAndSizes(bool sizeOneOrZero){
		for(int i=0; i<trickIconFSM.Length; i++){
			trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value = i;
			// Icon i goes back to slot i, so CurrentSlot and position agree again. The arrays hold
			// one entry per slot.
			trickIconFSM[i].transform.position = slotPosArray[i].position;

			trickIconScripts[i].isVisible = true;
			trickIconScripts[i].transform.localScale = sizeOneOrZero ? Vector3.one : Vector3.zero;
			trickIconScripts[i].RefreshSprites();

		}
	}
	
	void SetIconsRunMode (){
		if (runDirection == RunDirection.backward) {
			SetBackwardMode();
		}
		else if (runDirection == RunDirection.forward) {
			SetForwardMode();
		}
	}
	
	bool iconsActive {
		get {
			// Icons move while recording, or while the tutorial flag is not 1. Otherwise forward
			// tricks update only the label, with a blank counter.
			return RunManager.Instance.isRecording || PlayerManager.tutorialComplete != 1;
		}
	}
	
	void CacheMoveForwardSlot(TrickDisplay newTrickDisplay) {
		trickCounter++;
		newTrickDisplay.trickCounter = trickCounter;
		forwardTrickListBuffer.Add(newTrickDisplay);
		TryDoNextMove();
	}
	
	void CacheMoveBackwardSlot () {
		backwardTrickListBuffer++;
		TryDoNextMove();
	}
	
	/// <summary>
	/// Takes at most one step per call; nothing here loops, so the rest of the buffer waits for a
	/// later call.
	/// </summary>
	public void TryDoNextMove () {
		
		if (!trickDisplayIsBusy) {
			
			if (runDirection == RunDirection.forward) {
				DoNextMoveForward();
			}
			
			else if (runDirection == RunDirection.backward) {
				DoNextMoveBackward();
			}
		}
	}
	
	void DoNextMoveForward () {
		if (forwardTrickListBuffer.Count > 0) {
			
			if (forwardTrickListBuffer[0].useTextDisplay) {
				DisplayItem(iconsActive ? forwardTrickListBuffer[0].trickCounter.ToString() : string.Empty, forwardTrickListBuffer[0].trickName, forwardTrickListBuffer[0].cleanness, false);
			}
			
			//fire events conditionally
			if (iconsActive) {
				
				//increment slotmocounter
				for(int i=0; i<trickIconFSM.Length; i++){
					// Every icon's SlotsToMove rises by one per trick. Only the icon in slot 0
					// gets the new trick's sprites and the MoveForwardSlot event.
					trickIconFSM[i].FsmVariables.GetFsmInt("SlotsToMove").Value ++;
				}
				for(int i=0; i<trickIconFSM.Length; i++){
					
					if (trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 0){
						SetSprite(i, forwardTrickListBuffer[0].iconName, forwardTrickListBuffer[0].bodyRotIconName, forwardTrickListBuffer[0].flipHorz, forwardTrickListBuffer[0].flipVert, forwardTrickListBuffer[0].bodyRotHorzFlip);
						trickIconFSM[i].Fsm.Event("MoveForwardSlot");
					}
				}
			}
			
			// The head is dequeued even when icons are inactive, so tricks stay first in, first
			// out.
			forwardTrickListBuffer.RemoveAt(0);
		}
	}
	
	void DoNextMoveBackward () {
		 if (backwardTrickListBuffer > 0){
			
			//increment slotmocounter
			for(int i=0; i<trickIconFSM.Length; i++){
				// Each backward step lowers SlotsToMove, mirroring the forward increment.
				trickIconFSM[i].FsmVariables.GetFsmInt("SlotsToMove").Value --;
			}
			
			for(int i=0; i<trickIconFSM.Length; i++){
				if (trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 0){
					trickIconFSM[i].Fsm.Event("MoveBackwardSlot");
				}
				else if (trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 6){
					if (_trickList.Count >= 7){
						SetSprite(i, _trickList[6].iconName, _trickList[6].bodyRotIconName, _trickList[6].spriteHorzFlip, _trickList[6].spriteVertFlip, _trickList[6].bodyRotHorzFlip);
					}
					else
					{
						trickIconScripts[i].isVisible = false;
					}
				}
			}
			
			backwardTrickListBuffer--;
			if (_trickList.Count > 0) {
				_trickList.RemoveAt(0);
			}
			
			if (_trickList.Count > 0) {
				DisplayItem(_trickList.Count.ToString (), _trickList[0].trickName, string.Empty, false);
				DisplayItemNextBackwardsTrick();
			}
			else {
				DisplayItem(string.Empty, string.Empty, string.Empty, false);
			}
		}
	}
	
	public void DisplayItemNextBackwardsTrick () {
		if (_trickList.Count > 0) {
			DisplayItem(this._trickList.Count.ToString (), this._trickList[0].trickName, string.Empty, false);
		}
		else {
			// With an empty list this always writes to UIManager's gameplay display, whatever
			// trickListType is.
			UIManager.Instance.NewDisplayItem(string.Empty, string.Empty, string.Empty, false, false);
		}
	}
	
	void DisplayItem (string counter, string mainLabel, string cleanness, bool expires) {
		if (trickListType == TrickListType.gamePlay) {
			UIManager.Instance.NewDisplayItem(counter, mainLabel, cleanness, expires, false);
		}
		
		if (trickListType == TrickListType.runBrowser) {
			UIManager.Instance.NewRunBrowserDisplayItem(counter, mainLabel, cleanness, expires); 
		}
	}
	
	private void SetForwardMode (){
		for(int i=0; i<trickIconFSM.Length; i++){
			trickIconFSM[i].Fsm.Event("Scale_0");
		}
	}
	
	private void SetBackwardMode () {
		for(int i=0; i<trickIconFSM.Length; i++){
			// Only the first _trickList.Count icons are shown: 3 tricks with 7 icons leaves icons
			// 0 to 2 at scale one and 3 to 6 at zero.
			if (i < _trickList.Count) {
				trickIconFSM[i].Fsm.Event("Scale_1");
			}
			else {
				trickIconFSM[i].Fsm.Event("Scale_0");
			}
		}
	}
	
	private void SetSpritesForInitialList () {
		for(int i=0; i<trickIconFSM.Length; i++){
			if (i < _trickList.Count) {
				SetSprite(i, _trickList[i].iconName, _trickList[i].bodyRotIconName, _trickList[i].spriteHorzFlip, _trickList[i].spriteVertFlip, _trickList[i].bodyRotHorzFlip);
			}
			else {
				// Icons beyond the list get the sprite named "empty".
				SetSprite(i, "empty", string.Empty, false, false, false);
			}
		}
	}
	
	private void SetSRandomSprite(int symbolIndex) {
		UISprite spriteHolder = trickIconFSM[symbolIndex].transform.GetComponentInChildren<UISprite>();
		spriteHolder.spriteName = GetRandomSpriteName(symbolIndex);
	}
	
	private string GetRandomSpriteName (int symbolIndex)
	{
		
		UISprite spriteHolder = trickIconFSM[0].transform.GetComponentInChildren<UISprite>();
		
	    // Random.Range with integers excludes the upper bound, so the index runs from 0 to size -
	    // 1.
	    return _spriteNameArray[UnityEngine.Random.Range(0, _spriteNameArray.size)];
	}
	private void SetSprite(int symbolIndex, string iconName, string bodyRotIconName, bool flipHorz, bool flipVert, bool bodyRotHorzFlip) {
		// Flip flags are set before the sprite names.
		trickIconScripts[symbolIndex].SetSpriteFlip(flipHorz, flipVert, bodyRotHorzFlip);
		trickIconScripts[symbolIndex].spriteName = iconName;
		trickIconScripts[symbolIndex].bodyRotSpriteName = bodyRotIconName;
	}
	
	private void CreateTrickIconFSMs()
    {
        trickIconFSM = new PlayMakerFSM[slotPosArray.Length];
        trickIconScripts = new TrickSymbol[slotPosArray.Length];
        for (int i = 0; i < slotPosArray.Length; i++)
        {
            trickIconFSM[i] = ((GameObject)GameObject.Instantiate(trickIconFSMPrefab, slotPosArray[i].position, slotPosArray[i].rotation)).GetComponent<PlayMakerFSM>();
            trickIconFSM[i].transform.parent = this.transform;
            trickIconScripts[i] = trickIconFSM[i].GetComponent<TrickSymbol>();
            trickIconFSM[i].name = trickIconFSM[i].name + " - " + i;
            trickIconFSM[i].transform.localScale = new Vector3(1, 1, 1);
			trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value = i;
        }
        for (int i = 0; i < slotPosArray.Length; i++)
        {
            if (i < slotPosArray.Length - 1)
            {
				trickIconScripts[i].nextSymbolInChainFSM = trickIconFSM[i + 1];
            }
            else
            {
				// The last icon links back to the first, closing the chain into a ring: with 7
				// slots, icon 6 points to icon 0.
				trickIconScripts[i].nextSymbolInChainFSM = trickIconFSM[0];
            }
        }
    }
	
	void CacheSymbolPositionsToFSM () {
		if (thisOneSetsTheGlobalVars) {
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot0").Value = slotPosArray[0].localPosition;
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot1").Value = slotPosArray[1].localPosition;
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot2").Value = slotPosArray[2].localPosition;
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot3").Value = slotPosArray[3].localPosition;
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot4").Value = slotPosArray[4].localPosition;
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot5").Value = slotPosArray[5].localPosition;
			// Needs at least 7 slots. The seventh is published as SymbolSlotNull, after the six
			// numbered ones.
			FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlotNull").Value = slotPosArray[6].localPosition;
		}
	}
	
	void FillTrickNameArray(){
		// Atlas sprite names matching "Shuv" become the pool that GetRandomSpriteName picks from.
		_spriteNameArray = atlas.GetListOfSprites("Shuv");
	}
	
}
