using UnityEngine;

public class isItemPurchased : MonoBehaviour {

	public int price;
	public bool isItemBuy;

	// inAppPurchase saves a bought car as 1 under its object name.
	void Awake () {
		if (PlayerPrefs.GetInt (gameObject.name) == 1) {
			isItemBuy = true;
		}
	}
}
