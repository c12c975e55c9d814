/*
 * Runs a car selection screen where Next and Back step an index through Players with wraparound,
 * and Update shows only the car at that index, its price, and the play or buy button depending on
 * its purchased flag. BuyNow spends the stored PlayerScore on the car named Car_2 or Car_3 and
 * records it in PlayerPrefs, and Select saves the chosen car's name and loads the level selection
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class inAppPurchase : MonoBehaviour {

	public GameObject[] Players;
	public GameObject NotEnoughMoney;
	public GameObject Buywindow;
	public GameObject play;
	public GameObject buy;
	public Text price;
	public Text Score;
	private int next = 0;

	void Start()
	{
		Players [next].SetActive (true);
	}

	void Update()
	{
		Score.text = PlayerPrefs.GetInt ("PlayerScore").ToString ();
		for (int i = 0; i < Players.Length; i++) {
			if (i == next) {
				Players [i].SetActive (true);
				price.text = Players [i].GetComponent<isItemPurchased> ().price.ToString ();
				if (Players [i].GetComponent<isItemPurchased> ().isItemBuy) {
					play.SetActive (true);
					buy.SetActive (false);
				} else {
					play.SetActive (false);
					buy.SetActive (true);
				}
			} else {
				Players [i].SetActive (false);
			}
		}
	}

	public void Next()
	{
		next++;
		// With three cars, stepping past index 2 gives 3, which wraps back to 0.
		if (next > Players.Length - 1) {
			next = 0;
		}
	}

	public void Back()
	{
		next--;
		if (next < 0) {
			next = Players.Length - 1;
		}
	}

	public void Select()
	{
		PlayerPrefs.SetString ("PlayerCar", Players [next].name);
		Application.LoadLevel ("LevelSelect");
	}

	public void Buy()
	{
		Buywindow.SetActive (true);
	}

	public void BuyNow()
	{
		// Any other car name, or a score below the cost, falls through to the not-enough-money
		// window.
		if (Players [next].name == "Car_2" && PlayerPrefs.GetInt ("PlayerScore") >= 2000) {
			PlayerPrefs.SetInt ("PlayerScore", PlayerPrefs.GetInt ("PlayerScore") - 2000);
			PlayerPrefs.SetInt ("Car_2", 1);
			Buywindow.SetActive (false);
			Players [next].GetComponent<isItemPurchased> ().isItemBuy = true;
		} else if (Players [next].name == "Car_3" && PlayerPrefs.GetInt ("PlayerScore") >= 6000) {
			PlayerPrefs.SetInt ("PlayerScore", PlayerPrefs.GetInt ("PlayerScore") - 6000);
			PlayerPrefs.SetInt ("Car_3", 1);
			Buywindow.SetActive (false);
			Players [next].GetComponent<isItemPurchased> ().isItemBuy = true;
		} else {
			NotEnoughMoney.SetActive (true);
			Buywindow.SetActive (false);
		}
	}

	public void BuyLater()
	{
		Buywindow.SetActive (false);
	}

	public void Ok()
	{
		Buywindow.SetActive (false);
		NotEnoughMoney.SetActive (false);
	}

}
