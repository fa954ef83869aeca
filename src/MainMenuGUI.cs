/*
 * Fills the garage labels from the CarSpawner that Start finds, so every Refresh method reads that
 * spawner's current car and rim index and needs Start to have run first; setCameraIndex turns on
 * one camera of the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuGUI : MonoBehaviour
{
	public int paintPriceInt;
	public Text carPriceText, rimPriceText, purchaseRimText, paintPriceText, paintTargetText;
	public Camera[] cameras;
	public int[] rimPrices;

	private CarSpawner carSpawner;

	void Start () {
		carSpawner = FindObjectOfType(typeof(CarSpawner)) as CarSpawner;
	}

	//Only the camera at this index is on
	public void setCameraIndex(int index) {
		for (int i = 0; i < cameras.Length; i++) {
			cameras[i].enabled = i == index;
		}
	}

	public void RefreshCarPrice() {
		CarSpawner.Cars car = carSpawner.cars[carSpawner.carIndex];
		carPriceText.text = car.isPurchased ? "Owned" : car.price.ToString();
	}

	public void RefreshRimPrice() {
		// rimPrices needs an entry for each rim index the spawner can reach.
		rimPriceText.text = rimPrices[carSpawner.rimIndex].ToString();
	}

	public void RefreshPurchaseRimText() {
		// The rim saved for this car, 0 when none, as CarSpawner.GetRimIndex reads it.
		bool saved = PlayerPrefs.GetInt(carSpawner.carIndex + "_RIMINDEX") == carSpawner.rimIndex;
		purchaseRimText.text = saved ? "Equipped" : "Buy Rim";
	}

	public void RefreshPaintPrice() {
		paintPriceText.text = paintPriceInt.ToString();
	}
}
