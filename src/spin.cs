using UnityEngine;

public class spin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 10 degrees per second, one full turn every 36 seconds.
		transform.Rotate (Vector3.up, Time.deltaTime * 10);
	}
}
