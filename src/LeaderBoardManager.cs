/*
 * Builds a leaderboard table from a dictionary holding parallel "result" user records and "ranks"
 * values, and caches the built entries as XML in PlayerPrefs. On Start the table is first rebuilt
 * from that cache, so the last known board shows before fresh data is passed to RefreshHighScores.
 * Both paths send each entry through CreateUIPanel, which picks the user prefab when the entry's
 * userName matches the stored "userName" preference and the regular prefab otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class LeaderBoardManager : MonoBehaviour {
	
	# region public fields
	
	public	GameObject				leaderBoardItemPrefab;
	public	GameObject				userItemPrefab;
	public	LeaderBoardItem			userItem;
	
	public	UITable					table;

	#endregion
	#region private fields
	

	/// <summary>
	/// Entries last built, in row order; this array is what UpdatePlayerPrefs serializes.
	/// </summary>
	private	LeaderBoardItemSerializable[]	serializableItemArray;
	
	#endregion
	#region public methods
	
	public	void 		Initialize 			(){
	}
	
	/// <summary>
	/// Only reaches the panel CreateUIPanel last marked as the user; before such a panel exists the
	/// call does nothing.
	/// </summary>
	public void 		SetUserElo			(float eloRankIn){
		if(userItem != null){
			userItem.score = eloRankIn;
		}
		
	}
	public void RefreshHighScores( Dictionary<string, object> dict ){
		
		// Both keys are required, and "ranks" is read at the same index as "result", so it must be
		// at least as long.
		if(dict.ContainsKey("ranks") && dict.ContainsKey("result"))
		{
			serializableItemArray = 
				new LeaderBoardItemSerializable[((List<object>)dict["result"]).Count];
			LeaderBoardItem[] leaderBoardItemArray 	= GetComponentsInChildren<LeaderBoardItem>();
			
			// Items without destroyOnRefresh are kept across refreshes.
			foreach(LeaderBoardItem item in leaderBoardItemArray )
			{
				if(item.destroyOnRefresh)
					Destroy(item.gameObject);
			}
			
			for (int i = 0; i < ((List<object>)dict["result"]).Count; i++)
			{
				ParseUser tempUser;
				int tempRank;
				tempUser = (ParseUser)((List<object>)dict["result"])[i];
				Debug.Log("RefreshHighScores tempuser"+tempUser);
				// Convert.ToInt32 accepts the rank as any boxed numeric type, such as a long or a
				// double.
				tempRank = Convert.ToInt32(((List<object>)dict["ranks"])[i]);
				Debug.Log("RefreshHighScores tempRank"+tempRank);
				Debug.Log("RefreshHighScores user alias"+tempUser["userAlias"]);
				// A user without a picture field gets an empty URL instead of failing.
				string profilePictureURL = tempUser.ContainsKey("profilePictureURL") ? tempUser["profilePictureURL"].ToString() : string.Empty;
				Debug.Log("RefreshHighScores profilePictureURL"+profilePictureURL);
				Debug.Log("RefreshHighScores elo rank"+Convert.ToSingle(tempUser["eloRank"]));
				Debug.Log("RefreshHighScores username"+tempUser.Username);
				Debug.Log("RefreshHighScores gcid"+tempUser["gcId"]);
				
				LeaderBoardItemSerializable newSerializableItem = 
					new LeaderBoardItemSerializable(
					tempUser["userAlias"].ToString(), 
					Convert.ToSingle(tempUser["eloRank"]), 
					profilePictureURL,
					tempRank,
					tempUser.Username,
					tempUser["gcId"].ToString()
					);
				
				CreateUIPanel( i, newSerializableItem, IsUser(newSerializableItem) );
				
				serializableItemArray[i] = newSerializableItem;
			}
			// The cache is rewritten only after every row is built, so an exception partway
			// through leaves the previously cached list intact.
			UpdatePlayerPrefs();
		}
	}
	
	public void 		ResetTablePositions 	(){
		
		table.repositionNow = true;
	}
	
	#endregion
	#region private methods
	
	void Start () {
		ReconstructLeaderBoardFromPlayerPrefs();
	}
	
	private void 		ReconstructLeaderBoardFromPlayerPrefs 	(){
		string xmlSerializedLeaderBoard = PlayerPrefs.GetString("LeaderBoardItemList");
		// PlayerPrefs.GetString returns an empty string for a missing key, so on a first run
		// nothing is built here.
		if(xmlSerializedLeaderBoard!= null && xmlSerializedLeaderBoard != string.Empty)
			
		{
			serializableItemArray = XMLTools.XmlDeserializeFromString<LeaderBoardItemSerializable[]>
				(xmlSerializedLeaderBoard);
			
			for(int i=0; i<serializableItemArray.Length; i++)
			{
				LeaderBoardItemSerializable item = serializableItemArray[i];
				CreateUIPanel( i, item, IsUser(item) );
			}
		}
	}
	
	private bool 		IsUser 					(LeaderBoardItemSerializable thisUser){
		
		// An empty userName never counts as the user, even if the stored preference is also empty.
		return thisUser.userName != string.Empty && thisUser.userName == PlayerPrefs.GetString("userName");
	}
	
	private void 		UpdatePlayerPrefs 		(){
		PlayerPrefs.SetString("LeaderBoardItemList", XMLTools.XmlSerializeToString(serializableItemArray));
	}
	
	private void 		CreateUIPanel 			(int tableRank, LeaderBoardItemSerializable newSerializableItem, bool isUser)
	{
		
		Transform tableItem;
		
		if (!isUser) {
			tableItem = ((GameObject)Instantiate (leaderBoardItemPrefab, table.transform.position, 
			                                      table.transform.rotation)).transform;
		} else {
			tableItem = ((GameObject)Instantiate (userItemPrefab, table.transform.position, 
			                                      table.transform.rotation)).transform;
		}
		
		tableItem.parent = table.transform;
		tableItem.localScale = Vector3.one;
		// For example, rank 0 gives "AA" and rank 2 gives "AC".
		tableItem.name = "A" + (char) (65 + tableRank); // HACK this fixes the order in the table.
		
		LeaderBoardItem tableItemScript = tableItem.GetComponent<LeaderBoardItem>();
		if(isUser)
		{
			userItem = tableItemScript;
		}
		
		tableItemScript.name = newSerializableItem.name.ToUpper();
		tableItemScript.profilePictureURL = newSerializableItem.profilePictureURL;
		tableItemScript.score = newSerializableItem.score;
		tableItemScript.place = newSerializableItem.place;
		tableItemScript.serializableItem = newSerializableItem;
		tableItemScript.gcId = newSerializableItem.gcId;
		
		// Flags the table to lay out again on every row, so the newly parented item is positioned.
		ResetTablePositions();
		
		
		UserProfile tempUserProfile = new UserProfile();
		tempUserProfile.profilePictureURL = tableItemScript.profilePictureURL;
		tempUserProfile.gcId = tableItemScript.gcId;
		tempUserProfile.userAlias = newSerializableItem.name.ToUpper();
	}
	
	#endregion
}
