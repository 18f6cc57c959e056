/*
 * Forwards a button press to the Networking-tagged SelectNetBehavior's ActivateLobby.
 */
using UnityEngine;

public class WinnerPanelButtonHelper : MonoBehaviour {


	void Start () {
		
	}
	
	void Update () {
		
	}

	public	void ActivateLobby () {
		GameObject.FindWithTag ("Networking").GetComponent<SelectNetBehavior> ().ActivateLobby ();
	}
}
