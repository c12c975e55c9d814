/*
 * Fills a progress image while all three parking trigger flags are set, and when it reaches 0.9
 * freezes the car's Rigidbody, resets the flags and image, and shows the pizza man.
 */
using UnityEngine;
using UnityEngine.UI;

public class player : MonoBehaviour {

	public Image parkingImg;
	public GameObject parkingImgObj;
	public GameObject pizzaman;
	public GameObject parkingof;
	public GameObject boystop;
	public	float waitTime = 200f;

	// Use this for initialization
	void Start () {
		parkingof.SetActive (true);
		parkingImgObj.SetActive (false);
		pizzaman.SetActive (false);
		boystop.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
			if ( ParkingOne.park1 && ParkingTwo.park2 && ParkingThree.park3){
				parkingImgObj.SetActive (true);
				parkingImg.enabled = true;
				// With waitTime 200 the fill grows by 0.125 per second, so reaching 0.9 takes
				// about 7.2 seconds.
				parkingImg.fillAmount += 1.0f / waitTime * Time.deltaTime*25; 
				Debug.Log ("abcde");
				if (parkingImg.fillAmount >= 0.9) {
				parkingImgObj.SetActive (false);
					print ("abc");
				parkingImg.enabled = false;
				this.gameObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;

						
				// Clearing the flags stops the fill until the triggers report the player again.
				ParkingOne.park1 = false;
				ParkingTwo.park2 = false;
				ParkingThree.park3 = false;
			
				pizzaman.SetActive (true);
				parkingof.SetActive (false);
				parkingImg.fillAmount = 0f;
				boystop.SetActive (true);
					}
			}
		
		}

	}
