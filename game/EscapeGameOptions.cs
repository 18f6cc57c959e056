using UnityEngine;

public class EscapeGameOptions : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Sets the "Options" animator trigger, so an Animator must sit on this object.
		if (Input.GetKeyDown (KeyCode.Escape)) { //trigger the animation
			GetComponent<Animator>().SetTrigger("Options");
		}
	}
}
