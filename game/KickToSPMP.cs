using UnityEngine;

public class KickToSPMP: MonoBehaviour {
	
	Options opts;
	
	// Use this for initialization
	void Start () {
		opts = GameObject.FindWithTag ("Options").GetComponent<Options>();
		// SP is checked first, so SP wins if both flags are set.
		if (opts.IsKickToSP ()) { //trigger into the SP submenu
			gameObject.GetComponent<Animator> ().SetTrigger ("SinglePlayer");
		} else if (opts.IsKickToMP ()) { //trigger transition into the LAN submenu
			gameObject.GetComponent<Animator> ().SetTrigger ("Multiplayer");
		}
		//otherwise it doesnt set a select target to a particular menu
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetKickToSP(){
		opts.SetKickToSP ();
	}
	
	public void SetKickToMP(){
		opts.SetKickToMP ();
	}
}
