// The engine's part: builds the scenes that the scripts load by name, wired as a Unity scene would
// be, and turns typed commands into button presses, keys, frames and contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	/// <summary>
	/// Zones the car is counted as inside: each frame of "frames" first sends them OnTriggerStay
	/// with the car's collider, and "load" clears the list so that zones of an old scene get
	/// nothing.
	/// </summary>
	static readonly List<GameObject> inside = new List<GameObject> ();

	static Program () {
		// Scene builders are keyed by the names the scripts pass to Application.LoadLevel;
		// LevelSelect builds an empty scene.
		Engine.scenes = new Dictionary<string, Action> {
			["MainMenu"] = MainMenuScene, ["InApp"] = InApp, ["LevelSelect"] = () => { }, ["Level"] = Level,
		};
	}

	public static void Main () {
		// Commands are read until input ends or Application.Quit sets Engine.quit.
		Application.LoadLevel ("MainMenu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) Do (line);
	}

	public static void Do (string line) {
		// Empty entries are dropped, so extra spaces don't shift the words; a blank line gives no
		// words and hits case null.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing word, a bad number or key name, or a name that Named or Tagged can't find
		// lands in the catch, which prints the line and the message and keeps the loop running.
		try {
			switch (w.FirstOrDefault ()) {
			case null: break;
			case "load":
				inside.Clear ();
				// The optional third word becomes the level arguments before the scene is built:
				// "load Level 2" gives "2", and a load without a third word gives null.
				MadLevel.arguments = w.Length > 2 ? w [2] : null;
				Application.LoadLevel (w [1]);
				break;
			case "click":
				var c = GameObject.FindObjectOfType (Type.GetType (w [1]));
				// GetMethod with no flags finds only public methods, so "click" reaches only
				// public handlers, although Engine.Call could invoke private ones.
				if (c?.GetType ().GetMethod (w [2]) == null) Console.WriteLine ("no " + w [1] + "." + w [2]);
				else Engine.Call (c, w [2]);
				break;
			case "key":
				// The key stays set until Engine.Frame clears it at the end of the next frame, so
				// GetKeyUp reports it through that one frame.
				Engine.key = Enum.Parse<KeyCode> (w [1]);
				break;
			case "frames":
				for (int i = int.Parse (w [1]); i > 0; i--) {
					// Stays are sent before Engine.Frame, so the scripts see the contact in the
					// same frame's Update.
					foreach (var entered in inside) Engine.Send (entered, "OnTriggerStay", Car ().GetComponent<Collider> ());
					Engine.Frame ();
				}
				break;
			case "ground":
				// With no tag, every wheel loses its ground and GetGroundHit returns false; with a
				// tag, each wheel stands on the first live object that carries it.
				var ground = w.Length > 1 ? Tagged (w [1]).GetComponent<Collider> () : null;
				foreach (var wheel in Car ().components.OfType<WheelCollider> ()) wheel.ground = ground;
				break;
			case "hit":
				// The collision reaches every behaviour on the car, outside any frame.
				Engine.Send (Car (), "OnCollisionEnter", new Collision { gameObject = Tagged (w [1]) });
				break;
			case "enter":
				inside.Add (Named (w [1]));
				break;
			case "leave":
				var zone = Named (w [1]);
				inside.Remove (zone);
				// The zone stops getting stays first and then gets one OnTriggerExit.
				Engine.Send (zone, "OnTriggerExit", Car ().GetComponent<Collider> ());
				break;
			case "show":
				foreach (var g in Engine.Live ()) {
					var text = g.GetComponent<Text> ();
					var image = g.GetComponent<Image> ();
					// Live skips inactive objects and their children, so they are not listed.
					Console.WriteLine (g.name + (g.transform.parent == null ? "" : " in " + g.transform.parent.gameObject.name)
						+ (text == null ? "" : " text=" + text.text)
						+ (image == null ? "" : " fill=" + image.fillAmount + " sprite=" + image.sprite?.name));
				}
				break;
			default:
				Console.WriteLine ("no command " + w [0]);
				break;
			}
		} catch (Exception e) {
			Console.WriteLine (line + ": " + e.Message);
		}
	}

	static GameObject Car () => Named ("Car");
	static GameObject Named (string name) => GameObject.Find (name) ?? throw new ArgumentException ("no " + name);
	static GameObject Tagged (string tag) => GameObject.FindGameObjectWithTag (tag) ?? throw new ArgumentException ("no " + tag);

	/// <summary>
	/// A root gets a null parent; an inactive object hides its children from Find as well.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		var g = new GameObject (name) { tag = tag };
		g.transform.SetParent (parent?.transform);
		g.SetActive (active);
		return g;
	}

	static GameObject Solid (string name, string tag, bool active = true) {
		var g = Make (name, null, active, tag);
		g.AddComponent<Collider> ();
		return g;
	}

	static void MainMenuScene () {
		Make ("allAds").AddComponent<allAds> ();
		var menu = Make ("MainMenu").AddComponent<MainMenu> ();
		menu.MainPanel = Make ("MainPanel");
		menu.Settings = Make ("Settings");
		menu.Rate = Make ("Rate");
		menu.Exit = Make ("Exit");
		menu.btn1 = Make ("btn1");
		menu.Score = Make ("Score").AddComponent<Text> ();
		menu.volumeBtn = Make ("volumeBtn").AddComponent<Button> ();
		// The sprite stays null when Resources/on.png is missing beside the build.
		menu.volumeBtn.gameObject.AddComponent<Image> ().sprite = Resources.Load<Sprite> ("on");
	}

	static void InApp () {
		var shop = Make ("inAppPurchase").AddComponent<inAppPurchase> ();
		// Prices are 0, 2000 and 6000; all three cars start inactive, and only the first is owned
		// from the start.
		shop.Players = new [] { ShopCar ("Car_1", 0), ShopCar ("Car_2", 2000), ShopCar ("Car_3", 6000) };
		shop.Players [0].GetComponent<isItemPurchased> ().isItemBuy = true;
		shop.NotEnoughMoney = Make ("NotEnoughMoney", active: false);
		shop.Buywindow = Make ("Buywindow", active: false);
		shop.play = Make ("play");
		shop.buy = Make ("buy");
		shop.price = Make ("price").AddComponent<Text> ();
		shop.Score = Make ("Score").AddComponent<Text> ();
	}

	static GameObject ShopCar (string name, int price) {
		var car = Make (name, active: false);
		car.AddComponent<isItemPurchased> ().price = price;
		return car;
	}

	static void Level () {
		var car = Solid ("Car", "Player");
		car.AddComponent<Rigidbody> ();
		var game = car.AddComponent<GameController> ();
		// All four wheel colliders sit on the car itself, and the "ground" command points them at
		// one surface together.
		game.wheels = Enumerable.Range (0, 4).Select (i => car.AddComponent<WheelCollider> ()).ToArray ();
		// Popwindows.LevelUp adds these points to PlayerScore when the level is won.
		game.points = 1000;
		game.bar = Make ("bar").AddComponent<Image> ();
		game.bar.fillAmount = 0;
		game.damage = Make ("damage").AddComponent<Image> ();
		game.ParkImage = Make ("ParkImage", active: false);
		game.insPos = Make ("insPos").transform;
		game.insPos.position = new Vector3 (2, 0, 5);
		// Parking1 to Parking4 are tagged Parking and all start inactive.
		game.parkings = Enumerable.Range (1, 4).Select (i => Solid ("Parking" + i, "Parking", false)).ToArray ();
		game.Boy = Make ("Boy");
		game.Boy.AddComponent<Animator> ();
		// hand and partical are Boy's children, so Instantiate points the clone's fields at the
		// cloned children rather than at these.
		var courier = game.Boy.AddComponent<idlescript> ();
		courier.hand = Make ("hand", game.Boy);
		courier.partical = Make ("partical", game.Boy, false);
		// The prefab stays out of the scene until GameController instantiates it.
		Engine.objects.RemoveAll (g => g == game.Boy || g.transform.parent == game.Boy.transform);
		Make ("Pizza", tag: "Pizza");
		Make ("ParkingOne").AddComponent<ParkingOne> ();
		Make ("ParkingTwo").AddComponent<ParkingTwo> ();
		Make ("ParkingThree").AddComponent<ParkingThree> ();
		var driver = car.AddComponent<player> ();
		driver.parkingImgObj = Make ("parkingImgObj");
		// parkingImg is a child of parkingImgObj, so hiding parkingImgObj hides the fill too.
		driver.parkingImg = Make ("parkingImg", driver.parkingImgObj).AddComponent<Image> ();
		driver.parkingImg.fillAmount = 0;
		driver.pizzaman = Make ("pizzaman");
		driver.parkingof = Make ("parkingof");
		driver.boystop = Make ("boystop");
		var windows = Make ("Popwindows").AddComponent<Popwindows> ();
		// Both popups stay inactive children of Popwindows until LevelUp or LevelFail turns one of
		// them on.
		windows.LevelComplete = Make ("LevelComplete", windows.gameObject, false);
		windows.LevelFailed = Make ("LevelFailed", windows.gameObject, false);
		Make ("Spin").AddComponent<spin> ();
		Solid ("Road", "Road");
		Solid ("Enemy", "Enemy");
	}
}
