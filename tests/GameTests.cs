/*
 * xUnit tests that load the game's scenes through SceneManager, step them with Engine.Frame or
 * Program.Wait, then check component fields, renderer visibility, UI text, saved PlayerPrefs or
 * captured console output. xUnit builds a new GameTests for each test, so the constructor runs
 * first every time: it sets PLAYERPREFS to a file in the temp folder, clears the prefs and calls
 * Program.Register before any scene loads.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One class, since the engine's state is shared: the tests run one at a time.
public class GameTests
{
	/// <summary>
	/// Prefs are cleared before Program.Register on every run, so car, rim and paint keys written
	/// by one test never reach the next.
	/// </summary>
	public GameTests() {
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "GameTests.txt"));
		PlayerPrefs.DeleteAll();
		Program.Register();
	}

	/// <summary>
	/// Console.Out is restored only when the action returns normally, since there is no try/finally
	/// around it.
	/// </summary>
	static string Printed(Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		action();
		Console.SetOut(console);
		return printed.ToString();
	}

	/// <summary>
	/// The cast goes through object because C# has no direct cast from UnityEngine.Object to an
	/// unconstrained T.
	/// </summary>
	static T Find<T>() => (T)(object)Object.FindObjectOfType(typeof(T));

	/// <summary>
	/// One frame runs after the menu loads, so its components have started before tests read
	/// spawnedCar, the wheels or the UI text.
	/// </summary>
	static CarSpawner Garage() {
		SceneManager.LoadScene("menu");
		Engine.Frame();
		return Find<CarSpawner>();
	}

	/// <summary>
	/// Takes a hierarchy path such as Car1(Clone)/WheelRR/Wheels/wheel2; if no object matches,
	/// GameObject.Find returns null and this throws.
	/// </summary>
	static bool Shown(string wheel) => GameObject.Find(wheel).GetComponent<Renderer>().enabled;

	[Fact]
	public void BootOpensTheMenuKeepingTheAds() {
		// The regex needs the three words in this order, with any text, newlines included, between
		// them.
		string printed = Printed(() => { SceneManager.LoadScene("start"); Engine.Frame(); });
		Assert.Matches("activated(.|\n)*loaded(.|\n)*cached", printed);
		GoogleAdsTest ads = Find<GoogleAdsTest>();
		// After half a second the menu must be active and the same GoogleAdsTest must still exist,
		// so the ads object outlives the scene change; it is then destroyed so later tests start
		// without it.
		Program.Wait(0.5f);
		Assert.Equal("menu", SceneManager.activeScene);
		Assert.Same(ads, Find<GoogleAdsTest>());
		Object.Destroy(ads.gameObject);
	}

	[Fact]
	public void InterstitialShownOnlyOnceLoaded() {
		GoogleAdsTest ads = new GameObject("Ads").AddComponent<GoogleAdsTest>();
		// Before RequestInterstitial, showing must print nothing at all.
		Assert.Equal("", Printed(ads.ShowInterstitial));
		ads.RequestInterstitial();
		Assert.Contains("interstitial shown", Printed(ads.ShowInterstitial));
		Object.Destroy(ads.gameObject);
	}

	[Fact]
	public void GarageOpensOnTheSavedCarAndPaint() {
		// CARINDEX is global, while the rim, colour and metal keys are prefixed with the car
		// index, here 1.
		PlayerPrefs.SetInt("CARINDEX", 1);
		PlayerPrefs.SetInt("1_RIMINDEX", 2);
		PlayerPrefs.SetInt("1_CARCOLOR", 4);
		PlayerPrefs.SetFloat("1_CARCOLOR_METAL", 0.7f);
		CarSpawner spawner = Garage();
		Assert.Equal(spawner.paintColors[4].color, spawner.cars[1].carColor.color);
		Assert.Equal(0.7f, spawner.cars[1].carColor.GetFloat("_Metallic"));
		Assert.Equal(spawner.paintColors[3].color, spawner.rimMaterials[2].color);
		Assert.True(Shown("Car1(Clone)/WheelRR/Wheels/wheel2"));
		Assert.False(spawner.spawnedCar.GetComponent<SoundController>().enabled);
	}

	[Fact]
	public void NextCarSwapsTheCarAndWheels() {
		CarSpawner spawner = Garage();
		Transform first = spawner.spawnedCar;
		// Unity's == treats a destroyed object as null, so the first car is checked with == rather
		// than Assert.Null.
		GameObject.Find("CarSpawner").SendMessage("NextCar");
		Assert.True(first == null);
		Assert.Equal(spawner.paintColors[2].color, spawner.cars[1].carColor.color);
		Assert.Equal("20000", Find<MainMenuGUI>().carPriceText.text);
		Engine.Frame();
		Assert.True(Shown("Car1(Clone)/WheelFL/Wheels/wheel0"));
	}

	[Fact]
	public void OnlyCarZeroAndPurchasedCarsAreSaved() {
		CarSpawner spawner = Garage();
		spawner.NextCar();
		// Car 1 is neither car 0 nor marked purchased, so moving to it must not write CARINDEX.
		Assert.False(PlayerPrefs.HasKey("CARINDEX"));
		PlayerPrefs.SetInt("2_PURCHASED", 1);
		spawner.NextCar();
		spawner.NextCar();
		Assert.Equal(2, PlayerPrefs.GetInt("CARINDEX"));
		Assert.Equal("Owned", Find<MainMenuGUI>().carPriceText.text);
		spawner.PreviousCar();
		spawner.PreviousCar();
		spawner.PreviousCar();
		Assert.Equal(0, PlayerPrefs.GetInt("CARINDEX") + spawner.carIndex);
	}

	[Fact]
	public void RimsSwapWithinBothEnds() {
		// The key names car 0 and rim 1, and its value 2 is why rimMaterials[1] must later carry
		// paintColors[2].
		PlayerPrefs.SetInt("0_1_RIMCOLOR", 2);
		CarSpawner spawner = Garage();
		MainMenuGUI gui = Find<MainMenuGUI>();
		spawner.PreviousRim();
		spawner.NextRim();
		// Only the chosen rim's mesh stays rendered on a wheel.
		Assert.False(Shown("WheelFR/Wheels/wheel0"));
		Assert.True(Shown("WheelFR/Wheels/wheel1"));
		Assert.Equal("2000 Buy Rim", gui.rimPriceText.text + " " + gui.purchaseRimText.text);
		Assert.Equal(spawner.paintColors[2].color, spawner.rimMaterials[1].color);
		spawner.NextRim();
		spawner.NextRim();
		// Rim 1 plus two NextRim calls gives 2, not 3, so the upper end holds.
		Assert.Equal(2, spawner.rimIndex);
		spawner.PreviousRim();
		spawner.PreviousRim();
		Assert.Equal("Equipped", gui.purchaseRimText.text);
	}

	[Fact]
	public void PaintPriceFollowsGlossAndMetal() {
		CarSpawner spawner = Garage();
		Text price = Find<MainMenuGUI>().paintPriceText;
		GameObject.Find("CarSpawner").SendMessage("PaintCar", 4);
		Assert.Equal(spawner.paintColors[4].color, spawner.cars[0].carColor.color);
		// 18000 drops by 3000 when gloss is switched and by a further 10000 when metal is
		// switched.
		Assert.Equal("18000", price.text);
		spawner.SwitchGlossy();
		Assert.Equal("15000", price.text);
		spawner.SwitchMetallic();
		Assert.Equal("5000", price.text);
		// On the rim target one gloss switch reads 8000, and the colour chosen earlier is on
		// rimMaterials[0].
		spawner.SwitchPaintTarget();
		spawner.SwitchGlossy();
		Assert.Equal("8000", price.text);
		Assert.Equal(spawner.paintColors[4].color, spawner.rimMaterials[0].color);
	}

	[Fact]
	public void PaintTargetSwitchesCameraAndLabel() {
		CarSpawner spawner = Garage();
		MainMenuGUI gui = Find<MainMenuGUI>();
		spawner.SwitchPaintTarget();
		// Each switch flips paintCar: false gives camera 3 and "Car Paint", true gives camera 2
		// and "Rim Paint".
		Assert.True(!spawner.paintCar && gui.cameras[3].enabled && gui.paintTargetText.text == "Car Paint");
		spawner.SwitchPaintTarget();
		Assert.True(spawner.paintCar && gui.cameras[2].enabled && gui.paintTargetText.text == "Rim Paint");
	}

	[Fact]
	public void SwatchesTakeThePaintColoursKeepingTheirAlpha() {
		CarSpawner spawner = Garage();
		spawner.PaintColorButtons();
		Color expected = spawner.paintColors[3].color;
		// Only alpha is set to 0.5, so the swatch's other channels must equal the paint colour.
		expected.a = 0.5f;
		Assert.Equal(expected, GameObject.Find("Color3").GetComponent<Image>().color);
	}

	[Fact]
	public void SlowMotionZoneFollowsTriggers() {
		SceneManager.LoadScene("race");
		ColliderScript zone = Find<ColliderScript>();
		// SendMessage calls the trigger callbacks with no collider, so no physics contact is
		// needed.
		zone.gameObject.SendMessage("OnTriggerEnter");
		Assert.True(zone.slowMotion);
		zone.gameObject.SendMessage("OnTriggerExit");
		Assert.False(zone.slowMotion);
	}

	[Fact]
	public void ScorePanelFindsALateScorePlace() {
		SceneManager.LoadScene("race");
		Object.Destroy(GameObject.Find("SCOREPLACE"));
		FollowScore score = Find<FollowScore>();
		// With no SCOREPLACE the canvas stays at the origin; once one exists, the next frame lifts
		// it 2 units above, (1,2,3) becoming (1,4,3).
		Engine.Frame();
		Assert.Equal(new Vector3(), score.canvas.transform.position);
		new GameObject("SCOREPLACE").transform.position = new Vector3(1, 2, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(1, 4, 3), score.canvas.transform.position);
		Assert.Equal(score.camera.transform.rotation, score.canvas.transform.rotation);
	}

	[Fact]
	public void MapSettingsMoveTheCarCamera() {
		SceneManager.LoadScene("race");
		Engine.Frame();
		Transform camera = Find<CarCameras>().transform;
		Assert.Equal(new Vector3(0, 3, -6), camera.position);
		Assert.Equal(Quaternion.Euler(15, 0, 0), camera.rotation);
		Object.Destroy(camera.gameObject);
		// With the CarCameras object destroyed, a lone ModifyCameraSettings must leave carCameras
		// null.
		ModifyCameraSettings alone = new GameObject("MapCamera").AddComponent<ModifyCameraSettings>();
		Engine.Frame();
		Assert.Null(alone.carCameras);
	}

	[Fact]
	public void TestSpawnCopiesItsCar() {
		SceneManager.LoadScene("race");
		Engine.Frame();
		Transform copy = GameObject.Find("SpawnCar(Clone)").transform;
		// The SpawnCar clone must stand at (5,0,0), turned 90 degrees about the vertical axis.
		Assert.Equal(new Vector3(5, 0, 0), copy.position);
		Assert.Equal(Quaternion.Euler(0, 90, 0), copy.rotation);
	}
}
