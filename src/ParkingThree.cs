using UnityEngine;

public class ParkingThree : MonoBehaviour {

	// Use this for initialization

	public static bool park3 = false;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The flag is static, so every ParkingThree instance shares it. It is set on each physics step
	/// while any Player-tagged collider stays inside.
	/// </summary>
	void OnTriggerStay (Collider col) {
		
		if (col.gameObject.tag == "Player") {
			park3 = true;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			park3 = false;
		}
	}


}
