using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = Match.MatchDescriptionEnum;

/// <summary>Jobs 26 to 29: achievements, the activity feed, pass and play, online matches and friends.</summary>
public class SocialTests : UiTest
{
	public SocialTests()
	{
		// AchievementManager never takes its counters off EventManager, and static events outlive a test.
		foreach (string e in new[] { "onPurchaseBoardE", "onRunCopiedE", "onTrickActionE", "onStarsEarnedE", "onActivityFeedActionE" })
			typeof(EventManager).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Prime31.PlayGameServices.unlockedAchievements.Clear();
	}

	// ---- scene helpers: the objects a scene and its prefabs would hold

	static T Child<T>(Transform parent, string name, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static GameObject Prefab<T>(out T script, int height = 100) where T : Component
	{
		GameObject prefab = Host.Prefab(typeof(T).Name);
		prefab.AddComponent<UISprite>().height = height;
		script = prefab.AddComponent<T>();
		return prefab;
	}

	static SKATELabel Skate(Transform parent)
	{
		SKATELabel skate = Child<SKATELabel>(parent, "SKATE");
		skate.SKATE = Enumerable.Range(0, 5).Select(i => Child<UILabel>(skate.transform, "L" + i)).ToArray();
		skate.DOTS = Enumerable.Range(0, 4).Select(i => Child<UILabel>(skate.transform, "D" + i)).ToArray();
		foreach (UILabel l in skate.SKATE.Concat(skate.DOTS)) l.gameObject.AddComponent<TweenColor>();
		return skate;
	}

	static int Count(string line)
	{
		return Host.Log().Count(l => l == line);
	}

	// ---- achievements

	static AchievementManager.ChallengeBasedAchievement Achievement(string name, params ChallengesPanel[] challenges)
	{
		AchievementManager.ChallengeBasedAchievement a = new AchievementManager.ChallengeBasedAchievement();
		a.name = name;
		a.challenges = challenges;
		return a;
	}

	static AchievementManager Achievements(params AchievementManager.ChallengeBasedAchievement[] list)
	{
		GameObject go = new GameObject("Achievements");
		go.SetActive(false);
		AchievementManager manager = go.AddComponent<AchievementManager>();
		manager.challengeBasedAchievements = list;
		go.SetActive(true);
		return manager;
	}

	[Fact]
	public void ChallengeAndCounterAchievements()
	{
		ChallengesPanel[] c = Enumerable.Range(0, 3).Select(i => Make<ChallengesPanel>("Challenge" + i)).ToArray();
		Achievements(Achievement("Noob", c[0], c[1]), Achievement("Grom", c[1], c[2]), Achievement("No such one", c[2]), Achievement("", c[0]));
		Host.Tick();

		c[0].isCompleted = true;
		Assert.Empty(Prime31.PlayGameServices.unlockedAchievements);
		Assert.Equal(1, Count("Error: Null or empty achievement name!"));
		c[1].isCompleted = true;
		c[2].isCompleted = true;
		Assert.Equal(1, Count("Error: Achievement not found!"));
		for (int i = 0; i < 20; i++) EventManager.OnPurchaseBoard();

		Assert.Equal(new[] { "ACHIEVEMENT_ID_NOOB", "ACHIEVEMENT_ID_GROM", "ACHIEVEMENT_ID_DECK_COLLECTOR" }, Prime31.PlayGameServices.unlockedAchievements);
	}

	[Fact]
	public void CountersFireOnceAtTheirThreshold()
	{
		Achievements();
		for (int i = 0; i < 25; i++) EventManager.OnPurchaseBoard();
		for (int i = 0; i < 500; i++) EventManager.OnRunCopied();
		for (int i = 0; i < 999; i++) EventManager.OnTrickAction(new AerialTrick("030001040000"));
		EventManager.OnTrickAction(new AerialTrick("030001000000"));
		Assert.DoesNotContain("ACHIEVEMENT_ID_MASTER_OF_TRES", Prime31.PlayGameServices.unlockedAchievements);
		EventManager.OnTrickAction(new AerialTrick("030001040000"));
		EventManager.OnTrickAction(new AerialTrick("030001040000"));
		PlayerManager.stars = 95;
		EventManager.OnStarsEarned(5);
		PlayerManager.stars = 105;
		EventManager.OnStarsEarned(10);
		PlayerManager.stars = 115;
		EventManager.OnStarsEarned(10);

		foreach (string name in new[] { "Deck Collector", "Copy Cat 200", "Copy Cat 500", "Master of Tres", "Get Bucks" })
			Assert.Equal(1, Host.Log().Count(l => l.StartsWith("Firing Achievement:" + name + " ")));
		Assert.Equal(500, PlayerPrefs.GetInt("EventCounter_RunsCopied200"));
		Assert.Equal(1001, PlayerPrefs.GetInt("EventCounter_TreFlips"));
	}

	// ---- activity feed

	static ActivityFeedManager Feed()
	{
		GameObject go = new GameObject("Feed");
		go.SetActive(false);
		ActivityFeedManager feed = go.AddComponent<ActivityFeedManager>();
		feed.table = Child<UITable>(go.transform, "Table");
		feed.tableTransform = feed.table.transform;
		ActivityFeedItem item;
		feed.feedItem = Prefab(out item, 80);
		feed.notificationBubbleLabel = Child<UILabel>(go.transform, "Bubble");
		feed.notificationBubbleFSM = feed.notificationBubbleLabel.gameObject.AddComponent<PlayMakerFSM>();
		Transform pages = Child<Transform>(go.transform, "Pages");
		feed.pageButtons = Enumerable.Range(0, 5).Select(i => Child<CheckBoxTweenSprite>(pages, "Page" + i)).ToArray();
		foreach (CheckBoxTweenSprite page in feed.pageButtons) page.tweener = page.gameObject.AddComponent<TweenColor>();
		go.SetActive(true);
		Host.Tick();
		return feed;
	}

	static void Post(string name, ActivityFeedItemType type)
	{
		ActivityFeedItemSerializable item = new ActivityFeedItemSerializable();
		item.name = name;
		item.byLine = "by " + name;
		item.itemType = type;
		item.timeMade = name.Length;
		item.targetChallenge = "challenge " + name;
		EventManager.OnActivityFeedAction(item);
	}

	static string Names(ActivityFeedManager feed)
	{
		Assert.Equal(feed.serializableItemList, feed.itemList.Select(g => g.GetComponent<ActivityFeedItem>().serializableItem));
		return string.Join(" ", feed.serializableItemList.Select(i => i.name + (i.hasBeenSeen ? "'" : "")));
	}

	[Fact]
	public void ActivityFeed()
	{
		ActivityFeedManager feed = Feed();
		Assert.Equal("OnNoNotifications", feed.notificationBubbleFSM.Fsm.sentEvents.Last());
		Post("p1", ActivityFeedItemType.passive);
		Post("a1", ActivityFeedItemType.active);
		Post("p2", ActivityFeedItemType.passive);
		feed.SetAllItemsAsSeen();
		Assert.Equal("1", feed.notificationBubbleLabel.text);
		for (int i = 3; i <= 16; i++) Post("p" + i, ActivityFeedItemType.passive);
		Host.Tick();

		string expected = "p2' p3 p4 p5 p6 p7 p8 p9 p10 p11 p12 p13 p14 p15 p16 a1'";
		Assert.Equal(expected, Names(feed));
		Assert.Equal("15", feed.notificationBubbleLabel.text);
		Assert.Equal("OnNotificationReceived", feed.notificationBubbleFSM.Fsm.sentEvents.Last());
		Assert.Equal(new[] { "016", "015", "001" }, feed.itemList.Select(g => g.name).Where((n, i) => i < 2 || i == 15));
		Assert.Equal(0f, feed.itemList[15].transform.localPosition.y);
		Assert.Equal(-80f, feed.itemList[14].transform.localPosition.y);

		Host.Reset();
		feed = Feed();
		Assert.Equal(expected, Names(feed));
		Assert.Equal("by p16", feed.itemList[14].GetComponent<ActivityFeedItem>().byLine);
		feed.GoToTargetMenuPage(MenuPage.M41);
		Assert.Equal(new[] { false, false, true, false, false }, feed.pageButtons.Select(b => b.isActive));
	}

	[Fact]
	public void FeedKeepsPassiveItemsAheadOfActiveOnes()
	{
		ActivityFeedManager feed = Feed();
		Post("a1", ActivityFeedItemType.active);
		Post("p1", ActivityFeedItemType.passive);
		Post("a2", ActivityFeedItemType.active);
		Post("p2", ActivityFeedItemType.passive);
		Assert.Equal("p1 p2 a1 a2", Names(feed));
		Assert.Equal(new[] { "004", "003", "002", "001" }, feed.itemList.Select(g => g.name));
	}

	// ---- pass and play

	static UIM41Manager PassNPlay(int maxPlayers)
	{
		GameObject go = new GameObject("M41");
		UIM41Manager m41 = go.AddComponent<UIM41Manager>();
		m41.maxPlayers = maxPlayers;
		m41.addPlayerButton = Child<Transform>(go.transform, "Add");
		m41.endMatchButton = Child<Transform>(go.transform, "End", false);
		m41.table = Child<UITable>(go.transform, "Contents");
		m41.scrollPanelContents = m41.table.transform;
		m41.playerPanelScriptArray = new List<PassNPlayPlayerPanel>();
		PassNPlayPlayerPanel panel;
		m41.playerPanelPrefab = Prefab(out panel, 90);
		panel.nameLabel = Child<UILabel>(panel.transform, "Name");
		panel.UIButtonMessageScript = panel.gameObject.AddComponent<UIButtonMessage>();
		panel.UIButtonScript = panel.gameObject.AddComponent<UIButton>();
		panel.playerSkateLabel = Skate(panel.transform);
		panel.disclosureRevealButton = Child<Transform>(panel.transform, "Reveal").gameObject;
		panel.winnerText = Child<Transform>(panel.transform, "Winner", false);
		panel.loserText = Child<Transform>(panel.transform, "Loser", false);
		m41.Initialize();
		return m41;
	}

	static int[] Letters(UIM41Manager m41)
	{
		return m41.playerPanelScriptArray.Select(p => p.skateLetters).ToArray();
	}

	/// <summary>The skater and the managers a set or copy run talks to.</summary>
	static GameManager Game(UIM41Manager m41)
	{
		PlayerController pc = Make<PlayerController>();
		pc.boardTransform = Child<Transform>(pc.transform, "Board");
		pc.mainCameraTransform = Child<Transform>(pc.transform, "Camera");
		pc.leftShoeMeshTransform = Child<Transform>(pc.transform, "LeftShoe");
		pc.rightShoeMeshTransform = Child<Transform>(pc.transform, "RightShoe");
		pc.resetManager = Make<ResetManager>();
		RunManager runs = Make<RunManager>();
		runs.cubeSplinePos = Child<Transform>(runs.transform, "Cube");
		runs.parseErrorSlayer = Make<ParseErrorSlayer>();
		Run run;
		runs.parseErrorSlayer.runObjectPrefab = Prefab(out run);
		run._objectRecorders = Enumerable.Range(0, 4).Select(i => Child<ObjectRecorder>(run.transform, "Path" + i)).ToArray();
		run._objectRecorders[0].gameObject.tag = "SkateboardPath";
		run._touchRecorder = Child<TouchRecorder>(run.transform, "Touches");
		run._playerEventRecorder = Child<PlayerEventRecorder>(run.transform, "Events");
		MeshRenderer spline;
		run.superSplinePrefab = Prefab(out spline);
		spline.gameObject.AddComponent<Spline>();
		TrickZoneTrigger zone;
		run.trickSymbol3DPrefab = Prefab(out zone);
		run.splinePelletPrefab = Host.Prefab("Pellet");
		if (UIManager.Instance == null) MakeUIManager();
		TrickListManager tricks = Make<TrickListManager>();
		tricks.trickIconFSM = new PlayMakerFSM[0];
		tricks._trickList = new List<Trick>();
		PlayerManager.tutorialComplete = 1;
		GameManager game = Make<GameManager>();
		game.uiM41Manager = m41;
		Host.Tick();
		return game;
	}

	/// <summary>A tap on a row, then a line on the board: a jump, a trick and a landing.</summary>
	static void Turn(Component row, string trickId)
	{
		row.SendMessage("OnClick");
		Transform board = PlayerController.Instance.boardTransform;
		for (int f = 0; f < 30; f++)
		{
			board.position += new Vector3(0.1f, 0, 0);
			if (f == 5) EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.jump, board.position, 0));
			if (f == 10) EventManager.OnRunAction(new AerialTrick(trickId));
			if (f == 29) EventManager.OnRunAction(new RunEvent(RunEvent.PlayerAction.land, board.position, 0));
			Host.Tick();
		}
	}

	[Fact]
	public void PassAndPlay()
	{
		UIM41Manager m41 = PassNPlay(3);
		m41.AddNewPlayer();
		m41.AddNewPlayer();
		Achievements();
		Game(m41);
		Assert.Equal(3, m41.noOfPlayers);
		Assert.Equal("Player 3", m41.playerPanelScriptArray[2].nameLabel.text);
		Assert.Equal("0003PassNPlayPlayerPanel(Clone)", m41.playerPanelScriptArray[2].name);

		Turn(m41.playerPanelScriptArray[0], "030001040000");
		Assert.True(m41.matchStarted);
		Assert.False(RunManager.Instance.isRecording);
		Assert.Contains("PNP:GameStarted:NoPlayers:3", GameAnalyticsSDK.GameAnalytics.designEvents);
		Turn(m41.playerPanelScriptArray[1], "030001040000");
		Turn(m41.playerPanelScriptArray[2], "030001000000");
		Assert.Equal(new[] { 0, 0, 1 }, Letters(m41));
		Assert.Equal(1, PlayerPrefs.GetInt("EventCounter_RunsCopied200"));
		Turn(m41.playerPanelScriptArray[0], "030001000000");
		Turn(m41.playerPanelScriptArray[1], "030001040000");
		Assert.Equal(new[] { 0, 1, 1 }, Letters(m41));
		Assert.Equal(2, m41._currentPlayerNo);
	}

	[Fact]
	public void FailedCopiesSpellLettersAndAFailedSetPassesTheSetter()
	{
		UIM41Manager m41 = PassNPlay(3);
		m41.AddNewPlayer();
		m41.StartMatch();
		m41.PlayerSucceedRun();
		m41.PlayerFailRun();
		m41.PlayerSucceedRun();
		Assert.Equal(new[] { 0, 1, 0 }, Letters(m41));
		Assert.True(m41.isCurrentPlayerSetting);
		m41.PlayerFailRun();
		Assert.Equal(new[] { 0, 1, 0 }, Letters(m41));
		Assert.Equal(1, m41._playerSettingTrick);
		Assert.Equal(1, m41._currentPlayerNo);
		Assert.True(m41.playerPanelScriptArray[1].UIButtonScript.enabled);
		Assert.False(m41.playerPanelScriptArray[0].UIButtonScript.enabled);

		m41.EndMatch();
		Host.Tick();
		Assert.Equal(new[] { 0, 0 }, Letters(m41));
		Assert.False(m41.matchStarted);
		Assert.True(m41.isCurrentPlayerSetting);
	}

	[Fact]
	public void KnockedOutPlayersAreSkippedAndTheLastOneLeftWins()
	{
		UIM41Manager m41 = PassNPlay(3);
		m41.AddNewPlayer();
		m41.StartMatch();
		m41.playerPanelScriptArray[1].skateLetters = 4;
		m41.playerPanelScriptArray[2].skateLetters = 4;
		m41.PlayerSucceedRun();
		m41.PlayerFailRun();
		Assert.True(m41.playerPanelScriptArray[1].loserText.gameObject.activeSelf);
		Assert.Equal(2, m41._currentPlayerNo);
		m41.PlayerFailRun();
		Assert.True(m41.playerPanelScriptArray[0].winnerText.gameObject.activeSelf);
		Assert.Equal(0, m41._currentPlayerNo);
	}

	// ---- online matches and friends

	static Player P(string id, string name, int letters = 0, bool hasRun = false)
	{
		return new Player { objectId = id, name = name, numOfLettersSpelledOut = letters, hasMadeTheRun = hasRun };
	}

	static Match NewMatch(string id, State state, string setterId, params Player[] players)
	{
		Match m = new Match { objectId = id, gameName = "game " + id, matchDescription = state, idOfPlayerSettingTheTrick = setterId };
		m.players.AddRange(players);
		return m;
	}

	static UserProfile Friend(string id, string alias, float elo)
	{
		return new UserProfile { objectId = id, userAlias = alias, eloRank = elo };
	}

	static UIM40Manager Matches()
	{
		UIManager ui = MakeUIManager();
		ui.activityView = Child<Transform>(ui.transform, "ActivityView", false).gameObject;
		ui.M50Manager = Make<UIM50Manager>();
		UIM40Manager m40 = Make<UIM40Manager>();
		m40.table = Child<UITable>(m40.transform, "Contents");
		m40.scrollPanelContents = m40.table.transform;
		m40.matchPanels = new List<MatchPanel>();
		InvitationToPlayPanel invitation;
		m40.invitationToPlayPanelPrefab = Prefab(out invitation);
		invitation.opponentNameLabel = Child<UILabel>(invitation.transform, "Name");
		WaitingForOpponentToAcceptPanel waiting;
		m40.waitingForOpponentToAcceptPanelPrefab = Prefab(out waiting);
		waiting.mainTextLabel = Child<UILabel>(waiting.transform, "Main");
		waiting.subTextLabel = Child<UILabel>(waiting.transform, "Sub");
		TwoPlayerGamePanel two;
		m40.twoPlayerMatchPanelPrefab = Prefab(out two, 120);
		two.revealButtonSprite = Child<UISprite>(two.transform, "Reveal");
		two.playerNameLabel = Child<UILabel>(two.transform, "PlayerName");
		two.opponentNameLabel = Child<UILabel>(two.transform, "OpponentName");
		two.playerWinText = Child<Transform>(two.transform, "PlayerWin", false);
		two.playerLoseText = Child<Transform>(two.transform, "PlayerLose", false);
		two.opponentWinText = Child<Transform>(two.transform, "OpponentWin", false);
		two.opponentLoseText = Child<Transform>(two.transform, "OpponentLose", false);
		two.closeButton = Child<Transform>(two.transform, "Close", false);
		two.playerSkateLabel = Skate(two.transform);
		two.opponentSkateLabel = Skate(two.transform);

		UIM42Manager m42 = Make<UIM42Manager>();
		m40.uiM42Manager = m42;
		m42.uiM40Manager = m40;
		m42.table = Child<UITable>(m42.transform, "Contents");
		m42.scrollPanelContents = m42.table.transform;
		m42.draggablePanel = m42.gameObject.AddComponent<UIScrollView>();
		m42.friendPanels = new List<FriendWithGamePanel>();
		FriendWithGamePanel friend;
		m42.friendWithGamePanelPrefab = Prefab(out friend, 60);
		friend.activeBackground = Child<Transform>(friend.transform, "Active");
		friend.inactiveBackground = Child<Transform>(friend.transform, "Inactive", false);
		friend.SPRNode = Child<Transform>(friend.transform, "SPR");
		friend.nameLabel = Child<UILabel>(friend.transform, "Name");
		friend.eloScoreLabel = Child<UILabel>(friend.transform, "Elo");
		friend.dragPanelContents = friend.gameObject.AddComponent<UIDragScrollView>();
		return m40;
	}

	static bool[] InMatch(UIM42Manager m42)
	{
		return m42.friendPanels.Select(f => f.inactiveBackground.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void OnlineMatchesAndFriends()
	{
		UIM40Manager m40 = Matches();
		UIM42Manager m42 = m40.uiM42Manager;
		m42.RefreshFriendsPanels(new[] { Friend("ann", "Ann", 1523.6f), Friend("bob", "Bob", 1200), Friend("cat", "Cat", 990), Friend("dan", "Dan", 1000) });
		List<Match> matches = new List<Match> {
			NewMatch("m1", State.BeenInvitedAndPendingDecision, "ann", P("ann", "Ann"), P("", "Me")),
			NewMatch("m2", State.AcceptedInvitation, "", P("", "Me"), P("dan", "Dan")),
			NewMatch("m3", State.WaitingForOpponentAcceptance, "", P("", "Me"), P("bob", "Bob")),
			NewMatch("m4", State.Started, "cat", P("cat", "Cat", 3, true), P("", "Me", 4)),
			NewMatch("m5", State.Started, "", P("", "Me", 5, true), P("eve", "Eve", 2)),
		};
		m40.RefreshMatchPanels(matches);
		Host.Tick();

		Assert.Equal(new[] { 0f, -100f, -200f, -320f }, m40.matchPanels.Select(p => p.transform.localPosition.y));
		Assert.Equal("GAME M1", ((InvitationToPlayPanel)m40.matchPanels[0]).opponentNameLabel.text);
		Assert.Equal("BOB", ((WaitingForOpponentToAcceptPanel)m40.matchPanels[1]).mainTextLabel.text);
		TwoPlayerGamePanel copy = (TwoPlayerGamePanel)m40.matchPanels[2];
		Assert.Equal("ME", copy.playerNameLabel.text);
		Assert.Equal(3, copy.opponentLettersSpelledOut);
		Assert.True(copy.revealButtonSprite.enabled);
		TwoPlayerGamePanel lost = (TwoPlayerGamePanel)m40.matchPanels[3];
		Assert.True(lost.playerLoseText.gameObject.activeSelf && lost.opponentWinText.gameObject.activeSelf && lost.closeButton.gameObject.activeSelf);
		Assert.False(lost.playerWinText.gameObject.activeSelf);
		Assert.Equal(new[] { "ANN", "BOB", "CAT", "DAN" }, m42.friendPanels.Select(f => f.nameLabel.text));
		Assert.Equal("1524", m42.friendPanels[0].eloScoreLabel.text);
		Assert.False(m42.friendPanels[0].SPRNode.gameObject.activeSelf);
		Assert.Equal(new[] { true, true, true, false }, InMatch(m42));

		lost.SendMessage("OnClick");
		Assert.True(UIManager.Instance.activityView.activeSelf);

		m40.matchPanels.Add(Make<InvitationToPlayPanel>());
		m40.RefreshMatchPanels(matches.GetRange(2, 3));
		Host.Tick();
		Assert.Equal(3, m40.scrollPanelContents.childCount);
		Assert.Equal(new[] { false, true, true, false }, InMatch(m42));

		// A set and a failed copy, each submitted with its match.
		Game(null);
		Make<CloudManager>();
		Parse.ParseServer.Reset();
		new Parse.ParseUser { Username = "me", Password = "pw" }.SignUpAsync().Wait();
		m40.RefreshMatchPanels(new List<Match> { NewMatch("m6", State.Started, "", P("", "Me"), P("bob", "Bob")), matches[3] });
		Host.Tick();
		Turn(m40.matchPanels[0], "030001040000");
		Turn(m40.matchPanels[1], "030001000000");
		List<Parse.ParseObject> runs = null;
		for (int i = 0; i < 500 && (runs == null || runs.Count < 2); i++, System.Threading.Thread.Sleep(1), Host.Tick())
			runs = Parse.ParseObject.GetQuery("Run").FindAsync().Result.ToList();
		Assert.Equal(new[] { true, false }, runs.Select(r => (bool)r["wasSuccessful"]).OrderBy(b => !b));
		Assert.Equal(1L, runs[0]["noOfTricks"]);
	}

	[Fact]
	public void FriendsAreStillFoundPastAMatchPanelWithNoMatch()
	{
		UIM40Manager m40 = Matches();
		m40.matchPanels.Add(Make<InvitationToPlayPanel>());
		m40.matchPanels.Add(Make<InvitationToPlayPanel>());
		m40.matchPanels[1].match = NewMatch("m1", State.Started, "", P("", "Me"), P("bob", "Bob"));
		m40.uiM42Manager.RefreshFriendsPanels(new[] { Friend("ann", "Ann", 1), Friend("bob", "Bob", 2) });
		Assert.Equal(new[] { false, true }, InMatch(m40.uiM42Manager));
		Assert.Equal(2, Count("Error: IsFriendCurrentlyInGame error!"));
	}

	[Fact]
	public void TheSetterPlaysFirstAndTheOthersOnceTheTrickIsSet()
	{
		Match m = NewMatch("m", State.Started, "ann", P("ann", "Ann"), P("bob", "Bob"), P("cat", "Cat"));
		Assert.True(m.isPlayersTurn("ann"));
		Assert.False(m.isPlayersTurn("bob"));
		m.playerSettingTheTrick().hasMadeTheRun = true;
		Assert.False(m.isPlayersTurn("ann"));
		Assert.True(m.isPlayersTurn("cat"));
		Assert.Equal("Bob", m.nameForThisPlayerID("bob"));
		Assert.Equal(string.Empty, m.nameForThisPlayerID("zed"));
		Assert.Null(m.getPlayerWithID("zed"));
	}
}
