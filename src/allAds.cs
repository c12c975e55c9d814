/*
 * Shows whichever ad placement it is given; the constants hold store identifiers.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class allAds : MonoBehaviour {

	public const string PACKAGE_NAME = "com.example.pizzadelivery";
	public const string MORE_APPS_URL = "market://search?q=pub:Example";

	public void showAllAds(string placement)
	{
		Advertisement.Show (placement);
	}
}
