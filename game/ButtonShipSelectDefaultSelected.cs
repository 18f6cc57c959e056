using UnityEngine;

public class ButtonShipSelectDefaultSelected : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Runs in Start, after every button's Awake has set its own object reference, so the reset
		// of other buttons works.
		gameObject.GetComponent<ButtonShipSelectHelper>().TurnSelectedColor();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
