using System;
using UnityEngine;
using Xunit;

/// <summary>Quality tiers and screen layout, and the small scene components beside them.</summary>
public class QualityTests : EngineTest, IDisposable
{
	readonly int screenWidth = Host.screenWidth, screenHeight = Host.screenHeight;
	readonly float dpi = Host.dpi;
	readonly string[] levels = Host.levels;
	QualityManager quality;
	PlayerController player;
	Shader spec = new Shader(), noSpec = new Shader(), envShader = new Shader();
	Light envLight;
	MeshRenderer planeMesh;

	/// <summary>The device and level list are the host's, shared with other tests.</summary>
	public void Dispose()
	{
		Host.screenWidth = screenWidth;
		Host.screenHeight = screenHeight;
		Host.dpi = dpi;
		Host.levels = levels;
	}

	static T Under<T>(Transform parent) where T : Component
	{
		T c = new GameObject(typeof(T).Name).AddComponent<T>();
		c.transform.parent = parent;
		return c;
	}

	static UIPanel Panel() { return Make<UIPanel>(); }

	/// <summary>A device, and a level with its environment, player, gear to load and menus.</summary>
	void MakeScene(int width, int height, float dpi, int cores, int ram, int vram)
	{
		Host.screenWidth = width;
		Host.screenHeight = height;
		Host.dpi = dpi;
		SystemInfo.processorCount = cores;
		SystemInfo.systemMemorySize = ram;
		SystemInfo.graphicsMemorySize = vram;
		Make<DHScreen>();
		Make<SetAndroidRes>();

		GameObject environment = new GameObject("environment") { tag = "Environment" };
		Under<MeshRenderer>(environment.transform).materials = new[] { new Material { shader = envShader } };
		envLight = Under<Light>(environment.transform);
		InfinityPlane plane = Under<InfinityPlane>(environment.transform);
		plane.lowQualMaterial = new Material();
		planeMesh = Under<MeshRenderer>(plane.transform);

		player = Make<PlayerController>();
		player.tag = "PlayerController";
		player.boardBlobShadow = new GameObject("boardShadow");
		Under<Projector>(player.boardBlobShadow.transform);
		player.boardBlobShadow.SetActive(false);
		player.leftShoeBlobShadow = Make<Projector>().gameObject;
		player.rightShoeBlobShadow = Make<Projector>().gameObject;
		AssetManager assets = Make<AssetManager>();
		GameObject board = Host.Prefab("board");
		board.AddComponent<MeshRenderer>().materials = new[] { new Material { shader = spec } };
		assets.gear = new[] { board };
		assets.gearParent = player.transform;

		quality = Make<QualityManager>();
		quality.marmosetShadWithSpec = spec;
		quality.marmosetShadNoSpec = noSpec;
		quality.LODHigh = 600;
		quality.LODMed = 300;
		quality.LODLow = 100;
		quality.UIRootScript = Make<UIRoot>();
		quality.blurRootScript = Make<UIRoot>();
		quality.skateScreenSizeRef = Make<UISprite>();
		quality.menuScreenSizeRef = Make<UISprite>();
		quality.vignette = Make<UISprite>();
		quality.blurPlaneMenuForeground = Make<UITexture>();
		quality.blurUnderlay_16_9 = Make<UITexture>().gameObject;
		quality.blurUnderlay_4_3 = Make<UITexture>().gameObject;
		quality.blurUnderlay_3_2 = Make<UITexture>().gameObject;
		quality.leaderboardScrollPanel = Panel();
		quality.m1MenuPanel = Panel();
		quality.m12MenuPanel = Panel();
		quality.m3MenuPanel = Panel();
		quality.m4MenuPanel = Panel();
		quality.m41MenuPanel = Panel();
		quality.m42MenuPanel = Panel();
	}

