/*
 * Keeps a capped activity feed in which persisted data objects and their UI rows are held in
 * parallel lists in the same order. Items arrive through EventManager.onActivityFeedActionE; the
 * list is ordered with passive items first and active items after them. Every change is saved as
 * XML under one PlayerPrefs key, and Start rebuilds both lists from that key. The notification
 * bubble shows the number of unseen or active items and switches a PlayMaker FSM between two
 * states.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityFeedManager : MonoBehaviour {

	public Transform tableTransform;
	public UITable table;
	public GameObject feedItem;
	public CheckBoxTweenSprite[] pageButtons;

	/// <summary>
	/// Entries line up index for index with itemList; both lists must be inserted into and removed
	/// from at the same positions.
	/// </summary>
	public List<ActivityFeedItemSerializable> serializableItemList = new List<ActivityFeedItemSerializable>();
	public List<GameObject> itemList = new List<GameObject>();

	public int itemsUnseen;

	public UILabel notificationBubbleLabel;
	public PlayMakerFSM notificationBubbleFSM;
	private int _unviewedNotificationsCount;

	private static ActivityFeedManager _instance = null;

	#region API

	public void SetAllItemsAsSeen() {
		foreach(ActivityFeedItemSerializable afiS in serializableItemList) {
			afiS.hasBeenSeen = true;
		}
		UpdatePlayerPrefs();
		RefreshNotificationBubble();
	}

	public void RefreshNotificationBubble() {
		int unseenNotifications = 0;
		foreach(ActivityFeedItemSerializable afiS in serializableItemList) {
			// Active items count toward the bubble even after they have been seen.
			if(afiS.hasBeenSeen == false || afiS.itemType == ActivityFeedItemType.active) {
				unseenNotifications++;
			}
		}
		_unviewedNotificationsCount = unseenNotifications;
		notificationBubbleLabel.text = _unviewedNotificationsCount.ToString();
		if(_unviewedNotificationsCount > 0) {
			notificationBubbleFSM.Fsm.Event("OnNotificationReceived");
		}else{
			notificationBubbleFSM.Fsm.Event("OnNoNotifications");
		}
	}

	public void OnNewFeedItem(ActivityFeedItemSerializable newSerializableItem) {

		Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX OnNewFeedItem start");

		// Runs only when more than 15 items are present, dropping the item at index 0 (the oldest
		// passive item if there is one), so the feed holds at most 16 items after the insert.
		if(serializableItemList.Count > 15) {
			serializableItemList.RemoveAt(0);
			GameObject thisGO = itemList[0];
			itemList.RemoveAt(0);
			GameObject.Destroy(thisGO);
		}

		// The insertion point is computed before the new item joins serializableItemList, so both
		// calls return the same index and the two lists stay aligned.
		CreateUIPanel(ListInsertPointForItem(newSerializableItem), newSerializableItem);

		serializableItemList.Insert(ListInsertPointForItem(newSerializableItem), newSerializableItem);
		UpdatePlayerPrefs();
		RefreshNotificationBubble();
	}

	int ListInsertPointForItem(ActivityFeedItemSerializable thisItem) {
		int returnIndex;
		if(thisItem.itemType == ActivityFeedItemType.passive) {
			// Passive items go just before the first active item, which keeps every passive item
			// ahead of every active one.
			returnIndex = startOfPassiveItems;
		} else {
			returnIndex = startOfActiveItems;
		}
		return returnIndex;
	}

	int startOfActiveItems {
		get {
			// Active items are always appended at the end.
			return serializableItemList.Count;
		}
	}

	int startOfPassiveItems {
		get {
			int index = 0;
			foreach(ActivityFeedItemSerializable afS in serializableItemList) {
				if(afS.itemType == ActivityFeedItemType.active) {
					return index;
				}
				index++;
			}
			// With no active items, this is Count, so a passive item is appended.
			return index;
		}
	}

	public void DestroyItem(GameObject thisItem) {
	}

	public void GoToTargetMenuPage(MenuPage targetMenuPage) {
		// Uses the enum value as an array index, so the order of pageButtons must match the
		// MenuPage values.
		pageButtons[(int)targetMenuPage].SetToggleActive();
	}

	public void ResetTablePositions() {
		table.repositionNow = true;
	}

	public void ResetListItemNumbering() {
		// Names run downward from Count, so with three rows the first gets 3 and the last gets 1.
		int itemNumber = itemList.Count;
		foreach(GameObject go in itemList) {
			go.name = Mathd.IntAsThreeDigitString(itemNumber);
			itemNumber--;
		}
	}

	public void ClearFeedItems() {
	}

	public static ActivityFeedManager Instance {
		get {
			return _instance;
		}
	}
	#endregion

	void OnEnable() {
		EventManager.onActivityFeedActionE += OnNewFeedItem;
	}

	void OnDisable() {
		EventManager.onActivityFeedActionE -= OnNewFeedItem;
	}

	private void UpdatePlayerPrefs() {
		// The array shares the same item objects as the list.
		ActivityFeedItemSerializable[] serializableItemArray = ToArray(serializableItemList);
		string xmlString = XMLTools.XmlSerializeToString(serializableItemArray);
		PlayerPrefs.SetString("ActivityFeedItemList", xmlString);
	}

	private ActivityFeedItemSerializable[] ToArray(List<ActivityFeedItemSerializable> theList) {
		ActivityFeedItemSerializable[] returnArray = new ActivityFeedItemSerializable[theList.Count];
		int index = 0;
		foreach(ActivityFeedItemSerializable afiS in theList) {
			returnArray[index] = afiS;
			index++;
		}
		return returnArray;
	}

	private List<ActivityFeedItemSerializable> ToList(ActivityFeedItemSerializable[] theArray) {
		List<ActivityFeedItemSerializable> theList = new List<ActivityFeedItemSerializable>();
		foreach(ActivityFeedItemSerializable afiS in theArray) {
			theList.Add(afiS);
		}
		return theList;
	}


	private void CreateUIPanel(int insertionPoint, ActivityFeedItemSerializable newSerializableItem) {
		// Spawns at x 0 with the table's y and z, then parents under the table.
		Transform itemTransform = ((GameObject)GameObject.Instantiate(feedItem, new Vector3(0f, tableTransform.position.y, tableTransform.position.z),
			tableTransform.rotation)).transform;

		itemList.Insert(insertionPoint,itemTransform.gameObject);
		itemTransform.parent = tableTransform;
		// Assigning parent keeps world scale, so local scale is reset to one.
		itemTransform.localScale = Vector3.one;

		ActivityFeedItem afItem = itemTransform.GetComponent<ActivityFeedItem>();
		afItem.name = newSerializableItem.name;
		afItem.byLine = newSerializableItem.byLine;
		afItem.serializableItem = newSerializableItem;
		afItem.hasBeenSeen = newSerializableItem.hasBeenSeen;
		afItem.timeMade = newSerializableItem.timeMade;
		afItem.itemType = newSerializableItem.itemType;
		afItem.targetChallenge = newSerializableItem.targetChallenge;

		ResetListItemNumbering();
		ResetTablePositions();
	}

	private void ReconsructActivityFeedFromPlayerPrefs() {
		string xmlString = PlayerPrefs.GetString("ActivityFeedItemList");
		// PlayerPrefs.GetString returns an empty string for a missing key, so the rebuild is
		// skipped when no feed has been saved.
		if(xmlString != null && xmlString != string.Empty) {
			ActivityFeedItemSerializable[] serializableItemArray = XMLTools.XmlDeserializeFromString<ActivityFeedItemSerializable[]>(xmlString);
			serializableItemList = ToList(serializableItemArray);
			foreach(ActivityFeedItemSerializable afiS in serializableItemArray) {
				// Appends at the end of itemList so the rows keep the saved order; the saved items
				// are not reinserted through ListInsertPointForItem.
				CreateUIPanel(itemList.Count, afiS);
			}
		}
		RefreshNotificationBubble();
	}

	void Awake() {
		if(_instance == null) {
			_instance = this;
		}
	}

	void Start() {
		ReconsructActivityFeedFromPlayerPrefs();
	}
}
