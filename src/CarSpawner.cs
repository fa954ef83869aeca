/*
 * Spawns a car model from the cars array at this object's position, restores its body and rim
 * paint from PlayerPrefs, and lets menu buttons cycle cars, rims and paint. The fields carIndex,
 * rimIndex and colorIndex are shared state: every paint method writes to the material of the
 * current car and rim, so the indices must be set before painting. Wheels are looked up by
 * hierarchy path for the current rim index, and the old rim's renderers are hidden before the
 * index changes. Price and label refreshes go to the MainMenuGUI found in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CarSpawner : MonoBehaviour
{	
	/// <summary>
	/// colorIndex and rimColorIndex are default indices into paintColors, used by PaintCarFirst and
	/// PaintRimFirst when no paint has been saved for this car or rim.
	/// </summary>
	[Serializable]
	public class Cars {
		public string name;
		public Transform model;
		public Material carColor;
		public int price;
		public bool isPurchased;
		public int stockRimIndex;
		public int colorIndex;
		public int rimColorIndex;
	}

	[Serializable]
	public class PaintColors {
		public Color color;
		public int price;
	}

	[Serializable]
	public class Maps {
		public string name;
		public string sceneName; 
		public bool unlocked;
		public int price;
	}

	/// <summary>
	/// Spawn sets this to the spawned car's SoundController, and Start then replaces it with the
	/// first one found in the scene.
	/// </summary>
	private SoundController soundController;
	private MainMenuGUI menuGui;

	public Transform spawnedCar;

	public GameObject wheelFL, wheelFR, wheelRL, wheelRR;
	public int rimCount;
	public bool metallic = true, glossy = true, paintCar = true;
	public int carIndex, rimIndex, colorIndex;
	public Cars[] cars;
	public Material[] rimMaterials;
	public PaintColors[] paintColors;
	public Maps[] maps;
	public int paintColorIndex;
	/// <summary>
	/// Gloss and metallic values last applied to the body and rim materials by the stock and Paint
	/// methods.
	/// </summary>
	public float metal, gloss, metalRim, glossRim;

	//Paint
	public GameObject colorButton;
	

	/// <summary>
	/// Spawn must run before FindWheels because the wheel objects sit under the spawned model, and
	/// Spawn calls GetRimIndex, so rimIndex is loaded before the wheels are looked up.
	/// </summary>
	void Start () {
		Spawn(GetSavedCarIndex());
		cars[GetSavedCarIndex()].isPurchased = true;
		soundController = FindObjectOfType(typeof(SoundController)) as SoundController;
		menuGui =  FindObjectOfType(typeof(MainMenuGUI)) as MainMenuGUI; 
		FindWheels ();
		WheelsOn ();
	}

	/// <summary>
	/// Needs a scene object named "Color0" up to "ColorN-1", with an Image, for each paint color;
	/// the button keeps its own alpha and takes only the RGB.
	/// </summary>
	public void PaintColorButtons() {
		for(int i = 0; i < paintColors.Length; i ++) {
			colorButton = GameObject.Find("Color" + i);
			Color color = paintColors[i].color;
			color.a = colorButton.GetComponent<Image>().color.a;
			
			colorButton.GetComponent<Image>().color = color;
		}
	}

	/// <summary>
	/// Leaving car paint selects camera 3; returning to it selects camera 2.
	/// </summary>
	public void SwitchPaintTarget() {
		if (paintCar) {
			paintCar = false;

			menuGui.setCameraIndex(3);

			menuGui.paintTargetText.text = "Car Paint";
		}
		else {
			paintCar = true;

			menuGui.setCameraIndex(2);

			menuGui.paintTargetText.text = "Rim Paint";
		}
	}

	/// <summary>
	/// Repaints at once, so the material and the paint price follow the new setting.
	/// </summary>
	public void SwitchMetallic() {
		if (metallic) {
			metallic = false;
		}
		else{
			metallic = true;
		}
		Paint ();
	}

	public void SwitchGlossy() {
		if (glossy) {
			glossy = false;
		}
		else {
			glossy = true;
		}
		Paint ();
	}

	// Update is called once per frame
	void Update () {
		// A destroyed car's wheel compares equal to null in Unity, so after a car swap the wheels
		// of the new model are found and shown here.
		if (wheelFL == null) {
			FindWheels ();
			WheelsOn ();
		}
	}

	//Gets index of the saved rim, or 0 if none
	public void GetRimIndex() {
		// For example, carIndex 2 reads the key "2_RIMINDEX".
		if (PlayerPrefs.HasKey (carIndex + "_RIMINDEX")) {
			rimIndex = PlayerPrefs.GetInt(carIndex + "_RIMINDEX");
		} else {
			rimIndex = 0;
		}
	}
	
	//Refresh an easier access to objects in hierarchy
	public void FindWheels() {
		// For rimIndex 1 the path is "WheelFL/Wheels/wheel1". GameObject.Find skips inactive
		// objects, which is why rims are hidden by disabling renderers rather than deactivating
		// them.
		wheelFL = GameObject.Find ("WheelFL/Wheels/wheel" + rimIndex);
		wheelFR = GameObject.Find ("WheelFR/Wheels/wheel" + rimIndex);
		wheelRL = GameObject.Find ("WheelRL/Wheels/wheel" + rimIndex);
		wheelRR = GameObject.Find ("WheelRR/Wheels/wheel" + rimIndex);
	}

	public void WheelsOn() {
		wheelFL.GetComponent<Renderer> ().enabled = true;
		wheelFR.GetComponent<Renderer> ().enabled = true;
		wheelRL.GetComponent<Renderer> ().enabled = true;
		wheelRR.GetComponent<Renderer> ().enabled = true;
	}

	public void WheelsOff() {
		wheelFL.GetComponent<Renderer> ().enabled = false;
		wheelFR.GetComponent<Renderer> ().enabled = false;
		wheelRL.GetComponent<Renderer> ().enabled = false;
		wheelRR.GetComponent<Renderer> ().enabled = false;
	}

	/// <summary>
	/// rimIndex stays in 0 to rimCount-1. The old rim is hidden before the index moves, because
	/// afterwards the fields would point at the new rim.
	/// </summary>
	public void NextRim(){
		if(rimIndex < rimCount-1)
		{
			WheelsOff();
			rimIndex++;
			FindWheels();
			WheelsOn();
			menuGui.RefreshRimPrice();
			menuGui.RefreshPurchaseRimText();
			PaintRimFirst ();
		}
	}

	public void PreviousRim(){
		if(rimIndex > 0)
		{
			WheelsOff();
			rimIndex--;
			FindWheels();
			WheelsOn();
			menuGui.RefreshRimPrice();
			menuGui.RefreshPurchaseRimText();
			PaintRimFirst ();
		}
	}

	public void SetCarIndex(int index) {
		carIndex = index;
	}

	//Gets the saved index
	public int GetSavedCarIndex() {
		// Also writes carIndex, which Start relies on before Spawn paints the car.
		if (PlayerPrefs.HasKey ("CARINDEX")) {
			carIndex = PlayerPrefs.GetInt("CARINDEX");
			return PlayerPrefs.GetInt ("CARINDEX");
		}
		carIndex = 0;
		return 0;
	}
	/// <summary>
	/// When a color is saved, the gloss and metal fields are left unchanged; only the material is
	/// set.
	/// </summary>
	public void PaintCarFirst() {
		if (PlayerPrefs.HasKey (carIndex + "_CARCOLOR")) {
				SpawnPaintCar(PlayerPrefs.GetInt(carIndex +"_CARCOLOR"));
				cars [carIndex].carColor.SetFloat("_Glossiness", PlayerPrefs.GetFloat(carIndex +"_CARCOLOR_GLOSS"));
				cars [carIndex].carColor.SetFloat("_Metallic", PlayerPrefs.GetFloat(carIndex +"_CARCOLOR_METAL"));
		} else {
			SpawnPaintCar (cars[carIndex].colorIndex);
			StockGlossCar();
			StockMetalCar();
		}
	}

	public void PaintRimFirst() {
		// For car 1 and rim 2 the key is "1_2_RIMCOLOR".
		if (PlayerPrefs.HasKey (carIndex + "_" + rimIndex + "_RIMCOLOR")) {
			SpawnPaintRim(PlayerPrefs.GetInt(carIndex + "_" + rimIndex + "_RIMCOLOR"));
			rimMaterials[rimIndex].SetFloat("_Glossiness", PlayerPrefs.GetFloat(carIndex + "_" + rimIndex + "_RIMCOLOR_GLOSS"));
			rimMaterials[rimIndex].SetFloat("_Metallic", PlayerPrefs.GetFloat(carIndex + "_" + rimIndex + "_RIMCOLOR_METAL"));
		} else {
			SpawnPaintRim (cars [carIndex].rimColorIndex);
			StockGlossRim ();
			StockMetalRim ();
		}
	}


	/// <summary>
	/// The parameter picks the model, but PaintCarFirst and PaintRimFirst read the carIndex field,
	/// so callers set the field first.
	/// </summary>
	public void Spawn(int carIndex) {
		
		spawnedCar = Instantiate(cars[carIndex].model, transform.position, transform.rotation) as Transform;
		soundController = spawnedCar.gameObject.GetComponent<SoundController> ();
		
		if (soundController != null) {
			soundController.enabled = false;
		}

		GetRimIndex ();

		PaintCarFirst ();
		PaintRimFirst ();
	}

	public void DestroyCurrent() {
		Destroy (spawnedCar.gameObject);
	}

	/// <summary>
	/// The purchase check runs even when already at the last car. Car 0 always counts as purchased,
	/// and the index is saved only for purchased cars.
	/// </summary>
	public void NextCar() {
		if(carIndex + 1 < cars.Length)
		{
			SetCarIndex(carIndex + 1);
			DestroyCurrent ();
			Spawn (carIndex);
		}
		if(PlayerPrefs.HasKey(carIndex.ToString() + "_PURCHASED") || carIndex == 0){
			cars[carIndex].isPurchased = true;
			SaveCarIndex();
		}
		menuGui.RefreshCarPrice ();
	}
	
	public void PreviousCar() {
		if(carIndex > 0)
		{
			SetCarIndex(carIndex - 1);
			DestroyCurrent ();
			Spawn (carIndex);
			menuGui.RefreshCarPrice ();
		}
		if(PlayerPrefs.HasKey(carIndex.ToString() + "_PURCHASED") || carIndex == 0){
			cars[carIndex].isPurchased = true;
			SaveCarIndex();
		}
		menuGui.RefreshCarPrice ();
	}
	
	public void SaveCarIndex() {
		PlayerPrefs.SetInt("CARINDEX", carIndex);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Stock finish: gloss 0.9 and metallic 0.1, matching the non-metallic branch of Paint.
	/// </summary>
	void StockGlossCar(){
		cars [carIndex].carColor.SetFloat ("_Glossiness", 0.9f);
		gloss = 0.9f;
	}
	
	void StockGlossRim(){
		rimMaterials [rimIndex].SetFloat ("_Glossiness", 0.9f);
		glossRim = 0.9f;
	}
	
	void StockMetalCar(){
		cars [carIndex].carColor.SetFloat ("_Metallic", 0.1f);
		metal = 0.1f;
	}
	
	void StockMetalRim(){
		rimMaterials [rimIndex].SetFloat ("_Metallic", 0.1f);
		metalRim = 0.1f;
	}
	

	public void SpawnPaintCar(int colorIndex) {
		cars [carIndex].carColor.color = paintColors [colorIndex].color;
	}
	
	public void SpawnPaintRim(int colorIndex) {
		rimMaterials [rimIndex].color = paintColors [colorIndex].color;
	}

	/// <summary>
	/// Price is 5000 base, plus 3000 for glossy and 10000 for metallic; glossy and metallic gives
	/// 18000, and neither gives 5000. The car and rim branches apply the same rules to different
	/// materials.
	/// </summary>
	public void Paint() {
		if (paintCar) {
			menuGui.paintPriceInt = 5000;
			cars [carIndex].carColor.color = paintColors [colorIndex].color;
			paintColorIndex = colorIndex;
			if (glossy) {
				StockGlossCar();
				menuGui.paintPriceInt += 3000;
			}
			else {
				cars [carIndex].carColor.SetFloat ("_Glossiness", 0.1f);	
				gloss = 0.1f;
			}
			
			if (metallic) {
				cars [carIndex].carColor.SetFloat ("_Metallic", 0.9f);
				metal = 0.9f;
				menuGui.paintPriceInt += 10000;
			}
			else {
				StockMetalCar();
			}
		}

		else {//----------------------------RIM PAINT------------------------------
			rimMaterials [rimIndex].color = paintColors [colorIndex].color;
			paintColorIndex = colorIndex;
			menuGui.paintPriceInt = 5000;

			//Glossy?
			if (glossy) {
				StockGlossRim();
				menuGui.paintPriceInt += 3000;
			}
			else {
				rimMaterials [rimIndex].SetFloat ("_Glossiness", 0.1f);
				glossRim = 0.1f;
			}
			
			//Metallic?
			if (metallic) {
				rimMaterials [rimIndex].SetFloat ("_Metallic", 0.9f);
				metalRim = 0.9f;
				menuGui.paintPriceInt += 10000;
			}
			else {
				StockMetalRim();
			}
		}
		menuGui.RefreshPaintPrice();
	}

	/// <summary>
	/// Stores the chosen color before Paint, which reads the colorIndex field.
	/// </summary>
	public void PaintCar(int colorIndex) {
		this.colorIndex = colorIndex;
		Paint ();
	}

}
