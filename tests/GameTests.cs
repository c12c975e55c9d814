/*
 * Drives the game through Program.Do with the same typed commands the console takes, then checks
 * the scene, the saved prefs and the printed output. Run swaps the console writer, so each call
 * returns only what its own lines printed. The engine's object list, PlayerPrefs, Time.timeScale,
 * Engine.quit and the scripts' static instances outlive a test. So each test loads a scene first
 * and sets the prefs it relies on. Time passes only through frames, at 0.02 s each while timeScale
 * is 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// One class, as the game's static state lets the tests run one at a time only.
public class GameTests {

	/// <summary>
	/// LevelUp and LevelFail leave timeScale at 0, which would stall every later frame of the next
	/// test.
	/// </summary>
	public GameTests () => Time.timeScale = 1;

	/// <summary>
	/// Each call installs a fresh writer, so earlier output never leaks into the returned string.
	/// </summary>
	static string Run (params string[] lines) {
		var output = new System.IO.StringWriter ();
		System.Console.SetOut (output);
		foreach (var line in lines) Program.Do (line);
		return output.ToString ();
	}

	/// <summary>
	/// Find searches only live objects, so an inactive object, or one under an inactive parent,
	/// counts as not shown.
	/// </summary>
	static bool Shown (string name) => GameObject.Find (name) != null;
	static string Text (string name) => GameObject.Find (name).GetComponent<Text> ().text;
	static int Score => PlayerPrefs.GetInt ("PlayerScore");
	static GameController Game => GameController.ins;

	[Fact]
	public void MenuOpensWithScoreAndEntryAd () {
		PlayerPrefs.SetInt ("PlayerScore", 750);
		Time.timeScale = 0;
		// timeScale is zeroed before the load so that the check below proves the menu sets it back
		// to 1.
		var output = Run ("load MainMenu", "frames 1");
		Assert.Equal ("750", Text ("Score"));
		Assert.True (output == "ad: entry\n" && Shown ("btn1") && !Shown ("Settings") && !Shown ("Rate") && !Shown ("Exit"));
		Assert.Equal ((ScreenOrientation.LandscapeLeft, 1f), (Screen.orientation, Time.timeScale));
		GameDataExample.IsBoostPurchased = true;
		// The second load checks that the entry ad and btn1 go away once the boost is bought; the
		// flag is cleared again before asserting.
		output = Run ("load MainMenu", "frames 1");
		GameDataExample.IsBoostPurchased = false;
		Assert.True (output == "" && !Shown ("btn1"));
	}

	[Fact]
	public void PlayLoadsTheShopAfterTwoSeconds () {
		// 99 frames add up to 1.98 s, which is still short of the two seconds; two more frames
		// cross it even with float rounding.
		Run ("load MainMenu", "click MainMenu play", "frames 99");
		Assert.Equal ("MainMenu", Engine.scene);
		Run ("frames 2");
		Assert.Equal ("InApp", Engine.scene);
	}

	[Fact]
	public void SettingsSaveTheSteering () {
		Run ("load MainMenu", "click MainMenu RateWin", "click MainMenu settings");
		Assert.True (Shown ("Settings") && !Shown ("Rate"));
		Run ("click MainMenu Ok");
		Assert.False (Shown ("Settings"));
		foreach (var steering in new [] { "Tilt", "Touch", "Steer" }) {
			Run ("click MainMenu settings", "click MainMenu opt" + steering);
			// The steering choice is read from PlayerPrefs.data directly, because it is saved with
			// SetString and GetInt would give 0.
			Assert.True (PlayerPrefs.data ["optSteering"] as string == steering && !Shown ("Settings"));
		}
	}

	[Fact]
	public void BackKeyAsksToRateThenToQuit () {
		Assert.EndsWith ("ad: exit\n", Run ("load MainMenu", "key Escape", "frames 1"));
		Assert.True (Shown ("Rate"));
		Run ("click MainMenu later");
		Assert.True (Shown ("Exit") && !Shown ("Rate"));
		Run ("click MainMenu Nopressed");
		Assert.False (Shown ("Exit"));
		Run ("click MainMenu yespressed");
		Assert.True (Engine.quit);
		// Engine.quit is static, so it is reset before a later Main loop or test can read it.
		Engine.quit = false;
	}

	[Fact]
	public void RateAndMoreGamesOpenTheStore () {
		Run ("load MainMenu", "frames 1", "click MainMenu RateWin");
		Assert.True (Shown ("Rate"));
		var output = Run ("click MainMenu Now");
		Assert.False (Shown ("Rate"));
		Assert.Equal ("ad: rate\nopen market://details?id=" + allAds.PACKAGE_NAME + "\n", output);
		Assert.Equal (output, Run ("click MainMenu rateUrl"));
		Assert.Equal ("ad: moregames\nopen " + allAds.MORE_APPS_URL + "\n", Run ("click MainMenu moregames"));
	}

	[Fact]
	public void SoundButtonTogglesVolumeAndSprite () {
		AudioListener.volume = 1;
		Run ("load MainMenu", "click MainMenu triggerAudio");
		var image = GameObject.Find ("volumeBtn").GetComponent<Image> ();
		Assert.Equal ((0f, "off"), (AudioListener.volume, image.sprite.name));
		Run ("click MainMenu triggerAudio");
		Assert.Equal ((1f, "on"), (AudioListener.volume, image.sprite.name));
	}

	static string[] Cars () => Engine.Live ().Select (g => g.name).Where (n => n.StartsWith ("Car_")).ToArray ();

	[Fact]
	public void ShopBrowsesAndWraps () {
		// Car_2 is saved as unowned, because isItemPurchased.Awake would otherwise mark it bought
		// from a purchase in an earlier test.
		PlayerPrefs.SetInt ("Car_2", 0);
		PlayerPrefs.SetInt ("PlayerScore", 300);
		Run ("load InApp", "frames 1");
		Assert.Equal (new [] { "Car_1", "0", "300" }, Cars ().Append (Text ("price")).Append (Text ("Score")));
		Assert.True (Shown ("play") && !Shown ("buy"));
		Run ("click inAppPurchase Next", "frames 1");
		Assert.Equal (new [] { "Car_2", "2000" }, Cars ().Append (Text ("price")));
		Assert.True (Shown ("buy") && !Shown ("play"));
		// Two Nexts from Car_2 pass Car_3 and wrap to Car_1; the Back below wraps from Car_1 to
		// Car_3.
		Run ("click inAppPurchase Next", "click inAppPurchase Next", "frames 1");
		Assert.Equal (new [] { "Car_1" }, Cars ());
		Run ("click inAppPurchase Back", "frames 1");
		Assert.Equal (new [] { "Car_3" }, Cars ());
	}

	[Fact]
	public void ShopBuysKeepsAndRefuses () {
		PlayerPrefs.SetInt ("Car_2", 0);
		// 2500 less Car_2's price of 2000 leaves the 500 asserted below, which is too little for
		// Car_3 at 6000.
		PlayerPrefs.SetInt ("PlayerScore", 2500);
		Run ("load InApp", "click inAppPurchase Next", "click inAppPurchase Buy");
		Assert.True (Shown ("Buywindow"));
		Run ("click inAppPurchase BuyNow", "frames 1");
		Assert.True (Score == 500 && Shown ("play") && !Shown ("Buywindow"));
		Run ("load InApp", "click inAppPurchase Next", "frames 1");
		Assert.True (Shown ("play"));
		Run ("click inAppPurchase Next", "click inAppPurchase Buy", "click inAppPurchase BuyNow");
		Assert.True (Score == 500 && Shown ("NotEnoughMoney") && !Shown ("Buywindow"));
		PlayerPrefs.SetInt ("PlayerScore", 9000);
		// After Ok, Next wraps from Car_3 to the owned Car_1, and BuyNow there must leave 9000
		// untouched.
		Run ("click inAppPurchase Ok", "click inAppPurchase Next", "click inAppPurchase BuyNow");
		Assert.True (Score == 9000 && Shown ("NotEnoughMoney"));
		Run ("click inAppPurchase Buy", "click inAppPurchase Ok", "click inAppPurchase Buy", "click inAppPurchase BuyLater");
		Assert.False (Shown ("NotEnoughMoney") || Shown ("Buywindow"));
	}

	[Fact]
	public void SelectSavesTheCarAndOpensLevelSelect () {
		Run ("load InApp", "click inAppPurchase Next", "click inAppPurchase Select");
		Assert.Equal (("Car_2", "LevelSelect"), (PlayerPrefs.data ["PlayerCar"], Engine.scene));
	}

	[Fact]
	public void LevelShowsOneLaterSpotAndCapsTheTarget () {
		// Pairs of level argument and expected target, 2→2, 5→3, 9→4 and 1→1; the last pair
		// reloads level 2 after the larger ones.
		foreach (var (arguments, target) in new [] { ("2", 2), ("5", 3), ("9", 4), ("1", 1), ("2", 2) }) {
			Run ("load Level " + arguments, "frames 1");
			Assert.Equal (target, Game.levelDelivery);
			Assert.Equal (new [] { Game.parkings [Game.ActiveNo] }, Game.parkings.Where (p => p.activeSelf));
			Assert.NotEqual (0, Game.ActiveNo);
		}
		// The level fails to parse "abc", and Engine.Report prints the exception's type name
		// first, so the output starts with FormatException.
		Assert.StartsWith ("FormatException", Run ("load Level abc", "frames 1"));
	}

	[Fact]
	public void ParkingFillsTheBarAndCallsOneCourier () {
		// Twenty frames on a Parking surface fill the bar to 1 and freeze the car; the nine frames
		// after that bring in one courier clone.
		var output = Run ("load Level 2", "frames 1", "ground Parking", "frames 20");
		Assert.Equal ((1f, RigidbodyConstraints.FreezeAll), (Game.bar.fillAmount, Game.GetComponent<Rigidbody> ().constraints));
		output += Run ("frames 9");
		Assert.False (Shown ("ParkImage"));
		Assert.Equal (Game.insPos.position, Assert.Single (Engine.Live (), g => g.name == "Boy(Clone)").transform.position);
		// The courier run spans many frames, yet "Level Up" must be printed on one line only.
		Assert.Single (output.Split ('\n'), line => line == "Level Up");
		Run ("ground Road", "frames 1");
		// One frame on the road empties the bar again.
		Assert.Equal (0, Game.bar.fillAmount);
	}

	[Fact]
	public void CourierTakesThePizzaAndLeaves () {
		// The 22 frames let the courier clone appear before Take is clicked; Take moves the Pizza
		// object under the clone's hand.
		var output = Run ("load Level 2", "frames 1", "ground Parking", "frames 22", "click idlescript Take");
		var hand = GameObject.Find ("Pizza").transform.parent;
		Assert.Equal (("hand", "Boy(Clone)"), (hand.gameObject.name, hand.parent.gameObject.name));
		Assert.True (output.Contains ("Boy(Clone) plays idle") && Shown ("partical"));
		// The destroy flag is set directly, and the next frame is expected to remove the clone.
		idlescript.ins.destroy = true;
		Run ("frames 1");
		Assert.False (Shown ("Boy(Clone)"));
	}

	[Fact]
	public void NextTargetCountsADeliveryAndMovesTheSpot () {
		Run ("load Level 2", "frames 1", "ground Parking", "frames 20");
		var spot = Game.parkings [Game.ActiveNo];
		Run ("click GameController Nexttarget");
		Assert.Equal ((1, RigidbodyConstraints.None), (Game.PizzaDelivered, Game.GetComponent<Rigidbody> ().constraints));
		// The delivered spot is destroyed, and the overloaded == makes a destroyed object equal to
		// null.
		Assert.True (spot == null && Engine.Live ().Contains (Game.parkings [Game.ActiveNo]));
		var next = "click GameController Nexttarget";
		// Nine reloads give the random choice of spots several tries; after three deliveries only
		// the active spot may be left undestroyed.
		for (var i = 0; i < 9; i++) {
			Run ("load Level 2", "frames 1", next, next, next);
			Assert.Equal (new [] { Game.parkings [Game.ActiveNo] }, Game.parkings.Where (p => p != null));
		}
		// With one spot left and ActiveNo 0, randno must still return 0.
		Game.parkings = Game.parkings.Take (1).ToArray ();
		Game.ActiveNo = 0;
		Assert.Equal (0, Game.randno ());
	}

	[Fact]
	public void FinishingPaysOnceAndTheShopSpendsIt () {
		PlayerPrefs.SetInt ("PlayerScore", 1000);
		PlayerPrefs.SetInt ("Car_2", 0);
		// Level 1 has a target of one delivery, so the full bar alone doesn't finish it and
		// Nexttarget does.
		Run ("load Level 1", "frames 1", "ground Parking", "frames 20");
		Assert.False (Shown ("LevelComplete"));
		Run ("click GameController Nexttarget", "frames 5");
		// LevelUp runs on each of the five frames but pays once: 1000 saved plus 1000 points makes
		// 2000.
		Assert.True (Shown ("LevelComplete") && Score == 2000 && Time.timeScale == 0);
		Run ("load MainMenu", "frames 1");
		Assert.Equal ("2000", Text ("Score"));
		// Buying Car_2 for 2000 spends the whole reward and leaves 0.
		Run ("load InApp", "click inAppPurchase Next", "click inAppPurchase BuyNow");
		Assert.Equal (0, Score);
	}

	[Fact]
	public void FifthEnemyHitFailsTheLevel () {
		// The test expects a Road hit to do nothing and each Enemy hit to take 0.2 off a full bar:
		// 1 − 4 × 0.2 = 0.2, and the fifth hit reaches 0.
		Run ("load Level 2", "frames 1", "hit Road", "hit Enemy", "hit Enemy", "hit Enemy", "hit Enemy");
		Assert.Equal (0.2f, Game.damage.fillAmount, 3);
		Assert.False (Shown ("LevelFailed"));
		Run ("hit Enemy");
		Assert.True (Shown ("LevelFailed") && Time.timeScale == 0);
	}

	[Fact]
	public void ZonesFillTheParkingImageAndCallThePizzaman () {
		// Entering sends no OnTriggerEnter; the frames send stays to all three zones for 100
		// frames, and then to two of them for 50.
		Run ("load Level 2", "enter ParkingOne", "enter ParkingTwo", "enter ParkingThree", "frames 100", "leave ParkingTwo", "frames 50");
		var driver = Game.GetComponent<player> ();
		Assert.Equal (0.25f, driver.parkingImg.fillAmount, 3);
		Run ("enter ParkingTwo");
		var frames = 100;
		// The count starts at 100 and is capped at 400, so a missing pizzaman fails the range
		// check below instead of looping forever.
		for (; !driver.pizzaman.activeSelf && frames < 400; frames++) Run ("frames 1");
		Assert.InRange (frames, 359, 361);
		Assert.True (driver.boystop.activeSelf && !driver.parkingof.activeSelf && !driver.parkingImgObj.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezeAll, Game.GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void SpinTurnsTenDegreesASecond () {
		Run ("load Level 2", "frames 50");
		// 50 frames × 0.02 s is one second of game time, so 10 degrees a second gives 10 on y.
		Assert.Equal (10, GameObject.Find ("Spin").transform.rotation.eulerAngles.y, 3);
	}
}
