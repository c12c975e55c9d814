/*
 * Runs one parking-delivery level. It fills a bar while all four wheels rest on Parking ground,
 * then freezes the car and spawns Boy once. Nexttarget counts the delivery and moves to another
 * random spot from randno. Enemy hits drain the damage bar toward a fail popup, and meeting the
 * delivery quota raises the level-up popup.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

public class GameController : MonoBehaviour {


	public WheelCollider[] wheels;
	public int points;
	public Image bar;
	public Image damage;
	public bool reverse=false;
	public bool back;
	public int health;
	 public  GameObject Boy;
	public Transform insPos;
	public static GameController ins;
	public GameObject  ParkImage;
	bool levelup;
	public GameObject[] parkings;
	public int ActiveNo;
	public int PizzaDelivered;
    public GameObject icon;
    public int levelDelivery;

	void Start () {
		if(ins==null)
		{
			ins=this;
		}
		else{
			return;
		}
	  ActiveNo = randno () ;
		parkings [ActiveNo].SetActive(true);
		// The level argument string is parsed as a delivery quota and capped: 5 becomes 3 and 9
		// becomes 4, while values up to 3 stay as they are.
		levelDelivery=int.Parse(MadLevelManager.MadLevel.arguments);
		if(levelDelivery>3 && levelDelivery<=8)
		{
       levelDelivery=3;
		}
		else if(levelDelivery>8 )
		{
           levelDelivery=4;
		}
		}

	void Update () {
    
	WheelHit hit;
	WheelHit hit2;
	WheelHit hit3;
	WheelHit hit4;

		if (!reverse) {
			
			if (wheels [0].GetGroundHit (out hit) && wheels [1].GetGroundHit (out hit2) && wheels [2].GetGroundHit (out hit3) && wheels [3].GetGroundHit (out hit4)) {
				if (hit.collider.gameObject.tag == "Parking" && hit2.collider.gameObject.tag == "Parking" && hit3.collider.gameObject.tag=="Parking" && hit4.collider.gameObject.tag =="Parking") {
	

					if(bar.fillAmount<1){
					ParkImage.SetActive(true);
					}else{
						ParkImage.SetActive(false);
					}
					// fillAmount is clamped to 1, so twenty frames of 0.05 reach exactly 1 and the
					// equality below holds.
					bar.fillAmount += 0.05f;
					if(bar.fillAmount == 1 )
					{
						GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezeAll;
						// levelup limits Boy to one spawn per spot until Nexttarget clears it.
						if(levelup==false)
						{
							Instantiate(Boy,insPos.position,Quaternion.identity);
							print("Level Up");

							levelup=true;
						}
					}
				}
				else{
					// Touching down with any wheel off a Parking surface empties the bar, while an
					// airborne wheel leaves the bar as it is.
					bar.fillAmount =0;
				}

			}
		}
		// Once icon is found, Update returns here, so the quota check runs only on frames that
		// began with no icon.
		if (icon == null) {
			icon = GameObject.Find ("Item[Button](Clone)");
		} else {
			return;
		}
		if (levelDelivery == PizzaDelivered) {
			Popwindows.instance.LevelUp();
		}
		}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Enemy")
		{
			health -= 100;
			// From a full bar, five enemy hits at 0.2 each empty it and fail the level. In floats
			// five steps leave about 3e-8, so less than half a step counts as empty.
			damage.fillAmount -= 0.2f;
			if(damage.fillAmount < 0.1f)
			{
                	Popwindows.instance.LevelFail();
			}
		}
	}
	void OnTriggerEnter(	Collider col)
	{
	}

	 	public  void Nexttarget() {
	   	Destroy(parkings [ActiveNo]);
		Destroy (icon);
		PizzaDelivered+=1;
		GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
		//new target
		ActiveNo = randno () ;
		parkings [ActiveNo].SetActive(true);
		levelup=false;
	 }

	public int	 randno(){
		int num = Random.Range (0, parkings.Length);
		// Picks a live spot other than the current one (index 0 at start) while there is one.
		if (num == ActiveNo || parkings [num] == null) {
			if (System.Array.Exists (parkings, p => p != null && p != parkings [ActiveNo]))
				randno();
		}else {
			ActiveNo=num;
		}

		return ActiveNo;
	}

}
