/*
 * Plays the idle animation, looks up the Pizza-tagged object each frame until one exists, and Take
 * parents that object to the hand at zero local offset and shows the particle object.
 */
using UnityEngine;
public class idlescript : MonoBehaviour {

	Animator anim;
	public GameObject hand;
	GameObject pizza;
	public static idlescript ins;
	public int PizzaNo ;
	public bool destroy ;
	public GameObject partical;


	void Start () {
		anim = GetComponent<Animator> ();
		anim.Play("idle");
		// The first instance to start becomes ins; later instances still run but are not stored.
		if (ins == null) {
			ins = this;
		} else {
			return;
		}

	}

	// Update is called once per frame
	void Update () {
	
		if (pizza == null) {
			pizza = GameObject.FindGameObjectWithTag ("Pizza");
		}
		if (destroy) {
			Destroy (this.gameObject);
		}
	}

	public void Take(){
		pizza.transform.SetParent (hand.transform);
		pizza.transform.localPosition = Vector3.zero;
		pizza.transform.rotation = Quaternion.identity;
		partical.SetActive (true);

	}


}
