/*
 * Tests the menu and showroom scripts: tips that fade once their action is done, menu buttons that
 * open or close windows and log events, the rotating showroom tractor and the terrain chooser.
 * Scenes are built from bare objects and messages such as OnClick are sent directly. Console
 * output is captured to read the logged events and opened links.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTests
{
	/// <summary>
	/// Each type gets a child holding a label and an arrow, so types, labels and arrows stay in
	/// step by index.
	/// </summary>
	static TipText Tips(params string[] types)
	{
		Engine.Clear();
		TipText tips = new GameObject("Tips").AddComponent<TipText>();
		tips.types = new List<string>(types);
		tips.labels = new List<UILabel>();
		tips.arrows = new List<UISprite>();
		foreach (string type in types)
		{
			GameObject tip = Level.Child(tips.gameObject, type, Vector3.zero);
			tips.labels.Add(tip.AddComponent<UILabel>());
			tips.arrows.Add(tip.AddComponent<UISprite>());
		}
		return tips;
	}

	[Fact]
	public void Tips_EachFadesOnceItsActionIsDoneThenTheScriptStops()
	{
		TipText tips = Tips("accelerator", "steering", "timed");
		UILabel steering = tips.labels[1];
		GameManager.Instance.accelerating = true;
		// With accelerating set, the accelerator tip is still listed at 2.9 seconds but gone by 4.
		// Removal shifts all three lists together, so the steering label moves to index 0.
		Level.Run(2.9f);
		Assert.Equal(3, tips.types.Count);
		Level.Run(1.1f);
		Assert.Equal(new string[] { "steering", "timed" }, tips.types);
		Assert.Same(steering, tips.labels[0]);
		// Holding a while a SteerLeft is present counts as steering. The timed tip goes on its
		// own, and once no tips are left the component disables itself.
		Input.SetKey("a", true);
		new GameObject("Left").AddComponent<SteerLeft>();
		Level.Run(1.1f);
		Assert.Equal(new string[] { "timed" }, tips.types);
		Level.Run(2f);
		Assert.Empty(tips.types);
		Assert.False(tips.enabled);
	}

	[Fact]
	public void Tips_AllFadeAfterVictory()
	{
		TipText tips = Tips("break", "gearbox");
		GameManager game = GameManager.Instance;
		Level.Run(0.1f);
		// Pushing the victory state clears every tip within a second, whatever its action.
		game.stateManager.PushState(game.gameStates.victory);
		Level.Run(1f);
		Assert.Empty(tips.types);
	}

	static GameObject Window(string name)
	{
		// Each window test starts from a cleared scene with a GoogleAnalytics component present.
		Engine.Clear();
		new GameObject("Analytics").AddComponent<GoogleAnalytics>();
		return new GameObject(name);
	}

	[Fact]
	public void MenuButtons_NextOpensTheNextWindowAndClosesThisOne()
	{
		GameObject window = Window("WindowMain");
		ButtonNext button = Level.Child(window, "Next", Vector3.zero).AddComponent<ButtonNext>();
		button.parentWindow = window;
		button.nextWindow = new GameObject("WindowNext");
		// A click creates a copy of the next window, named with (Clone), and destroys the parent.
		// Unity's equality reports a destroyed object as null.
		button.gameObject.SendMessage("OnClick");
		Assert.NotNull(GameObject.Find("WindowNext(Clone)"));
		Assert.True(window == null);
	}

	[Fact]
	public void MenuButtons_PreCloseWindowResumesPlay()
	{
		GameObject window = Window("WindowPreClose");
		window.AddComponent<ButtonNext>().parentWindow = window;
		// With a window named WindowPreClose and no next window, a click logs the resume event and
		// banner state, sets time scale from 0 back to 1 and destroys the window.
		Time.timeScale = 0;
		string log = Host.Output(() => window.SendMessage("OnClick"));
		Assert.Contains("event: Backpage button click / No (Resume)", log);
		Assert.Contains("banner hidden: False", log);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(window == null);
	}

	[Fact]
	public void MenuButtons_RateMeAsksOnceThenLogsOpensStoreAndCloses()
	{
		GameObject window = Window("WindowRate");
		ButtonRateMe button = window.AddComponent<ButtonRateMe>();
		button.parentWindow = window;
		button.spriteTextOne = Level.Child(window, "One", Vector3.zero).AddComponent<UISprite>();
		button.spriteTextTwo = Level.Child(window, "Two", Vector3.zero).AddComponent<UISprite>();
		// After one frame only the first sprite shows. The first click logs nothing and swaps the
		// sprites. The second logs the rate event, opens the store link and destroys the window.
		Engine.Frame(Level.Step);
		Assert.False(button.spriteTextTwo.gameObject.activeSelf);
		Assert.Equal("", Host.Output(() => window.SendMessage("OnClick")));
		Assert.False(button.spriteTextOne.gameObject.activeSelf);
		Assert.True(button.spriteTextTwo.gameObject.activeSelf);
		string log = Host.Output(() => window.SendMessage("OnClick"));
		Assert.Contains("event: Rate Screen / Yes", log);
		Assert.Contains("open: market://details?id=", log);
		Assert.True(window == null);
	}

	[Fact]
	public void MenuButtons_RateMeWithoutSpritesLogsTheBackpageEvent()
	{
		GameObject window = Window("WindowRate");
		window.AddComponent<ButtonRateMe>();
		Engine.Frame(Level.Step);
		// Without sprites, the first click's output is not captured. The second click logs the
		// backpage rate event.
		window.SendMessage("OnClick");
		Assert.Contains("event: Backpage button click / Rate (Open store)", Host.Output(() => window.SendMessage("OnClick")));
	}

	[Fact]
	public void Showroom_TurnsAndDressesInTheChosenColour()
	{
		Engine.Clear();
		// Colour 1 puts materialSet_2 on materials 0 and 2 only and leaves material 1 alone. One
		// second of turning gives 57.3°, which is one radian.
		GameManager.Instance.vehicleColor = 1;
		RotatingTractor tractor = new GameObject("Tractor").AddComponent<RotatingTractor>();
		tractor.chasisRenderer = tractor.gameObject.AddComponent<Renderer>();
		tractor.chasisRenderer.materials = new Material[] { new Material(), new Material(), new Material() };
		tractor.materialSet_2 = new Texture();
		Level.Run(1f);
		Assert.Same(tractor.materialSet_2, tractor.chasisRenderer.materials[0].mainTexture);
		Assert.Same(tractor.materialSet_2, tractor.chasisRenderer.materials[2].mainTexture);
		Assert.Null(tractor.chasisRenderer.materials[1].mainTexture);
		Assert.Equal(57.3f, tractor.transform.localEulerAngles.y, 1);
	}

	static GameObject[] Terrains(bool withSetter)
	{
		Engine.Clear();
		if (withSetter)
		{
			GameObject setter = new GameObject("Setter");
			setter.tag = "TERRAINSETTER";
			setter.AddComponent<TerrainSetter>().id = 2;
		}
		GameObject master = new GameObject("Terrains");
		// The parent starts inactive so its terrains are set before the TerrainMaster is switched
		// on. T0 is switched off first so the no-setter case shows it being turned back on.
		master.SetActive(false);
		GameObject[] terrains = { new GameObject("T0"), new GameObject("T1"), new GameObject("T2") };
		master.AddComponent<TerrainMaster>().terrains = terrains;
		terrains[0].SetActive(false);
		master.SetActive(true);
		return terrains;
	}

	[Fact]
	public void TerrainChoice_OnlyTheSettersTerrainIsOnAndTheSetterGoes()
	{
		// A setter with id 2 leaves only T2 on and is itself removed.
		GameObject[] terrains = Terrains(true);
		Assert.False(terrains[0].activeSelf);
		Assert.False(terrains[1].activeSelf);
		Assert.True(terrains[2].activeSelf);
		Assert.Null(GameObject.FindWithTag("TERRAINSETTER"));
	}

	[Fact]
	public void TerrainChoice_WithoutSetterTerrainZero()
	{
		Assert.True(Terrains(false)[0].activeSelf);
	}
}