	[Fact]
	public void QualityAndScreen()
	{
		Host.levels = new[] { "Tutorial_Final" };
		MakeScene(720, 1280, 320, 2, 1000, 64);
		Rigidbody body = Make<Rigidbody>();
		body.gameObject.AddComponent<SetInertiaTensor>();
		body.gameObject.AddComponent<SetFrameRate>().rate = 30;
		body.gameObject.AddComponent<SceneComponentMemTest>();
		Host.Tick();
		Assert.Contains("xxx before width:720 height:1280", Host.Log());
		Assert.Equal(1280, DHScreen.Instance.height);
		Assert.True(AndroidResolutionSingleton.Instance.isAndroidPhone);
		Assert.Equal(float.PositiveInfinity, body.maxAngularVelocity);
		Assert.Equal(0.000416666f, body.inertiaTensor.y);
		Assert.Equal(30, Application.targetFrameRate);

		quality.SetQualityLevelAndScreenSize();
		Assert.True(quality.isSlowDevice);
		Assert.Equal(0, QualitySettings.qualityLevel);
		Assert.Equal(600, Shader.globalMaximumLOD);
		Assert.Equal(100, envShader.maximumLOD);
		Assert.False(envLight.enabled);
		Assert.Equal(0xF4 / 255f, RenderSettings.ambientLight.r);
		Assert.False(player.leftShoeBlobShadow.GetComponent<Projector>().enabled);
		Assert.False(player.boardBlobShadow.GetComponentsInChildren<Projector>(true)[0].enabled);
		Assert.False(player.boardBlobShadow.activeSelf);
		Assert.Same(planeMesh.material, GameObject.FindWithTag("Environment").GetComponentInChildren<InfinityPlane>().lowQualMaterial);

		// The phone's layout: 1136 high, as wide as the screen's shape asks.
		Assert.Equal(1136, quality.UIRootScript.manualHeight);
		Assert.Equal(641, quality.skateScreenSizeRef.width);
		Assert.Equal(646, quality.vignette.width);
		Assert.Equal(-160f / 1136, quality.blurPlaneMenuForeground.uvRect.y);
		Vector4 menu = quality.m1MenuPanel.baseClipRegion;
		Assert.Equal(new[] { 0f, -568 + 446, 300, 244 }, new[] { menu.x, menu.y, menu.z, menu.w });
		Assert.Equal(-414, quality.leaderboardScrollPanel.baseClipRegion.y);

		// The gear's spec goes once the gear has loaded.
		Host.Tick();
		Assert.Same(noSpec, player.GetComponentsInChildren<MeshRenderer>()[0].materials[0].shader);
	}

	[Theory]
	[InlineData(9, 0, 0, 4)]
	[InlineData(8, 0, 0, 3)]
	[InlineData(4, 1024, 95, 3)]
	[InlineData(4, 1024, 94, 0)]
	public void TierThresholds(int cores, int ram, int vram, int level)
	{
		MakeScene(1080, 1920, 480, cores, ram, vram);
		Host.Tick();
		quality.SetQualityLevelAndScreenSize();
		Assert.Equal(level, QualitySettings.qualityLevel);
		Assert.Equal(level == 0, quality.isSlowDevice);
		Assert.Equal(level == 0 ? 100 : level == 3 ? 300 : 600, envShader.maximumLOD);
	}

	[Theory]
	[InlineData(1000, 1400, "3_2")]
	[InlineData(1000, 1500, "4_3")]
	[InlineData(1000, 1600, "16_9")]
	public void AspectBands(int width, int height, string band)
	{
		MakeScene(width, height, 132, 8, 3000, 256);
		Host.Tick();
		quality.SetQualityLevelAndScreenSize();
		Assert.Equal(new[] { band == "16_9", band == "4_3", band == "3_2" },
			new[] { quality.blurUnderlay_16_9.activeSelf, quality.blurUnderlay_4_3.activeSelf, quality.blurUnderlay_3_2.activeSelf });
		Assert.Equal(1536, quality.blurUnderlay_4_3.GetComponent<UITexture>().height);
		Assert.Equal((int)((float)width / height * 1536), quality.blurUnderlay_4_3.GetComponent<UITexture>().width);
	}

	[Fact]
	public void InfinityPlaneWrapsThePlayerBack()
	{
		InfinityPlane plane = Make<InfinityPlane>();
		plane.playAreaSize = 100;
		Host.Tick();
		Rigidbody player = Make<Rigidbody>();
		player.tag = "Player";
		player.transform.position = new Vector3(101, 2, -101);
		// Each side comes in by the area's size.
		Host.Tick();
		Assert.Equal(new Vector3(1, 2, -1), player.transform.position);
		player.transform.position = new Vector3(-101, 2, 101);
		Host.Tick();
		Assert.Equal(new Vector3(-1, 2, 1), player.transform.position);
		player.transform.position = new Vector3(-50, 2, 50);
		Host.Tick();
		Assert.Equal(new Vector3(-50, 2, 50), player.transform.position);
	}
}
