using UnityEngine;

public class Ship2Init : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Options myOpts = GameObject.FindWithTag("Options").GetComponent<Options>();
        // Applies the ship index stored in Options for player two to this rocket.
        int ship2 = myOpts.GetShip2();
        gameObject.GetComponent<Rocket>().BecomeShipByIndex(ship2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
