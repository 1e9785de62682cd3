// The start: boots the game on the stand-ins as a phone would. The host's part only: the device,
// the objects the level's scene would hold, the level load, the frames; the game does the rest.
using System;
using System.IO;
using Parse;
using UnityEngine;

static class Program
{
	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static GameObject RowPrefab()
	{
		GameObject prefab = Host.Prefab("Row");
		LeaderBoardItem item = prefab.AddComponent<LeaderBoardItem>();
		item.destroyOnRefresh = true;
		item.nameLabel = Child("Name", prefab.transform).AddComponent<UILabel>();
		item.scoreLabel = Child("Score", prefab.transform).AddComponent<UILabel>();
		item.placeLabel = Child("Place", prefab.transform).AddComponent<UILabel>();
		return prefab;
	}

	/// <summary>The other players the game's server knows.</summary>
	static void ServerPlayer(string name, string alias, double eloRank)
	{
		ParseUser user = new ParseUser { Username = name, Password = name };
		user["userAlias"] = alias;
		user["eloRank"] = eloRank;
		user["profilePictureURL"] = string.Empty;
		user["gcId"] = string.Empty;
		user.SignUpAsync().Wait();
		ParseUser.LogOut();
	}

	static int Main()
	{
		Host.platform = RuntimePlatform.Android;
		Host.screenWidth = 1136;
		Host.screenHeight = 640;
		Host.dpi = 326;
		Host.dataPath = Path.Combine(Path.GetTempPath(), "skate-example");
		Host.levels = new[] { "Boot", "Berrics_Final" };
		ServerPlayer("amy", "Amy", 1350);
		ServerPlayer("bob", "Bob", 1180);
		ServerPlayer("cat", "Cat", 1502);

		// The boot scene's managers; CloudManager keeps their root across the level load.
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<CloudManager>();
		managers.AddComponent<PlayerManager>();
		managers.AddComponent<SaveItemManager>();
		LoadingScreenManager loading = managers.AddComponent<LoadingScreenManager>();
		Application.LoadLevel("Berrics_Final");
		Host.Tick();

		// What the level's scene holds for the cloud: the skater, the runs, housekeeping, the UI.
		PlayerController player = new GameObject("Player").AddComponent<PlayerController>();
		player.boardTransform = Child("Board", player.transform).transform;
		player.mainCameraTransform = Child("Camera", player.transform).transform;
		player.leftShoeMeshTransform = Child("LeftShoe", player.transform).transform;
		player.rightShoeMeshTransform = Child("RightShoe", player.transform).transform;
		new GameObject("Runs").AddComponent<RunManager>().cubeSplinePos = new GameObject("Cube").transform;
		new GameObject("HouseKeeping").AddComponent<HouseKeeping>();
		UIManager ui = new GameObject("UI").AddComponent<UIManager>();
		ui.M50Manager = Child("M50", ui.transform).AddComponent<UIM50Manager>();
		LeaderBoardManager board = Child("LeaderBoard", ui.transform).AddComponent<LeaderBoardManager>();
		board.table = Child("Table", board.transform).AddComponent<UITable>();
		board.leaderBoardItemPrefab = RowPrefab();
		board.userItemPrefab = RowPrefab();
		ui.leaderBoardManager = board;

		int frames = 0;
		for (; frames < 3000 && loading.isLoadingNewLevel; frames++)
		{
			Host.Tick();
			System.Threading.Thread.Sleep(1);
		}
		Host.Tick();

		Console.WriteLine();
		Console.WriteLine(loading.isLoadingNewLevel ? "Still loading after " + frames + " frames." : "Loaded in " + frames + " frames (" + Time.time.ToString("0.00") + " s).");
		Console.WriteLine("Leaderboard:");
		foreach (LeaderBoardItem row in board.GetComponentsInChildren<LeaderBoardItem>())
			Console.WriteLine("  " + row.placeLabel.text + "\t" + row.nameLabel.text + "\t" + row.scoreLabel.text);
		return loading.isLoadingNewLevel ? 1 : 0;
	}
}
