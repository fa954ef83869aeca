// The engine's part: builds the scenes, runs frames, turns typed lines into clicks, prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each input line is one command, followed by one frame and a printout; a blank line just runs
	/// a frame. "wait 0.5" runs frames for that many seconds, "load menu" switches scene, and
	/// anything else is "Object.Method" with an optional integer, for example
	/// "MainMenuGUI.setCameraIndex 2".
	/// </summary>
	public static void Main() {
		Register();
		SceneManager.LoadScene("start");
		// Starting from an empty line makes the first pass run a frame, so Start methods fire and
		// the start scene prints before any input is read; ReadLine gives null at end of input,
		// which ends the loop.
		for (string line = ""; line != null; line = Console.ReadLine()) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) { }
			else if (words[0] == "wait") Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "load") SceneManager.LoadScene(words[1]);
			else Send(words[0].Split('.'), words.Length > 1 ? int.Parse(words[1]) : null);
			Engine.Frame();
			Print();
		}
	}

	public static void Register() {
		SceneManager.builders["start"] = () => {
			Make("Ads").AddComponent<GoogleAdsTest>();
			Make("Start").AddComponent<StartScript>();
		};
		SceneManager.builders["menu"] = BuildMenu;
		SceneManager.builders["race"] = BuildRace;
	}

	public static void Wait(float seconds) {
		// Frames of the default 0.02 seconds run until Engine.time passes the end, so "wait 0.1"
		// runs about five frames, and Main then runs one more.
		for (float end = Engine.time + seconds; Engine.time < end;) Engine.Frame();
	}

	/// <summary>
	/// The object is found by GameObject.Find, so a name or the end of a path works. The message
	/// goes to every script on it. An unknown object, or a command without exactly one dot, only
	/// prints "unknown".
	/// </summary>
	static void Send(string[] command, object value) {
		GameObject target = GameObject.Find(command[0]);
		if (target == null || command.Length != 2) Console.WriteLine("unknown: " + string.Join(".", command));
		else target.SendMessage(command[1], value);
	}

	static GameObject Make(string name, GameObject parent = null) {
		GameObject made = new GameObject(name);
		if (parent != null) made.transform.SetParent(parent.transform);
		return made;
	}

	static Text Label(string name) => Make(name).AddComponent<Text>();

	/// <summary>
	/// Five paint colors and three rim materials are shared by all cars. rimPrices has one price
	/// per rim, since MainMenuGUI indexes it by rimIndex. Color0 to Color4 are half-transparent
	/// white images, one per color.
	/// </summary>
	static void BuildMenu() {
		Color[] colors = { new Color(1, 1, 1), new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 0, 0), new Color(1, 1, 0) };
		Material[] rims = Enumerable.Range(0, 3).Select(i => new Material("Rim" + i)).ToArray();
		CarSpawner spawner = Make("CarSpawner").AddComponent<CarSpawner>();
		spawner.rimCount = rims.Length;
		spawner.rimMaterials = rims;
		spawner.paintColors = colors.Select(c => new CarSpawner.PaintColors { color = c }).ToArray();
		spawner.cars = Enumerable.Range(0, 3).Select(i => Car(i, rims)).ToArray();
		MainMenuGUI gui = Make("MainMenuGUI").AddComponent<MainMenuGUI>();
		gui.carPriceText = Label("CarPrice");
		gui.rimPriceText = Label("RimPrice");
		gui.purchaseRimText = Label("PurchaseRim");
		gui.paintPriceText = Label("PaintPrice");
		gui.paintTargetText = Label("PaintTarget");
		gui.paintTargetText.text = "Rim Paint";
		gui.cameras = Enumerable.Range(0, 4).Select(i => Make("Camera" + i).AddComponent<Camera>()).ToArray();
		// Without this call all four cameras start enabled and each prints "camera on".
		gui.setCameraIndex(0);
		gui.rimPrices = new[] { 0, 2000, 4000 };
		for (int i = 0; i < colors.Length; i++) {
			Make("Color" + i).AddComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		}
	}

	/// <summary>
	/// Each car gets four wheels, each holding a Wheels object with one disabled renderer per rim,
	/// so a path reads like Car1/WheelFL/Wheels/wheel2. The price is 20000 times the index: Car0
	/// costs 0, Car1 20000 and Car2 40000.
	/// </summary>
	static CarSpawner.Cars Car(int index, Material[] rims) {
		GameObject car = Make("Car" + index);
		Renderer body = car.AddComponent<Renderer>();
		body.material = new Material(car.name);
		car.AddComponent<SoundController>();
		foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }) {
			GameObject wheels = Make("Wheels", Make(wheel, car));
			for (int i = 0; i < rims.Length; i++) {
				Renderer rim = Make("wheel" + i, wheels).AddComponent<Renderer>();
				rim.material = rims[i];
				rim.enabled = false;
			}
		}
		// AsPrefab takes the car and its wheels out of the scene, so Find and Print see only
		// copies made from model.
		return new CarSpawner.Cars { name = car.name, model = car.AsPrefab().transform, carColor = body.material,
			price = 20000 * index, colorIndex = index + 1, rimColorIndex = 3 };
	}

	static void BuildRace() {
		Make("SCOREPLACE").transform.position = new Vector3(0, 1, 20);
		CarCameras carCameras = Make("CarCamera").AddComponent<CarCameras>();
		carCameras.target = Make("Car").transform;
		FollowScore score = Make("ScorePanel").AddComponent<FollowScore>();
		score.canvas = Make("Canvas");
		score.camera = carCameras.gameObject;
		score.y = 2;
		ModifyCameraSettings settings = Make("MapCamera").AddComponent<ModifyCameraSettings>();
		settings.height = 1;
		settings.rotation = 5;
		Make("SlowZone").AddComponent<ColliderScript>();
		TestSpawn spawn = Make("TestSpawn").AddComponent<TestSpawn>();
		spawn.transform.position = new Vector3(5, 0, 0);
		spawn.transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject car = Make("SpawnCar");
		car.AddComponent<Renderer>().material = new Material(car.name);
		spawn.car = car.AsPrefab().transform;
	}

	/// <summary>
	/// Components print in scene order. Only texts, images, enabled cameras and renderers, the slow
	/// zone, the car camera and the score panel show. A renderer's place is printed only when it
	/// has no parent.
	/// </summary>
	static void Print() {
		Console.WriteLine("== scene " + SceneManager.activeScene);
		foreach (Component c in Engine.Components()) {
			string at = c.gameObject.path + ": ";
			switch (c) {
				case Text t: Console.WriteLine(at + t.text); break;
				case Image i: Console.WriteLine(at + i.color); break;
				case Camera camera when camera.enabled: Console.WriteLine(at + "camera on"); break;
				case Renderer r when r.enabled:
					Console.WriteLine(at + r.material.color + " gloss " + r.material.GetFloat("_Glossiness")
						+ " metal " + r.material.GetFloat("_Metallic") + (c.transform.parent == null ? " " + Place(c.transform) : ""));
					break;
				case ColliderScript zone: Console.WriteLine(at + "slow motion " + zone.slowMotion); break;
				case CarCameras: Console.WriteLine(at + Place(c.transform)); break;
				case FollowScore panel: Console.WriteLine(at + "panel " + Place(panel.canvas.transform)); break;
			}
		}
	}

	static string Place(Transform t) => "at " + t.position + " turned " + t.rotation;
}
