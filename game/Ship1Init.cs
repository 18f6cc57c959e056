using UnityEngine;

public class Ship1Init : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Options myOpts = GameObject.FindWithTag("Options").GetComponent<Options>();
        // Applies the ship index stored in Options for player one to this rocket.
        int ship1 = myOpts.GetShip1();
        gameObject.GetComponent<Rocket>().BecomeShipByIndex(ship1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
