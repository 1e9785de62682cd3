using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WidgetTests : UiTest
{
	class Receiver : MonoBehaviour
	{
		public int clicks;
		void OnClick() { clicks++; }
	}

	static bool Blinking(UILabel label) => label.GetComponent<TweenColor>().enabled;

	static UILabel[] BlinkingLabels(SKATELabel parent, int count)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			UILabel label = Child<UILabel>(parent, "Label" + i);
			TweenColor blink = label.gameObject.AddComponent<TweenColor>();
			blink.enabled = false;
			blink.style = UITweener.Style.PingPong;
			blink.to = Color.red;
			return label;
		}).ToArray();
	}

	[Fact]
	public void WidgetSKATELabel()
	{
		SKATELabel skate = Make<SKATELabel>();
		skate.colorLight = Color.white;
		skate.colorDark = Color.blue;
		skate.SKATE = BlinkingLabels(skate, 5);
		skate.DOTS = BlinkingLabels(skate, 4);
		Host.Tick();
		skate.SetSKATELetters(3, true);
		Assert.Equal(new[] { true, true, true, false, false }, skate.SKATE.Select(l => l.color.Equals(Color.white)));
		Assert.Equal(new[] { true, true, false, false }, skate.DOTS.Select(l => l.color.Equals(Color.white)));
		Assert.Equal(new[] { false, false, true, false }, skate.DOTS.Select(Blinking));
		Host.Tick(30);
		Assert.Equal(0.5f, skate.DOTS[2].color.g, 2);
		Host.Tick(45);
		Assert.Equal(0.25f, skate.DOTS[2].color.g, 2);
		skate.SetSKATELetters(0, true);
		Assert.True(Blinking(skate.SKATE[0]));
		Assert.DoesNotContain(true, skate.DOTS.Select(Blinking));
		skate.SetSKATELetters(5, false);
		Assert.All(skate.SKATE.Concat(skate.DOTS), l => Assert.Equal(Color.white, l.color));
	}

	[Fact]
	public void WidgetGearTabBalance()
	{
		PlayerManager.stars = 10;
		GameObject go = new GameObject("GearTab");
		go.SetActive(false);
		GearTabBalance tab = go.AddComponent<GearTabBalance>();
		tab.starAlphaTweener = Child<UISprite>(tab, "Star").gameObject.AddComponent<TweenAlpha>();
		tab.savingsLabel = Child<UILabel>(tab, "Savings");
		tab.savingsAlphaTweener = tab.savingsLabel.gameObject.AddComponent<TweenAlpha>();
		tab.starAlphaTweener.from = tab.savingsAlphaTweener.from = 0;
		go.SetActive(true);
		Host.Tick();
		Assert.Equal(1, tab.savingsLabel.alpha);
		tab.StartCountDown(3);
		Assert.Equal("12", tab.savingsLabel.text);
		Assert.Equal(0, tab.savingsLabel.alpha);
		Host.Tick(30);
		Assert.Equal(0.5f, tab.savingsLabel.alpha, 2);
		tab.NextCountDownStep();
		Assert.Equal("11", tab.savingsLabel.text);
		tab.NextCountDownStep();
		tab.NextCountDownStep();
		Assert.Equal("10", tab.savingsLabel.text);
		Host.Tick(61);
		Assert.Equal(1, tab.starAlphaTweener.GetComponent<UISprite>().alpha);
	}

	static KenBurnsPanel Panel(string name, UIAtlas atlas, bool starting)
	{
		UISprite image = Make<UISprite>(name);
		UISprite blur = Make<UISprite>(name + "Blur");
		foreach (UISprite sprite in new[] { image, blur })
		{
			sprite.atlas = atlas;
			sprite.spriteName = sprite.name;
			atlas.spriteList.Add(new UISpriteData { name = sprite.name, width = 1, height = 1 });
			TweenAlpha fade = sprite.gameObject.AddComponent<TweenAlpha>();
			fade.enabled = false;
			fade.to = 0;
		}
		KenBurnsPanel panel = image.gameObject.AddComponent<KenBurnsPanel>();
		panel.blurSprite = blur;
		panel.isStartingPanel = starting;
		return panel;
	}

	[Fact]
	public void WidgetKenBurnsPanel()
	{
		UIAtlas atlas = Make<UIAtlas>();
		KenBurnsPanel first = Panel("First", atlas, true);
		KenBurnsPanel second = Panel("Second", atlas, false);
		first.nextPanel = second;
		second.nextPanel = first;
		Host.Tick(60);
		Assert.False(second.gameObject.activeSelf);
		Assert.InRange(atlas.GetSprite("First").width, 448, 640);
		Assert.InRange(atlas.GetSprite("First").y, 81f, 102f);
		for (int i = 0; i < 600 && !second.gameObject.activeSelf; i++) Host.Tick();
		Assert.Equal(1, first.imageSprite.depth);
		Assert.True(first._tweenAlpha.enabled);
		for (int i = 0; i < 120 && first.gameObject.activeSelf; i++) Host.Tick();
		Assert.False(first.blurSprite.gameObject.activeSelf);
		Assert.Equal(0, first.imageSprite.depth);
		Assert.Equal(1, first.imageSprite.alpha);
		Assert.Equal(0, atlas.GetSprite("First").x);
	}

	[Fact]
	public void WidgetCameraFader()
	{
		ScreenWipe wipe = Make<ScreenWipe>();
		wipe.enabled = false;
		CameraFader fader = Make<CameraFader>();
		fader.screenWipe = wipe;
		fader.camera1 = Make<Camera>("Game");
		fader.camera2 = Make<Camera>("Menu");
		fader.tweenerTimeReference = Make<TweenAlpha>();
		fader.tweenerTimeReference.enabled = false;
		fader.tweenerTimeReference.duration = 0.5f;
		Host.Tick();
		fader.FadeOut();
		Host.Tick(10);
		fader.FadeIn();
		Assert.True(wipe.enabled);
		Host.Tick(35);
		Assert.Equal("False True", fader.camera1.enabled + " " + fader.camera2.enabled);
		fader.FadeIn();
		Host.Tick(35);
		Assert.Equal("True False", fader.camera1.enabled + " " + fader.camera2.enabled);
		fader.enabled = false;
		Assert.False(wipe.enabled);
	}

	[Fact]
	public void WidgetDeactivateAfterTween()
	{
		Make<DHTools>();
		DeactivateAfterTween hider = Make<UISprite>().gameObject.AddComponent<DeactivateAfterTween>();
		hider.tweener = hider.gameObject.AddComponent<TweenAlpha>();
		hider.tweener.to = 0;
		hider.tweener.eventReceiver = hider.gameObject;
		hider.tweener.callWhenFinished = "OnTweenFinished";
		for (int i = 0; i < 100 && hider.tweener.enabled; i++) Host.Tick();
		Assert.True(hider.gameObject.activeSelf);
		Host.Tick();
		Assert.False(hider.gameObject.activeSelf);
		hider.gameObject.SetActive(true);
		hider.tweener.Play(false);
		Host.Tick(70);
		Assert.True(hider.gameObject.activeSelf);
		Assert.Equal(1, hider.tweener.value);
	}

	[Fact]
	public void WidgetDelayedNGUIAction()
	{
		Receiver target = Make<Receiver>();
		DelayedNGUIAction delayed = Make<DelayedNGUIAction>();
		delayed.target = target.gameObject;
		delayed.delay = 0.5f;
		Host.Tick();
		delayed.SendMessage("OnClick");
		Host.Tick(20);
		delayed.SendMessage("OnPress");
		Host.Tick(25);
		Assert.Equal(0, target.clicks);
		Host.Tick(10);
		Assert.Equal(1, target.clicks);
		Host.Tick(60);
		Assert.Equal(1, target.clicks);
	}

	[Fact]
	public void WidgetBodyRotSlider()
	{
		DHScreen screen = Make<DHScreen>();
		screen.width = 640;
		screen.height = 1136;
		Make<QualityManager>();
		Make<PlayerController>().bodySpinCatchDamp = 6;
		BodyRotSlider bar = Make<BodyRotSlider>();
		bar.uiRoot = Make<UIRoot>();
		bar.uiRoot.manualHeight = 1136;
		bar.slider = Make<UISlider>();
		bar.controllerThumb = Child<UISprite>(bar, "Thumb").transform;
		bar.UpdateBodyRotSlider(-190);
		Assert.Equal(-190, bar.controllerThumb.localPosition.x);
		bar.SetScreenPos(new Vector2(Screen.width / 2f, Screen.height / 2f));
		Assert.Equal(new Vector3(190, -568, 0), bar.transform.localPosition);
		bar.SetScreenPos(new Vector2(0, Screen.height));
		Assert.Equal(new Vector3(190 - QualityManager.Instance.newScreenWidth / 2f, -180, 0), bar.transform.localPosition);
		Host.Tick();
		bar.LerpBodyRotSlider(0);
		Assert.Equal(0.45f, bar.slider.sliderValue, 3);
		bar.UpdateBodyRotSlider(10);
		Assert.False(bar.gameObject.activeSelf);
		bar.UpdateBodyRotSlider(400);
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal(new Vector3(-1, 1, 1), bar.transform.localScale);
	}

	[Fact]
	public void WidgetScrollGridsView()
	{
		GameObject gridPrefab = Host.Prefab("Grid");
		UIGrid grid = gridPrefab.AddComponent<UIGrid>();
		grid.maxPerLine = 2;
		grid.cellWidth = 100;
		grid.cellHeight = 50;
		GameObject itemPrefab = Host.Prefab("Item");
		itemPrefab.AddComponent<UISprite>();
		GameObject view = null;
		ScrollGridsView View(int width)
		{
			view = new GameObject("View");
			view.SetActive(false);
			view.AddComponent<UIPanel>().SetRect(0, 0, width, 200);
			ScrollGridsView scroll = view.AddComponent<ScrollGridsView>();
			scroll.m_pGridPrefab = gridPrefab;
			scroll.m_pItemPrefab = itemPrefab;
			scroll.m_iGridItemsCount = 6;
			scroll.m_iGridCreateTreshold = 50;
			view.SetActive(true);
			return scroll;
		}
		View(400).Show(20);
		Host.Tick();
		Func<string> grids = () => string.Join(" ", view.GetComponentsInChildren<UIGrid>().Select(g => g.name + "@" + g.transform.localPosition.x + "/" + g.GetComponentsInChildren<UISprite>().Length));
		Assert.Equal("Grid 0@0/6 Grid 1@300/6", grids());
		Assert.Equal(new Vector3(100, -100, 0), view.GetComponentsInChildren<UISprite>()[5].transform.localPosition);
		for (int x = 300; x <= 900; x += 300)
		{
			view.transform.localPosition = new Vector3(-x, 0, 0);
			Host.Tick();
		}
		Assert.Equal("Grid 2@600/6 Grid 3@900/2", grids());

		// A view wider than two grids asks for grids on both sides in one pass.
		View(600).Show(60);
		for (int x = 0; x <= 1650; x += 150)
		{
			view.transform.localPosition = new Vector3(-x, 0, 0);
			Host.Tick();
		}
		Assert.Equal("Grid 6@1800/6 Grid 7@2100/6", grids());
	}

	[Fact]
	public void WidgetScrollingList()
	{
		GameObject list = new GameObject("List");
		list.SetActive(false);
		list.AddComponent<UIScrollView>();
		list.AddComponent<ScrollingList>();
		list.transform.localPosition = new Vector3(0, -300, 0);
		list.SetActive(true);
		Host.Tick();
		Assert.Equal(Vector3.zero, list.transform.localPosition);
	}

	[Fact]
	public void WidgetPanoramaSlider()
	{
		UIAnchor anchor = Make<UIAnchor>();
		anchor.relativeOffset = new Vector2(0.5f, 0.2f);
		anchor.gameObject.AddComponent<PanoramaSlider>();
		Host.Tick(3);
		Assert.Equal(0.55f, anchor.relativeOffset.x, 3);
		Assert.Equal(0.2f, anchor.relativeOffset.y);
	}

	[Fact]
	public void WidgetPanoramaCameraSpinner()
	{
		PanoramaCameraSpinner spinner = Make<PanoramaCameraSpinner>();
		Input.gyro.attitude = Quaternion.Euler(0, 90, 0);
		Host.Tick();
		Input.gyro.attitude = Quaternion.identity;
		Assert.Equal(90, spinner.transform.eulerAngles.y, 3);
		Assert.Equal(spinner.transform.eulerAngles.ToString(), Host.Log().Last());
	}

	[Fact]
	public void WidgetBoardItemUI()
	{
		UIAtlas atlas = Make<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "Baker_Logo", width = 120, height = 40 });
		BoardItemUI item = Make<BoardItemUI>();
		foreach (FieldInfo f in typeof(BoardItemUI).GetFields().Where(f => typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(UIButton)))
		{
			GameObject part = new GameObject(f.Name);
			part.transform.parent = item.transform;
			Component c = part.AddComponent(f.FieldType);
			if (c is UISprite) ((UISprite)c).atlas = atlas;
			f.SetValue(item, c);
		}
		item.boardPurchaseButton.gameObject.AddComponent<Collider>();
		item.priceItems = new GameObject("PriceItems");
		item.boardLogo = BoardBrand.baker;
		item.wheelLogo = WheelBrand.pig;
		item.gripLogo = GripBrand.none;
		item.boardModel = "PRO";
		item.boardDescription = "8.0";
		item.boardPrice = 250;
		Assert.Equal(40, item.boardLogoSprite.height);
		Assert.Equal("PIG WHEELS PRO 8.0 250", item.wheelBrand + " " + item.modelFullText + " " + item.boardPriceLabelLerped.text);
		Assert.False(item.gripLogoSprite.enabled);
		item.isAffordable = false;
		Assert.False(item.boardPurchaseButton.GetComponent<Collider>().enabled);
		Assert.Equal(UIButtonColor.State.Disabled, item.boardPurchaseButton.state);
		item.isPurchased = true;
		Assert.False(item.boardPurchaseButton.gameObject.activeSelf);
		Assert.Equal("", item.boardPriceLabel.text);
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => item.boardLogo = (BoardBrand)99);
		Assert.Equal(BoardBrand.baker, item.boardLogo);
	}

	[Fact]
	public void WidgetMainMenuButton()
	{
		GameObject go = new GameObject("Button");
		go.SetActive(false);
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		go.AddComponent<MainMenuButton>();
		go.SetActive(true);
		Host.SetTouches(new Touch { position = new Vector2(10, 10) });
		go.SendMessage("OnPress", true);
		Host.SetTouches(new Touch { position = new Vector2(40, 30) });
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		Assert.Equal("OnPress OnClick", string.Join(" ", fsm.Fsm.sentEvents));
		Assert.Equal("Error: click:(30.0, 20.0) (0.0, 0.0)", Host.Log().Last());
		// A mouse: no touch.
		Host.SetTouches();
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		Assert.Equal("OnPress OnClick OnPress OnClick", string.Join(" ", fsm.Fsm.sentEvents));
		Assert.False(Make<MainMenuButton>().enabled);
	}
}
