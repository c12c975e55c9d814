using UnityEngine;

public class ParkingOne : MonoBehaviour {

	// Use this for initialization
	public static bool park1 = false;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The flag is static, so every ParkingOne instance shares it. It is set on each physics step
	/// while any Player-tagged collider stays inside.
	/// </summary>
	void OnTriggerStay (Collider col) {

		if (col.gameObject.tag == "Player") {
				park1 = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			park1 = false;
		}
	}


}
