/*
 * Runs the main menu. Awake hides the Settings, Rate and Exit panels, keeps the first instance in
 * instance, locks landscape orientation and resets the time scale. Start finds the allAds object,
 * hides btn1 and skips ads when the boost purchase flag is set, and shows the saved PlayerScore.
 * Button handlers swap which panel is active, show an ad for the action unless ads are off, open
 * store links, toggle global audio, store the steering choice in PlayerPrefs and load the InApp
 * scene after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour {

	public static MainMenu instance;

	public GameObject MainPanel;
	public GameObject Settings;
	public GameObject Rate;
	public GameObject Exit;
		public Button volumeBtn;

	public static bool purchase = false;
	public Text Score;
	public bool adsOff;
	public GameObject btn1;

	public allAds allAdsObj;


	void Awake()
	{
		Settings.SetActive (false);

		Exit.SetActive (false);
		Rate.SetActive (false);


		if (instance == null) {
			instance = this;
		} else {
			return;
		}
		
		Screen.orientation = ScreenOrientation.LandscapeLeft; 

		// Time scale is set to 1 here so scaled waits such as playTheGame's two seconds run at
		// normal speed.
		Time.timeScale = 1;
		

	}
	
	void Start () {
        allAdsObj = (allAds)FindObjectOfType(typeof(allAds));

        adsOff = GameDataExample.IsBoostPurchased;

        if (adsOff == true)
        {
            btn1.SetActive(false);
        }
        if (adsOff != true)
        {
            allAdsObj.showAllAds("entry");

        }
        // A missing PlayerScore key reads as 0.
        Score.text  = PlayerPrefs.GetInt ("PlayerScore").ToString ();

    }

	IEnumerator Wait()
	{
		yield return new WaitForSeconds (5f);
		// After five seconds this sets the static purchase flag, which is shared by every MainMenu
		// instance.
		if (purchase == false) {
			purchase = true;
		}
	}

	public void Purchasedclose(){
	}
	void Update () {
		// Escape goes through exit(), which opens the Rate panel; later() then moves on to Exit,
		// and yespressed quits.
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			exit ();
		}
	}
	public void play()
	{	 
		StartCoroutine (playTheGame ());

	}
	 IEnumerator playTheGame()
	{
		yield return new WaitForSeconds (2);
		Application.LoadLevel ("InApp");
	}
	public void rateUrl()
    {
        if (adsOff != true)
        {
            allAdsObj.showAllAds("rate");
        }
        Application.OpenURL("market://details?id=" + allAds.PACKAGE_NAME);
	}
 	public void RateWin()
	{
		Settings.SetActive (false);
		Exit.SetActive (false);
		Rate.SetActive (true);
	}

	public void settings()
	{
		Exit.SetActive (false);
		Rate.SetActive (false);
		Settings.SetActive (true);
	}
	public void moregames(){
        if (adsOff != true)
        {
            allAdsObj.showAllAds("moregames");
        }
        Application.OpenURL(allAds.MORE_APPS_URL);
	}
	public void exit()
    {
        if (adsOff != true)
        {
            allAdsObj.showAllAds("exit");
        }
        Exit.SetActive (false);
		Rate.SetActive (true);
		Settings.SetActive (false);
	}
	public void yespressed()
	{
		Application.Quit ();
	}
	public void Nopressed()
	{	MainPanel.SetActive (true);
		Exit.SetActive (false);
	}
	public void Now()
	{
        if (adsOff != true)
        {
            allAdsObj.showAllAds("rate");
        }
        Application.OpenURL("market://details?id=" + allAds.PACKAGE_NAME);
		MainPanel.SetActive (true);
		Rate.SetActive (false);
		Exit.SetActive (false);

	}

	public void later()
	{
		Rate.SetActive (false);
		Exit.SetActive (true);
	}

	public void Ok(){

		Settings.SetActive (false);
	}

	public void triggerAudio()
	{
		// Toggles between mute and full volume, treating any level above 0 as on, and loads the
		// button sprite from Resources by name.
		if (AudioListener.volume > 0)
				{
						AudioListener.volume = 0;
						volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off");
				}
				else
				{
						AudioListener.volume = 1;
						volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on");
				}
		}

  
      public void optTilt()
      {
        // Steering mode is saved under optSteering as Tilt, Touch or Steer by these three
        // handlers, each of which returns to the main panel.
        PlayerPrefs.SetString("optSteering", "Tilt");
          MainPanel.SetActive(true);
          Settings.SetActive(false);


      }

         
      public void optTouch()
      {
        PlayerPrefs.SetString("optSteering", "Touch");
          MainPanel.SetActive(true);
          Settings.SetActive(false);


      }
        public void optSteer()
        {
        PlayerPrefs.SetString("optSteering", "Steer");
          MainPanel.SetActive(true);
          Settings.SetActive(false);

        }

    }
