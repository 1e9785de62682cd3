/*
 * Spawns one row of run-bar prefabs in three groups (mine, friends and strangers) as children of
 * this object at unit scale. Start reads manualHeight from the object tagged UIRoot, which must
 * carry a UIRoot component. Every bar is placed at minus that height.
 */
using UnityEngine;

public class PrefabsRunPicker : MonoBehaviour {
	
	public GameObject runBarPrefabMine;
	public GameObject runBarPrefabFriends;
	public GameObject runBarPrefabStrangers;
	
	public int myRuns;
	public int friendsRuns;
	public int strangersRuns;
	
	//unity units
	public float screenWidthSpacing;
 	float _screenHeight;
 	public float screenWidth;

	void Start () {
		UIRoot _rootUI = GameObject.FindWithTag("UIRoot").GetComponent<UIRoot>();
		_screenHeight = _rootUI.manualHeight;
		GenerateRunPickers(myRuns, friendsRuns, strangersRuns);
	}
	
	private void GenerateRunPickers(int myRunsIn, int friendsRunsIn, int strangersRunsIn){
		
		for (int i=0; i<myRunsIn; i++) {
			GameObject go = (GameObject)Instantiate(runBarPrefabMine, this.transform.position, this.transform.rotation);
			go.transform.parent = this.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = new Vector3(RunBarUnitsToScreenX(i) - screenWidth / 2, -_screenHeight, 0);
		}
		
		for (int i=0; i<friendsRunsIn; i++) {
			GameObject go = (GameObject)Instantiate(runBarPrefabFriends, this.transform.position, this.transform.rotation);
			go.transform.parent = this.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			// Friends follow the bars counted by the myRuns field. With spacing 0.1, screenWidth
			// 1000 and myRuns 3, the offset is 300, so friend 0 lands at 300 + 100 - 500 = -100,
			// one step after mine's last bar at -200.
			go.transform.localPosition = new Vector3(RunBarUnitsToScreenX(myRuns - 1) + RunBarUnitsToScreenX(i) - screenWidth / 2, -_screenHeight, 0);
		}
		
		for (int i=0; i<strangersRunsIn; i++) {
			GameObject go = (GameObject)Instantiate(runBarPrefabStrangers, this.transform.position, this.transform.rotation);
			go.transform.parent = this.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			// Strangers add both the myRuns and friendsRuns offsets, so they continue the same row
			// after the friends.
			go.transform.localPosition = new Vector3(RunBarUnitsToScreenX(myRuns - 1) + RunBarUnitsToScreenX(friendsRuns - 1) + RunBarUnitsToScreenX(i) - screenWidth / 2, -_screenHeight, 0);
		}
		
	}
	
	private float RunBarUnitsToScreenX (int unitsIn){
		// Index 0 is already one step in: with spacing 0.1 and width 1000 it gives 100 before the
		// half-width shift.
		return (unitsIn + 1) * screenWidthSpacing * screenWidth;
	}
	
}
