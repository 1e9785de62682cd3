/*
 * Builds the scrolling list of friend panels and marks which friends are currently in a match.
 * RefreshFriendsPanels throws away the panels it made before, creates one panel per profile under
 * the scroll contents and asks the table to lay them out again. It then checks each friend against
 * the players of every match panel held by the linked UIM40Manager. RefreshWhichFriendsAreInGames
 * can also be called alone to update those flags without rebuilding the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIM42Manager : MonoBehaviour
{
	public UIM40Manager uiM40Manager;
	public Transform scrollPanelContents;
	public UIScrollView draggablePanel;
	public UITable table;
	public GameObject friendWithGamePanelPrefab;
	public List<FriendWithGamePanel> friendPanels;
	
	public void RefreshFriendsPanels(UserProfile[] friendsArray)
	{
		DestroyCurrentFriendPanels();
		
		for(int counter = 0; counter < friendsArray.Length; counter ++)
		{
			// The number passed on is one more than the current child count of the contents, and
			// it becomes a prefix of the panel's name.
			friendPanels.Add( InstantiateFriendPanel(friendsArray[counter], scrollPanelContents.childCount+1));
		}

		// Asks the NGUI table to lay out its children again on its next update, moving new panels
		// from their start position into the list.
		table.repositionNow = true;
		
		RefreshWhichFriendsAreInGames();
	}
	
	void DestroyCurrentFriendPanels()
	{
		foreach(FriendWithGamePanel panel in friendPanels)
			DHTools.DestroyGameObjectWithMeshes(panel.gameObject);
			
		friendPanels.Clear();
	}
	
	public void RefreshWhichFriendsAreInGames()
	{
		foreach(FriendWithGamePanel panel in friendPanels)
			panel.playerCurrentlyInMatch = IsFriendCurrentlyInGame(panel.userProfile.objectId);
	}
	
	
	bool IsFriendCurrentlyInGame(string friendId)
	{
		for(int counter = 0; counter < uiM40Manager.matchPanels.Count; counter++)
		{
			// A panel without a match is logged and skipped rather than ending the search.
			if(uiM40Manager.matchPanels[counter].match == null)
			{
				Debug.LogError("IsFriendCurrentlyInGame error!");
				continue;
			}
			
			foreach(Player player in uiM40Manager.matchPanels[counter].match.players)
			{
				if(player.objectId == friendId)
					return true;
			}
		}
		
		return false;
	}
	
	FriendWithGamePanel InstantiateFriendPanel(UserProfile newFriend, int listNumber)
	{
		GameObject newFriendPanel = (GameObject)Instantiate(friendWithGamePanelPrefab);
		newFriendPanel.transform.parent = scrollPanelContents;
		// Reparenting keeps the world scale, so the local scale is reset to one to match the
		// contents' own scale.
		newFriendPanel.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		newFriendPanel.transform.localPosition = new Vector3(0, -448,0);
		newFriendPanel.name = Mathd.IntAsFourDigitString(listNumber)+ newFriendPanel.name;

		FriendWithGamePanel friendWithGamePanelScript = newFriendPanel.GetComponent<FriendWithGamePanel>();
		friendWithGamePanelScript.draggablePanel = draggablePanel;
		friendWithGamePanelScript.playerName = newFriend.userAlias.ToUpper();
		friendWithGamePanelScript.userProfile = newFriend;
		// The Elo rank is shown as a rounded whole number; for example, 1523.4 becomes "1523".
		friendWithGamePanelScript.playerEloScore = Mathf.RoundToInt(newFriend.eloRank).ToString();
		
		return friendWithGamePanelScript;
	}
	
	void  InstantiateFriendWithoutGamePanel()
	{
		
	}
	
	// Use this for initialization
	void  Start ()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
		}
	}
	
	void AddFakeFriendsPanels()
	{
		UserProfile[] fakeFriends = new UserProfile[20];
		
		for(int counter = 0; counter < fakeFriends.Length; counter ++)
		{
			fakeFriends[counter] = new UserProfile();
			// These panels are not added to friendPanels, so DestroyCurrentFriendPanels and the
			// in-game refresh leave them alone.
			InstantiateFriendPanel(fakeFriends[counter],scrollPanelContents.childCount+1);
		}
		
		table.repositionNow = true;
	}
}
